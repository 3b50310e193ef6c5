using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level's interface: the bottom panel, the building buttons, the hero bars, the in-game menu,
/// the log and the victory screen. GameLogic finds it on its own object.
/// </summary>
public class GameGUI : MonoBehaviour
{
	/// <summary>
	/// The console text of the level, shown while GlobalSetup.ShowLog is on.
	/// </summary>
	public class LogPanel
	{
		internal UILabel label;

		internal void UpdateVisibility()
		{
			if (label != null)
				NGUITools.SetActive(label.gameObject, GlobalSetup.ShowLog);
		}
	}

	public Cinematic cinematic;
	public HPListener hpListener;
	public EnergyListener energyListener;
	public SmallUpgradeButton smallUpgradeButtonPrefab;
	public GameObject WinScreenNewPrefab;

	internal Transform fullscreenButton;
	internal bool inputBlockedByTutorial;
	internal LogPanel logButton = new LogPanel();
	internal List<SmallUpgradeButton> smallUpgradeButtons = new List<SmallUpgradeButton>();

	private readonly List<GameObject> animatedObjects = new List<GameObject>();
	private Building selectedBuilding;
	private IngameMenu ingameMenu;
	private bool menuPaused;
	private UILabel pausedLabel;
	private UILabel resourcesLabel;

	/// <summary>
	/// The build panels are made by the building spawns, so they are looked up when needed.
	/// </summary>
	internal IEnumerable<SmallBuildPanel> smallBuildPanels
	{
		get
		{
			foreach (SmallBuildPanel panel in FindObjectsOfType(typeof(SmallBuildPanel)))
				yield return panel;
		}
	}

	/// <summary>
	/// Shows the victory screen (the level's prefab, or a plain panel) with a Continue button that
	/// runs onContinue.
	/// </summary>
	public static void ShowCampaignVictory(Action onContinue, GameObject winScreenPrefab)
	{
		GameObject screen = winScreenPrefab != null
			? NGUITools.AddChild(GuiBase.PopupPanel, winScreenPrefab)
			: GuiWidgets.Child<UIPanel>(GuiBase.PopupPanel.transform, "WinScreen").gameObject;
		NGUITools.SetActive(screen, true);
		GuiWidgets.Label(screen.transform, "Header", Localization.Get("Victory"));
		GuiWidgets.Button(screen.transform, "Continue", Localization.Get("Continue"), () => {
			Destroy(screen);
			onContinue();
		});
	}

	internal void ManualStart()
	{
		logButton.label = GuiWidgets.Child<UILabel>(GuiBase.PanelCenter.transform, "Log");
		logButton.UpdateVisibility();
		resourcesLabel = GuiWidgets.Child<UILabel>(GuiBase.PanelCenter.transform, "Resources");
		WaveButton.SetLife(The.gameLogic.HP, Session.CurrentLevel.InitialHP);
		// The level's interface follows the screen size as the menus' does, by the root's ScreenManager.
		GetComponent<ScreenManager>().onScreenSizeChanged = ResizeScreen;
		if (cinematic == null)
			cinematic = (Cinematic)FindObjectOfType(typeof(Cinematic));
		if (BottomPanel.GetInstance() != null)
			BottomPanel.GetInstance().ManualStart();
		if (hpListener != null)
			hpListener.setHero();
		if (energyListener != null)
			energyListener.setHero();
	}

	private void ResizeScreen()
	{
		if (BottomPanel.GetInstance() != null)
			BottomPanel.GetInstance().ResizeScreen();
		The.ui.OnResizeScreen();
	}

	internal void SetLogText(string text)
	{
		if (logButton.label != null)
			logButton.label.text = text;
	}

	internal void ShowGameGUI()
	{
		if (BottomPanel.GetInstance() != null)
			BottomPanel.GetInstance().ShowGameGUI();
	}

	internal void HideGameGUI()
	{
		if (BottomPanel.GetInstance() != null)
			BottomPanel.GetInstance().HideGameGUI();
	}

	internal void OnPause()
	{
		if (pausedLabel == null)
			pausedLabel = GuiWidgets.Child<UILabel>(GuiBase.PanelCenter.transform, "Paused");
		pausedLabel.text = Localization.Get("Paused");
		NGUITools.SetActive(pausedLabel.gameObject, true);
	}

	internal void OnUnpause()
	{
		if (pausedLabel != null)
			NGUITools.SetActive(pausedLabel.gameObject, false);
	}

	/// <summary>
	/// Opens the in-game menu and pauses; a second call closes it. The pause ends when the menu
	/// is closed, by this toggle or by its own buttons.
	/// </summary>
	internal void ToggleIngameMenu()
	{
		if (menuPaused)
		{
			ingameMenu.Close();
			return;
		}
		if (ingameMenu == null)
		{
			IngamePopup prefab = PrefabLibrary.GetPopup(typeof(IngameMenu));
			if (prefab == null)
				return;
			ingameMenu = NGUITools.AddChild(GuiBase.PopupPanel, prefab.gameObject).GetComponent<IngameMenu>();
		}
		The.gameLogic.PushPause();
		menuPaused = true;
		ingameMenu.StartAnimation();
	}

	/// <summary>
	/// Each frame: the spell keys, the player's wood and crystal with their rates, and the end of
	/// the menu's pause once the menu is closed.
	/// </summary>
	private void Update()
	{
		if (BottomPanel.GetInstance() != null)
			BottomPanel.GetInstance().ManualUpdate();
		if (resourcesLabel != null)
			resourcesLabel.text = The.Players.Local.GetResourceGenerationString();
		if (menuPaused && (ingameMenu == null || !ingameMenu.gameObject.activeSelf))
		{
			menuPaused = false;
			The.gameLogic.PopPause();
		}
	}

	internal IBuildingStateListener CreateBuildingButtonListener(BuildingKind buildingKind, BuildingSpawn spawn, Building building)
	{
		if (smallUpgradeButtonPrefab == null)
			return null;
		SmallUpgradeButton button = NGUITools.AddChild(GuiBase.PanelCenter, smallUpgradeButtonPrefab.gameObject).GetComponent<SmallUpgradeButton>();
		button.name = buildingKind.ToString();
		button.SetBuildingSpawn(spawn, building);
		button.SetInitialPosition();
		ReorderUpgradebuttons();
		return button;
	}

	internal void ReorderUpgradebuttons()
	{
		foreach (SmallUpgradeButton button in smallUpgradeButtons)
			button.SetPosition(false);
	}

	internal void NotifyResearchedTier()
	{
		if (BottomPanel.GetInstance() != null)
			BottomPanel.GetInstance().NotifyResearchedTier();
		foreach (SmallUpgradeButton button in smallUpgradeButtons)
			button.NotifyResearchTier();
	}

	internal void NotifyResourcesGathered()
	{
		if (BottomPanel.GetInstance() != null)
			BottomPanel.GetInstance().NotifyResourcesGathered();
		foreach (SmallUpgradeButton button in smallUpgradeButtons)
			button.NotifyResourcesGathered();
		foreach (SmallBuildPanel panel in smallBuildPanels)
			panel.NotifyResourcesGathered();
	}

	internal void SetSelectedBuilding(Building building)
	{
		if (selectedBuilding != null && selectedBuilding != building)
			selectedBuilding.Selected = false;
		selectedBuilding = building;
		if (building != null)
			building.Selected = true;
	}

	internal void HideVisiblePanel()
	{
		SetSelectedBuilding(null);
	}

	/// <summary>
	/// The spent price floats from the building towards the resources, yOffset units down.
	/// </summary>
	internal void AnimatePrice(GameResources price, int yOffset, Vector3 worldPosition)
	{
		TextAnimation text = GuiBase.SpawnDamageText(worldPosition);
		if (text == null)
			return;
		text.SetText("-" + price.GetTotalResources());
		TweenPosition.Begin(text.gameObject, text.lifeTime, text.transform.localPosition + new Vector3(0, yOffset, 0));
		animatedObjects.Add(text.gameObject);
	}

	internal void CancelAllAnimateObject()
	{
		foreach (GameObject animated in animatedObjects)
			if (animated != null)
				Destroy(animated);
		animatedObjects.Clear();
	}

	internal bool IsSomethingAnimated()
	{
		animatedObjects.RemoveAll(animated => animated == null);
		return animatedObjects.Count > 0;
	}

	internal GameObject GetCurrentAnimatedObject()
	{
		return IsSomethingAnimated() ? animatedObjects[0] : null;
	}

	private static Camera UICamera
	{
		get { return GuiBase.GuiCamera != null ? GuiBase.GuiCamera : Camera.main; }
	}

	internal Vector3 WorldToScreenPoint(Vector3 position)
	{
		return UICamera.WorldToScreenPoint(position);
	}

	internal Vector3 ScreenToWorldPoint(Vector3 position)
	{
		return UICamera.ScreenToWorldPoint(position);
	}
}
