// The host's scene table, the world map: the UpgradeScreen scene.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	static void UpgradeScreen()
	{
		Interface();
		var go = new GameObject("WorldMapLogic", typeof(ScreenManager));
		go.SetActive(false);
		var logic = go.AddComponent<WorldMapLogic>();

		// The map: a loader for each level of the campaign, holding the button the editor spawned on it (no art),
		// named as the editor names it, with the 2D collider the map's taps look for; the levels lie up the map.
		var map = Under(go, "CampaignsMap").AddComponent<CampaignMapUnity>();
		map.Levels = Under(map.gameObject, "Levels");
		map.prefabsLoaded = true;
		foreach (var level in CampaignSetup.Campaigns[Campaign.HumanCampaign].Levels)
		{
			var loader = Under(map.Levels, "Level").AddComponent<LevelButtonNewLoaderUnity>();
			loader.campaign = level.Campaign;
			loader.levelIndex = level.Index;
			var button = loader.levelButton = Wire(Under(loader.gameObject, "LevelButton" + (int)level.Campaign + "-" + level.Index).AddComponent<LevelButtonNewUnity>());
			loader.transform.position = new Vector3(0, 3 * level.Index, 0);
			button.gameObject.AddComponent<BoxCollider2D>();
			button.campaign = level.Campaign;
			button.levelIndex = level.Index;
			button.levelLabel = Under(button.gameObject, "levelLabel").AddComponent<TextLabel>();
		}
		map.Textures = Under(map.gameObject, "Textures");
		// The map's picture (blank), whose size the camera's view and the scrolling follow: 16 by 80 units.
		Under(map.Textures, "Map").AddComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(1600, 8000), new Rect(0, 0, 1600, 8000), new Vector2(0.5f, 0f));
		map.mapScrollType = MapScrollType.Vertical;
		logic.CampaignsMap = map;

		// The tabs: each TopMenuButton's click runs the panel method the editor set on it. Play stands
		// where Levels stands while the map is shown, and is WorldMapLogic's Play button.
		var panel = Wire(Under(go, "windowPanelUnlock").AddComponent<WindowPanelUnlock>());
		var menu = Wire(Under(panel.gameObject, "topMenu").AddComponent<TopMenu>());
		menu.WeaponsButton = Tab(menu, "WeaponsButton", panel.UpdateUnlockSpellsScreenButtons);
		menu.BuildingsButton = Tab(menu, "BuildingsButton", panel.UpdateBuildScreenButtons);
		menu.SkillsButton = Tab(menu, "SkillsButton", panel.OpenSkills);
		menu.LevelsButton = Tab(menu, "LevelsButton", panel.UpdateLevelsScreenButtons);
		menu.PlayButton = Tab(menu, "PlayButton", null);
		menu.SettingTop.onClick.Add(new EventDelegate(panel.OpenSettings));
		panel.topMenu = menu;
		logic.PlayButton = menu.PlayButton.IconColor;
		// Named apart from the popups' Close buttons, which a typed click would otherwise confuse with it.
		logic.Close = NguiButton(go, "CloseScreen");
		NguiButton(panel.PanelContentsEquipmentScreen, "HeroButton").onClick.Add(new EventDelegate(panel.MainHeroPopup));

		panel.UnlockScreenMenuPrefab = Prefab<UnlockScreenMenu>();
		panel.SkillsScreenPrefab = Prefab<SkillInfoScreen>();
		panel.SpellUnlockButtonPrefab = Prefab<SpellUnlockButton>();
		Under(panel.SpellUnlockButtonPrefab.gameObject, "SpellDescr").AddComponent<UILabel>();
		panel.BuildingUnlockButtonPrefab = Prefab<BuildingUnlockButton>();
		var icons = Under(panel.BuildingUnlockButtonPrefab.gameObject, "OtherIcons");
		foreach (var name in new[] { "LabelWood", "LabelCrystal", "LabelHealth", "LabelTime" })
			Under(icons, name).AddComponent<UILabel>();
		panel.BuildingUnlockButtonPrefab.gameObject.AddComponent<UIButtonScale>();
		logic.windowPanelUnlock = panel;

		logic.MapFriendPrefab = Prefab<FriendButtonUnity>();
		logic.MapFriendPrefab.name = "MapFriend";
		logic.MapMePrefab = Prefab<FriendButtonUnity>();
		// The markers carry the collider their taps need; the game turns it off on the player's own.
		foreach (var marker in new[] { logic.MapFriendPrefab, logic.MapMePrefab })
			marker.gameObject.AddComponent<BoxCollider>();
		// The unit and spell content the upgrade screen's popups show, as the level scenes have it.
		var content = Prefab<PrefabConfig>();
		Content(content);
		logic.prefabConfig = new List<PrefabConfig> { content, Popups() };
		Wire(logic);
		go.SetActive(true);
	}

	static GameObject Under(GameObject parent, string name)
	{
		var child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	static UIButton NguiButton(GameObject parent, string name)
	{
		var go = Under(parent, name);
		go.AddComponent<UISprite>();
		go.AddComponent<BoxCollider>();
		var button = go.AddComponent<UIButton>();
		button.tweenTarget = go;
		return button;
	}

	static TopMenuButton Tab(TopMenu menu, string name, EventDelegate.Callback click)
	{
		var button = NguiButton(menu.gameObject, name);
		if (click != null)
			button.onClick.Add(new EventDelegate(click));
		var tab = button.gameObject.AddComponent<TopMenuButton>();
		tab.IconColor = button;
		return tab;
	}
}
