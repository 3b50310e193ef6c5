// The host's scene table: for each scene name the game loads, the root objects with the game's
// components that Unity would have built from the scene file, and the plainest objects for the
// public fields the editor would have set (blank art). Level design and art are not written.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.Scripts._EntryPoint;
using UnityEngine;

public static partial class Scenes
{
	public const string First = "Loader";

	static readonly Dictionary<string, Action> table = new Dictionary<string, Action>
	{
		{ "Loader", () => new GameObject("Loader").AddComponent<EntryPoint>() },
		{ "MainMenu", MainMenu },
		{ "Loading", () => Loading() },
		{ "LoadingVersus", () => Wire(Loading().gameObject.AddComponent<VersusScreen>()) },
		{ "UpgradeScreen", UpgradeScreen },
		{ "FinalScreen", FinalScreen },
	};

	public static bool Exists(string name)
	{
		return table.ContainsKey(name) || IsLevel(name);
	}

	public static void Build(string name)
	{
		if (table.ContainsKey(name))
			table[name]();
		else
			Level(name);
	}

	static void MainMenu()
	{
		Interface();
		var go = new GameObject("MainMenu", typeof(ScreenManager), typeof(AudioSource));
		go.SetActive(false);
		var menu = go.AddComponent<MainMenu>();
		menu.ProjectConfig = new ProjectConfig();
		menu.ButtonPanelPrefab = Prefab<MainMenuButtonPanel>();
		menu.StartLogo = StartScreen();
		menu.DefaultSkin = new GUISkin();
		menu.LanguageSelectorPrefab = Prefab<LanguageSelectorSmall>();
		var flag = new GameObject("Language", typeof(BoxCollider), typeof(UIButton));
		flag.transform.parent = menu.LanguageSelectorPrefab.transform;
		menu.LanguageSelectorPrefab.languageButton = Wire(flag.AddComponent<CustomLanguageButton>());
		menu.prefabConfig = new List<PrefabConfig> { Popups() };
		menu.friendListPrefab = Prefab<FriendList>();
		Chat(menu.friendListPrefab.gameObject);
		menu.clickSound = new AudioClip();
		go.SetActive(true);
	}

	/// <summary>The friends panel's chat: the window, its text list and the input that CustomChatInput reads.</summary>
	static void Chat(GameObject panel)
	{
		var chat = Wire(Under(panel, "Chat").AddComponent<ChatWindow>());
		chat.textList.gameObject.AddComponent<UILabel>();
		var input = Under(chat.gameObject, "ChatInput").AddComponent<CustomChatInput>();
		input.GetComponent<UIInput>().label = Under(input.gameObject, "Label").AddComponent<UILabel>();
		input.GetComponent<UIInput>().onSubmit.Add(new EventDelegate(input.OnSubmit));
		input.chatWindow = chat;
		input.textList = chat.textList;
		chat.chatInput = input;
	}

	static LoadingScene Loading()
	{
		Interface();
		return new GameObject("Loading").AddComponent<LoadingScene>();
	}

	/// <summary>The camera and the NGUI root with GuiBasePrefabs that every menu and level scene holds.</summary>
	static void Interface()
	{
		var camera = new GameObject("Main Camera").AddComponent<Camera>();
		camera.tag = "MainCamera";
		camera.orthographic = true;
		// The NGUI root with its own camera, away from the map: the map's colliders are no interface to it.
		var root = new GameObject("UIRoot", typeof(UIRoot));
		new GameObject("UICamera", typeof(Camera)).transform.parent = root.transform;
		root.transform.position = new Vector3(0, 1000, 0);
		var prefabs = new GameObject("GuiBasePrefabs");
		prefabs.SetActive(false);
		var gui = prefabs.AddComponent<GuiBasePrefabs>();
		gui.preloadScreen = Prefab<PreloadScreen>();
		gui.floatingTextPrefab = Prefab<TextAnimation>();
		gui.floatingTextRedPrefab = Prefab<TextAnimation>();
		gui.floatingTextPurplePrefab = Prefab<TextAnimation>();
		gui.floatingTextPurplePrefab.gameObject.AddComponent<AccumulatedNumber>();
		prefabs.SetActive(true);
	}

	/// <summary>A PrefabConfig holding a prefab of every popup class the game has.</summary>
	static PrefabConfig Popups()
	{
		var config = Prefab<PrefabConfig>();
		// The rank icons of the four leagues.
		for (int i = 0; i < 4; i++)
		{
			config.HumanRanks.Add(new Texture2D(1, 1));
			config.NatureRanks.Add(new Texture2D(1, 1));
		}
		foreach (var type in typeof(IngamePopup).Assembly.GetTypes()
			.Where(t => typeof(IngamePopup).IsAssignableFrom(t) && !t.IsAbstract).OrderBy(t => t.Name))
			config.Popups.Add((IngamePopup)Wire((MonoBehaviour)EngineHost.CreatePrefab(type.Name).AddComponent(type)));
		config.Popups.OfType<LanguagePickerPopup>().Single().LangaugeButtonPrefab = Prefab<LanguageButton>();
		var menu = config.Popups.OfType<IngameMenu>().Single();
		foreach (var slider in new[] { menu.volume, menu.genericVolume, menu.Quality })
			slider.gameObject.AddComponent<BoxCollider>();
		menu.volume.onChange.Add(new EventDelegate(menu.OnVolumeChange));
		menu.genericVolume.onChange.Add(new EventDelegate(menu.OnGenericVolumeChange));
		menu.Quality.onChange.Add(new EventDelegate(menu.OnQualityChange));
		menu.AutoDetectCheckbox.onChange.Add(new EventDelegate(menu.ToggleAutoDetect));
		menu.ShortcutsCheckbox.onChange.Add(new EventDelegate(menu.ToggleShortcuts));
		menu.FullscreenCheckbox.onChange.Add(new EventDelegate(menu.ToggoleFullscreen));
		NguiButton(menu.gameObject, "Quit").onClick.Add(new EventDelegate(menu.QuitGame));
		NguiButton(menu.gameObject, "QuitToMainMenu").onClick.Add(new EventDelegate(menu.QuitToMainMenu));
		NguiButton(menu.gameObject, "Restart").onClick.Add(new EventDelegate(menu.RestartGame));
		NguiButton(menu.gameObject, "ControlSettings").onClick.Add(new EventDelegate(menu.OpenControlSettings));
		var daily = config.Popups.OfType<DailyBonusPopup>().Single();
		daily.Days = Enumerable.Range(1, 7).Select(day => Under(daily.gameObject, "Day" + day).AddComponent<TextureStates>()).ToList();
		var giftWait = config.Popups.OfType<GiftNotSentTimerPopup>().Single();
		giftWait.timer = Wire(Under(giftWait.gameObject, "timer").AddComponent<GiftTimer>());
		config.Popups.OfType<InviteFriendsPopup>().Single().extistingFriendButtonPrefab = Prefab<FriendButton>();
		var offer = config.Popups.OfType<SpecialOfferPopup>().Single();
		offer.BuyButton.AddComponent<BoxCollider>();
		offer.BuyButton.AddComponent<UIButton>().onClick.Add(new EventDelegate(offer.Buy));
		offer.iconParticles = Under(offer.gameObject, "iconParticles").AddComponent<ParticleSystem>();
		return config;
	}

	static T Prefab<T>() where T : MonoBehaviour
	{
		return Wire(EngineHost.CreatePrefab(typeof(T).Name).AddComponent<T>());
	}

	// With their subclasses.
	static readonly Type[] wired = { typeof(UIWidget), typeof(UIButton), typeof(UIToggle), typeof(UIInput), typeof(UIPanel), typeof(UIScrollView),
		typeof(UIProgressBar), typeof(UITweener), typeof(UITextList), typeof(UIPopupList), typeof(Renderer), typeof(Collider), typeof(TextMesh),
		typeof(Transform), typeof(GameObject), typeof(DifficultySelectorButton), typeof(FriendSmallButton) };

	/// <summary>
	/// Fills each unset public field of a component that the editor would have set with a child object
	/// named after the field, carrying the widget or component the field's type asks for.
	/// </summary>
	static T Wire<T>(T component) where T : MonoBehaviour
	{
		foreach (var field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			var type = field.FieldType;
			if (!wired.Any(w => w.IsAssignableFrom(type)) || field.GetValue(component) as UnityEngine.Object != null)
				continue;
			var child = new GameObject(field.Name);
			child.transform.parent = component.transform;
			if (type == typeof(GameObject))
				field.SetValue(component, child);
			else if (type == typeof(Transform))
				field.SetValue(component, child.transform);
			else
			{
				var concrete = type.IsAbstract ? (type == typeof(UITweener) ? typeof(TweenScale) : type == typeof(Renderer) ? typeof(MeshRenderer) : typeof(BoxCollider)) : type;
				field.SetValue(component, child.AddComponent(concrete));
				if (typeof(UIButton).IsAssignableFrom(type))
					child.AddComponent<BoxCollider>();
			}
		}
		return component;
	}
}
