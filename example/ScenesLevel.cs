// The host's scene table, the level and match scenes: the GameLogic root object with the components it
// looks up and the editor's fields (unit, building, spell and popup prefabs, blank art), and the
// plainest level: a gate, a building slot and the finish on one path.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The campaign levels and the skirmish/network maps (Cooperative is not in the build).</summary>
	static bool IsLevel(string name)
	{
		// A name counts as a level when some campaign level has it as its Scene, or when it
		// appears in any string array of MultiplayerSetup's static ScenesSets dictionary, read by
		// reflection. Since && binds tighter than ||, the "Cooperative" test guards only the
		// multiplayer lookup.
		return CampaignSetup.Campaigns.Values.Any(c => c.Levels.Any(l => l.Scene == name))
			|| name != "Cooperative" && ((System.Collections.IDictionary)GameType("MultiplayerSetup").GetField("ScenesSets").GetValue(null))
				.Values.Cast<string[]>().Any(s => s.Contains(name));
	}

	/// <summary>
	/// Build calls this for any name not in the table. It lays the path, then the GameLogic root
	/// and its bottom panel.
	/// </summary>
	static void Level(string name)
	{
		Interface();
		// Three nodes on the x axis at -8, 0 and 8, chained Gate → Slot → Finish through Next.
		var gate = PathNode("Gate", -8f);
		var slot = PathNode("Slot", 0f);
		var finish = PathNode("Finish", 8f);
		gate.Next.Add(slot);
		slot.Next.Add(finish);
		// The BoxCollider makes the slot Touchable, so a typed "click Slot" sends it Unity's mouse
		// messages and queues no ground press.
		slot.gameObject.AddComponent<Slot>();
		slot.gameObject.AddComponent<BoxCollider>();
		var spawn = slot.gameObject.AddComponent<BuildingSpawn>();
		// On a network map the slot is the server player's.
		if (NetworkLogic.IsNetworkGame())
			spawn.Owner = Player.Network1;
		// The build panel prefab and its button prefab, which the next two lines give a collider
		// and a panel.
		spawn.smallBuildPanelPrefab = Prefab<SmallBuildPanel>();
		spawn.smallBuildPanelPrefab.smallBuildButtonPrefab = Prefab<SmallBuildButton>();
		// The button takes taps on its collider, and has its own panel, whose alpha its bounce sets.
		spawn.smallBuildPanelPrefab.smallBuildButtonPrefab.gameObject.AddComponent<BoxCollider>();
		spawn.smallBuildPanelPrefab.smallBuildButtonPrefab.gameObject.AddComponent<UIPanel>();

		// GraphInfo holds the single gate and the finish. GateIcons is an empty list rather than
		// null.
		var graph = new GameObject("GraphInfo").AddComponent<GraphInfo>();
		graph.Gates = new List<Node> { gate };
		graph.Finish = finish;
		graph.GateIcons = new List<SpriteRenderer>();

		var go = new GameObject("GameLogic", typeof(InputManager), typeof(FPS), typeof(Dialogs), typeof(GameGUI),
			typeof(NetworkLogic), typeof(Waves), typeof(UI), typeof(NetworkView), typeof(ComputerAi), typeof(ScreenManager));
		go.SetActive(false);
		var ui = go.GetComponent<UI>();
		ui.HeroAura = EngineHost.CreatePrefab("HeroAura").transform;
		ui.EnemyAura = EngineHost.CreatePrefab("EnemyAura").transform;
		var logic = go.AddComponent<GameLogic>();
		logic.GraphInfo = graph;
		// The content config is listed ahead of the popup config in prefabConfig.
		var content = Prefab<PrefabConfig>();
		Content(content);
		logic.prefabConfig = new List<PrefabConfig> { content, Popups() };
		logic.style = new Style { MesssageCentredStyle = new CustomStyle(), MesssageSubCentredStyle = new CustomStyle(), MesssageToolStyle = new CustomStyle() };
		logic.SoundsSetup = Prefab<SoundsSetup>();
		// One RacePrefabConfig for each Race value, each with empty sound pools.
		logic.SoundsSetup.Advisor = Enum.GetValues(typeof(Race)).Cast<Race>().Select(r => new RacePrefabConfig { race = r,
			ConstructionComplete = new SoundPool(), UpgradeComplete = new SoundPool(), BuildingDestroyed = new SoundPool(), CrystalDepleted = new SoundPool(),
			WoodDepleted = new SoundPool(), UnderAttack = new SoundPool(), ResearchComplete = new SoundPool() }).ToList();
		logic.DefaultSkin = new GUISkin();
		logic.massive = new Sprite();
		logic.flying = new Sprite();
		logic.ground = new Sprite();
		// The interface strip lies below the map, so taps on the map do not hit its buttons.
		var panel = new GameObject("BottomPanel").AddComponent<BottomPanel>();
		// The bottom panel sits under the UIRoot at y -1000; the UI root itself is at +1000.
		panel.transform.parent = UnityEngine.Object.FindObjectOfType<UIRoot>().transform;
		panel.transform.position = new Vector3(0, -1000, 0);
		var wave = Child<WaveButton>(panel, "WaveButton");
		wave.countdown = Child<CountDown>(wave, "countdown");
		wave.countdown.gameObject.AddComponent<UILabel>();
		// Wire leaves fields that are already set alone, so countdown survives. Wire fills
		// lifeIcon, which then gets a TweenScale.
		Wire(wave).lifeIcon.gameObject.AddComponent<TweenScale>();
		panel.WaveButton = wave;
		panel.ExpBar = Child<ExpProgressListener>(panel, "ExpBar");
		// WaveButton and ExpBar are set before this call and are kept. Wire creates the other
		// buttons and goalPanel, which the following lines dress with sprites.
		Wire(panel);
		foreach (var button in new[] { panel.ConfigButton, panel.MaximizeMinimizeButton, panel.SoundOnOffButton })
			button.gameObject.AddComponent<UISprite>();
		Child<UISprite>(panel.MaximizeMinimizeButton, "BackgroundMinMax");
		Child<UISprite>(panel.goalPanel, "BackgroundGoalNgui");
		// Seven buttons, Ability1 to Ability7, bound to the cInput names Spell1 to Spell7 that
		// ProcessInput reads. Child already gives each one a BoxCollider, so Awake adds none of
		// its own.
		for (int i = 1; i <= 7; i++)
		{
			var ability = Child<AbilityButtonXml>(panel, "Ability" + i);
			ability.keyName = "Spell" + i;
			panel.abilityButtons.Add(ability);
			// The shortcut hint: its label shows the bound key.
			var hint = new GameObject("Shortcut", typeof(UILabel), typeof(ShortCutObject));
			hint.transform.parent = ability.transform;
		}
		var speed = Child<ChangeSpeed>(panel, "ChangeSpeed");
		speed.sprite = speed.gameObject.AddComponent<UISprite>();
		// A plain NGUI button whose click toggles the game speed; Click finds it by the name
		// ChangeSpeed.
		speed.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(speed.ToggleSpeed));
		go.GetComponent<GameGUI>().cinematic = Cinematic();
		go.GetComponent<GameGUI>().smallUpgradeButtonPrefab = UpgradeButton();
		go.SetActive(true);
	}

	/// <summary>The floating button over a built building, with the children SmallUpgradeButton looks up by name.</summary>
	static SmallUpgradeButton UpgradeButton()
	{
		// The named children are created before Wire, so only the remaining fields (UpgradeLabel
		// among them) get fresh children.
		var go = EngineHost.CreatePrefab("SmallUpgradeButton");
		go.AddComponent<BoxCollider>();
		foreach (var sprite in new[] { "LoadingFill", "Life", "Image", "Border" })
			Under(go, sprite).AddComponent<UISprite>();
		Under(go, "Enqued");
		Under(go, "Price");
		Under(Under(go, "Level"), "InfoLabel").AddComponent<UILabel>();
		var button = Wire(go.AddComponent<SmallUpgradeButton>());
		button.UpgradeLabel.gameObject.AddComponent<UILocalize>();
		return button;
	}

	/// <summary>
	/// Every such child carries a BoxCollider, which makes it Touchable for Click. A zero local
	/// position puts it on its parent, e.g. at y -1000 under the bottom panel.
	/// </summary>
	static T Child<T>(Component parent, string name) where T : Component
	{
		var child = new GameObject(name, typeof(BoxCollider));
		child.transform.parent = parent.transform;
		child.transform.localPosition = Vector3.zero;
		return child.AddComponent<T>();
	}

	static Node PathNode(string name, float x)
	{
		var node = new GameObject(name, typeof(NetworkView)).AddComponent<Node>();
		node.transform.position = new Vector3(x, 0, 0);
		node.Next = new List<Node>();
		return node;
	}

	/// <summary>A blank prefab for every unit, building and spell kind that the setups configure.</summary>
	static void Content(PrefabConfig content)
	{
		// Kinds for which MonstersSetup has no config get no prefab.
		foreach (MonsterKind kind in Enum.GetValues(typeof(MonsterKind)))
		{
			var config = MonstersSetup.GetMonsterConfig(kind, false);
			if (config == null)
				continue;
			var unit = EngineHost.CreatePrefab(kind.ToString());
			unit.AddComponent<Monster>();
			unit.AddComponent<HealthBar>();
			unit.AddComponent<GraphTraveler>();
			unit.AddComponent<MobAnimatorEmpty>();
			unit.AddComponent<NetworkView>();
			// The AI script is found by name. A Hero-category unit gets HeroAi, Hammer gets
			// BarracksMobAI, and any other kind gets SimpleMobAI.
			unit.AddComponent((config.UnitConfig.Category & UnitCategory.Hero) != 0 ? GameType("HeroAi")
				: kind == MonsterKind.Hammer ? GameType("BarracksMobAI") : GameType("SimpleMobAI"));
			var prefab = unit.AddComponent<UnitPrefabConfig>();
			prefab.MonsterKind = kind;
			prefab.SpawnSounds = unit.AddComponent<SoundPool>();
			content.Monsters.Add(prefab);
		}
		// The panel a tap on a building opens: its upgrade and rally point buttons.
		var panel = Prefab<BuildingPanel>();
		foreach (var button in new[] { panel.UpgradeButton, panel.SetRallyPointButton })
			button.AddComponent<BoxCollider>();
		panel.UpgradeButton.AddComponent<UIButton>().onClick.Add(new EventDelegate(panel.Upgrade));
		panel.SetRallyPointButton.AddComponent<UIButton>().onClick.Add(new EventDelegate(panel.SetRallyPoint));
		NguiButton(panel.gameObject, "DestroyBuildingButton").onClick.Add(new EventDelegate(panel.DestroyBuilding));
		foreach (BuildingKind kind in Enum.GetValues(typeof(BuildingKind)))
		{
			if (kind == BuildingKind.None)
				continue;
			var building = EngineHost.CreatePrefab(kind.ToString());
			building.AddComponent<BoxCollider>();
			// Barracks gets the Barracks component and the other kinds get Building. The panel is
			// assigned on the component that Wire returns.
			Wire(kind == BuildingKind.Barracks ? building.AddComponent<Barracks>() : building.AddComponent<Building>()).BarracksBuildingPanelPrefab = panel;
			building.AddComponent<HealthBar>();
			building.AddComponent<GraphTraveler>();
			building.AddComponent<NetworkView>();
			building.AddComponent(GameType("SimpleMobAI"));
			var prefab = building.AddComponent<BuildingPrefabConfig>();
			prefab.BuildingKind = kind;
			prefab.BuildingLevels = new List<Sprite>();
			content.Buildings.Add(prefab);
		}
		foreach (SpellKind kind in Enum.GetValues(typeof(SpellKind)))
		{
			if (kind == SpellKind.None)
				continue;
			var spell = EngineHost.CreatePrefab(kind.ToString());
			string type;
			// The class comes from spellClasses, and falls back to AttackSpell for kinds not
			// listed there.
			var script = (Spell)Wire((MonoBehaviour)spell.AddComponent(GameType(spellClasses.TryGetValue(kind, out type) ? type : "AttackSpell")));
			// The player's own spells are cast by no unit.
			script.AllowWithoutCaster = kind >= SpellKind.SpawnHero || kind == SpellKind.CallTheBomb;
			if (kind == SpellKind.VolcanoEruption)
				((MassAttackSpell)script).MassAttackPrefab = Volcano();
			var prefab = spell.AddComponent<SpellPrefabConfig>();
			prefab.SpellKind = kind;
			content.Spells.Add(prefab);
		}
	}

	/// <summary>
	/// Class names are resolved through GameType, so each must name a type in the game's assembly.
	/// </summary>
	static readonly Dictionary<SpellKind, string> spellClasses = new Dictionary<SpellKind, string>
	{
		{ SpellKind.SpawnHero, "SpawnHeroSpell" }, { SpellKind.TeleportHero, "TeleportHeroSpell" }, { SpellKind.Reinforce, "ReinforceSpell" },
		{ SpellKind.SteamShot, "SteamShot" }, { SpellKind.SteamReload, "ReloadSpell" }, { SpellKind.Barracks, "BarracksSpawn" },
		{ SpellKind.BuildUnit, "UnitBuildNormalSpell" }, { SpellKind.CustomSpell, "CustomSpell" }, { SpellKind.DruidHeal, "HealSpell" },
		{ SpellKind.VolcanoEruption, "MassAttackSpell" }, { SpellKind.CallTheBomb, "CallTheBombSpell" },
	};

	/// <summary>The volcano that the VolcanoEruption spell puts on the map: its burning, sound and particles.</summary>
	static VolcanoEruptionScript Volcano()
	{
		// The volcano prefab gets a burning effect prefab, plus its own sound pool and particle
		// system.
		var volcano = EngineHost.CreatePrefab("VolcanoEruptionScript").AddComponent<VolcanoEruptionScript>();
		volcano.effectPrefab = EngineHost.CreatePrefab("Burning").AddComponent<DamageOverTimeNonStack>();
		volcano.AttackSound = volcano.gameObject.AddComponent<SoundPool>();
		volcano.particlesToStop = volcano.gameObject.AddComponent<ParticleSystem>();
		return volcano;
	}

	static Type GameType(string name)
	{
		// Assembly.GetType needs the full name, so these bare names find only global-namespace
		// types; an unknown name yields null.
		return typeof(GameLogic).Assembly.GetType(name);
	}
}
