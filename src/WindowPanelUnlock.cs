/*
 * Builds and switches the main-menu upgrade panels (spells, buildings, skills and the level map)
 * and turns arrow keys and the back button into panel navigation. Every panel switch goes through
 * CreatePanelHeader, which records the panel, toggles the footer, world map layers and content
 * roots, and rebinds the prev/next buttons to GoToPanel so the pages form a Spells, Build, Skills,
 * Levels chain. The spell and building lists are created on first show and then kept; skill points
 * and button states are refreshed through RefreshSkillPoints and NotifyResources.
 */
using System.Collections.Generic;
using UnityEngine;

// Initializes panels.
// Also handles user input in main menu.
public class WindowPanelUnlock : MonoBehaviour
{
    public TopMenu topMenu;
    public UnlockScreenMenu UnlockScreenMenuPrefab;
    internal UnlockScreenMenu unlockScreenMenu;
    public BuildingUnlockButton BuildingUnlockButtonPrefab;
    public SpellUnlockButton SpellUnlockButtonPrefab;
    public Transform FooterPanel;
    public GameObject PanelContentsBuildScreen;
    public GameObject PanelContentsEquipmentScreen;
    public GameObject PanelContentsSkillsScreen;
    bool panelContentsBuildScreenShown;
    bool panelContentsEquipmentScreenShown;
    public UIButton nextButton;
    public UIButton prevButton;
    public SkillInfoScreen SkillsScreenPrefab;
    SkillInfoScreen skillsScreen;
    /// <summary>
    /// Holds the panel set by the previous CreatePanelHeader call; before any call it is Spells,
    /// the enum's first value.
    /// </summary>
    PanelType currentPanelType;
    /// <summary>
    /// Spell unlock list keyed by tier; the static constructor fills it with a single tier, 1,
    /// holding five spells.
    /// </summary>
    public static Dictionary<int, List<SpellKind>> SpellsForUpgrade;
    /// <summary>
    /// Building roles offered on the build screen, in display order; a role only gets a button if
    /// its building belongs to the player's race.
    /// </summary>
    public static List<BuildingRole> UpgradableBuildingRoles = new List<BuildingRole>()
    {
        BuildingRole.GroundSingle,
        BuildingRole.Air,
        BuildingRole.Barracks,
        BuildingRole.Rocket,
        BuildingRole.GroundSplash,
    };

    static WindowPanelUnlock()
    {
        SpellsForUpgrade = new Dictionary<int, List<SpellKind>>()
        {
            {
                1, // Tier
                new List<SpellKind>()
                {
                    SpellKind.SpawnHero,
                    SpellKind.TeleportHero,
                    SpellKind.Reinforce,
                    SpellKind.VolcanoEruption,
                    SpellKind.CallTheBomb
                }
            }
        };

    }

    void Start()
    {
        var parent = GuiBase.PopupPanel;
        // The menu lives under the shared popup panel rather than under this object, and it starts
        // hidden until OpenSettings plays its animation.
        unlockScreenMenu = NGUITools.AddChild(parent, UnlockScreenMenuPrefab.gameObject).GetComponent<UnlockScreenMenu>();
        unlockScreenMenu.gameObject.SetActive(false);
        NotifyResources();
        RefreshSkillPoints();
    }

    /// <summary>
    /// Turns a scroll view into a static list: no dragging, hidden vertical bar, no clipping, and
    /// the view shifted to y = 64.
    /// </summary>
    void DisableScrollBar(UIScrollView scrollPanel)
    {
        scrollPanel.GetComponent<UIScrollView>().enabled = false;
        NGUITools.SetActive(scrollPanel.GetComponent<UIScrollView>().verticalScrollBar.gameObject, false);
        scrollPanel.GetComponent<UIPanel>().clipping = UIDrawCall.Clipping.None;
        scrollPanel.transform.localPosition = new Vector3(0, 64, 0);
    }

    public void OpenSettings()
    {
        unlockScreenMenu.StartAnimation();
    }

    public void OpenSkills()
    {
        CreatePanelHeader(PanelType.Skills);
        // Created once and reused; the back-reference lets the skills screen call into this panel.
        // ResetButtons runs on every open.
        if (skillsScreen == null)
        {
            skillsScreen = NGUITools.AddChild(PanelContentsSkillsScreen.gameObject, SkillsScreenPrefab.gameObject).GetComponent<SkillInfoScreen>();
            skillsScreen.windowPanelUnlock = this;
        }

        skillsScreen.ResetButtons();
    }

    /// <summary>
    /// The top-menu badge is shown with the count only when a session player exists and has more
    /// than zero points; with no player or zero points it is hidden.
    /// </summary>
    internal void RefreshSkillPoints()
    {
        SessionPlayer player = Session.sessionPlayer;
        if (player != null && player.CurrentSkillPoints > 0)
        {
            NGUITools.SetActive(topMenu.freeSkillPoints.gameObject, true);
            topMenu.freeSkillPoints.text = player.CurrentSkillPoints.ToString();
        }
        else
        {
            NGUITools.SetActive(topMenu.freeSkillPoints.gameObject, false);
        }

        if (skillsScreen != null)
        {
            skillsScreen.RefreshSkillPoints();
        }
    }

    public enum PanelType
    {
        Spells,
        Build,
        Skills,
        Levels
    }

    /// <summary>
    /// Central panel switch used by every open method; currentPanelType is assigned only at the
    /// end, so checks in the body still see the previous panel.
    /// </summary>
    public void CreatePanelHeader(PanelType panelType, Dictionary<int, List<SpellKind>> spells = null, Dictionary<int, List<MonsterKind>> monsters = null) 
    {
        StatisticCollector.PanelOpened(panelType);

        // Activate corresponding menu button
        topMenu.ActivateMenu(panelType);

        // Activate footer bar
        if (panelType == PanelType.Levels)
        {
            NGUITools.SetActive(FooterPanel.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(FooterPanel.gameObject, true);
        }

        if (panelType == PanelType.Levels)
        {
            if (WorldMap.GetInstance() != null)
                WorldMap.GetInstance().FadeIn();
            
            if (WorldMapOver.GetInstance() != null)
                WorldMapOver.GetInstance().FadeIn();
            
            if (WorldMapLogic.GetInstance() != null)
                WorldMapLogic.GetInstance().FadeIn();

            // Back-to-world is hidden only when arriving at Levels from another panel; reopening
            // Levels while already there leaves it as is.
            if (currentPanelType != PanelType.Levels) {
                topMenu.HideBackToWorld();
            }
        }
        else
        {
            topMenu.ShowBackToWorld();

            if (WorldMap.GetInstance() != null)
                WorldMap.GetInstance().FadeOut();

            if (WorldMapOver.GetInstance() != null)
                WorldMapOver.GetInstance().FadeOut();

            if (WorldMapLogic.GetInstance() != null)
                WorldMapLogic.GetInstance().FadeOut();

        }

        // Exactly one content root is active per panel, and none on Levels, which relies on the
        // world map layers faded in above.
        switch (panelType)
        {
            case PanelType.Levels:
                NGUITools.SetActive(PanelContentsBuildScreen.gameObject, false);
                NGUITools.SetActive(PanelContentsEquipmentScreen.gameObject, false);
                NGUITools.SetActive(PanelContentsSkillsScreen.gameObject, false);
                break;
            case PanelType.Build:
                NGUITools.SetActive(PanelContentsBuildScreen.gameObject, true);
                NGUITools.SetActive(PanelContentsEquipmentScreen.gameObject, false);
                NGUITools.SetActive(PanelContentsSkillsScreen.gameObject, false);
                break;
            case PanelType.Spells:
                NGUITools.SetActive(PanelContentsBuildScreen.gameObject, false);
                NGUITools.SetActive(PanelContentsEquipmentScreen.gameObject, true);
                NGUITools.SetActive(PanelContentsSkillsScreen.gameObject, false);
                break;
            case PanelType.Skills:
                NGUITools.SetActive(PanelContentsBuildScreen.gameObject, false);
                NGUITools.SetActive(PanelContentsEquipmentScreen.gameObject, false);
                NGUITools.SetActive(PanelContentsSkillsScreen.gameObject, true);
                break;
        }

        // Prev is re-enabled first and hidden again only for Spells, the first page. The handlers
        // are assigned with =, so each call replaces the previous closure instead of stacking
        // them.
        NGUITools.SetActive(prevButton.gameObject, true);
        switch (panelType)
        {
            case PanelType.Spells:
                NGUITools.SetActive(prevButton.gameObject, false);
                
                UIEventListener.Get(nextButton.gameObject).onClick = x => GoToPanel(PanelType.Build);
                break;
            case PanelType.Build:
                UIEventListener.Get(prevButton.gameObject).onClick = x => GoToPanel(PanelType.Spells);
                UIEventListener.Get(nextButton.gameObject).onClick = x => GoToPanel(PanelType.Skills );
                break;
            case PanelType.Skills:
                UIEventListener.Get(prevButton.gameObject).onClick = x => GoToPanel(PanelType.Build);
                UIEventListener.Get(nextButton.gameObject).onClick = x => GoToPanel(PanelType.Levels);
                break;
            // Next on the last page leaves the menu and loads the next unlocked level.
            case PanelType.Levels:
                UIEventListener.Get(prevButton.gameObject).onClick = x => GoToPanel(PanelType.Skills);
                UIEventListener.Get(nextButton.gameObject).onClick = x =>
                    {
                        Debug.Log("Dolzhna bitj zagruzka novogo urovnja!");
                        Session.LoadNextUnlockedLevel();
                    };
                break;
        }

        currentPanelType = panelType;
    }

    /// <summary>
    /// Each branch calls a method that runs CreatePanelHeader and then fills that panel's content,
    /// so arrow-key and button navigation share one path.
    /// </summary>
    internal void GoToPanel(PanelType panelType)
    {
        switch (panelType)
        {
            case PanelType.Spells:
                UpdateUnlockSpellsScreenButtons();
                break;
            case PanelType.Build:
                UpdateBuildScreenButtons();
                break;
            case PanelType.Skills:
                OpenSkills();
                break;
            case PanelType.Levels:
                UpdateLevelsScreenButtons();
                break;
        }
    }

    public void UpdateBuildScreenButtons()
    {
        CreatePanelHeader(PanelType.Build);

        // only once
        if (!panelContentsBuildScreenShown)
        {
            // Set before building, so the buttons are created once per component lifetime; later
            // visits only switch the header.
            panelContentsBuildScreenShown = true;

            // build screen

            var currentY = 0;
            // currentY counts only the buttons actually added, so positions stay contiguous: if
            // the Air role's config belonged to another race, Barracks would take index 1 rather
            // than 2.
            foreach (var role in UpgradableBuildingRoles)
            {
                var kind = BuildingsSetup.GetBuildingKind(Session.sessionPlayer.Race, role);
                var buildingConfig = BuildingsSetup.GetBuildingConfig(kind);

                if (buildingConfig.UnitConfig.Race == Session.sessionPlayer.Race)
                {
                    var button = NGUITools.AddChild(PanelContentsBuildScreen, BuildingUnlockButtonPrefab.gameObject).GetComponent<BuildingUnlockButton>();
                    button.SetPositionIndex(currentY);
                    button.SetBuildingRole(role);
                    currentY++;
                }
            }
        }
    }

    /// <summary>
    /// Called every frame from Update. Input is ignored while any in-game popup is open; the arrows
    /// invoke the same UIEventListener handlers that CreatePanelHeader bound, but only while the
    /// button is enabled.
    /// </summary>
    internal void ProcessInput()
    {
        if (IngamePopup.PopupsShown())
        {
            return;
        }

        if (Utils.GetKeyDown(KeyCode.RightArrow))
        {
            if(nextButton.isEnabled)
                nextButton.GetComponent<UIEventListener>().onClick(nextButton.gameObject);
        }

        if (Utils.GetKeyDown(KeyCode.LeftArrow))
        {
            if (prevButton.isEnabled)
                prevButton.GetComponent<UIEventListener>().onClick(prevButton.gameObject);
        }
        
        if (Utils.BackButtonWasPressed())
        {
            topMenu.onEscape();
        }
    }

    public void UpdateLevelsScreenButtons()
    {
        CreatePanelHeader(PanelType.Levels);
    }

    public void UpdateUnlockSpellsScreenButtons()
    {
        var spells = SpellsForUpgrade;
        var monsters = TiersSetup.Monsters[Session.sessionPlayer.Race];
        CreatePanelHeader(PanelType.Spells, spells, monsters);

        // only once
        if (!panelContentsEquipmentScreenShown)
        {
            panelContentsEquipmentScreenShown = true;

            // equipment screen

            var currentY = 0;
            // Indices run across tiers in dictionary order; with the single tier of five spells,
            // the buttons get positions 0 to 4, each tagged tierNr 1.
            foreach (var tierPair in spells)
            {
                foreach (var spell in tierPair.Value)
                {
                    var button = NGUITools.AddChild(PanelContentsEquipmentScreen, SpellUnlockButtonPrefab.gameObject).GetComponent<SpellUnlockButton>();
                    button.tierNr = tierPair.Key;
                    button.SetPositionIndex(currentY);
                    button.SetSpellKind(spell);
                    currentY++;
                }
            }
        }
    }

    public void MainHeroPopup()
    {
        var hero = Session.sessionPlayer.HeroMonster;
        GuiBase.ShowSmallUnitPopup(hero, Session.sessionPlayer, null);
    }

    void Update()
    {
        ProcessInput();
    }

    public void NotifyResources()
    {
        // Unity's overloaded equality makes this true for a destroyed component, so a late call
        // does nothing once the panel is gone.
        if(this == null)
            return;
        // Every DefaultUnlockButton in the loaded scene, not just this panel's children, is asked
        // to recompute its state.
        DefaultUnlockButton[] buttons = FindObjectsOfType(typeof(DefaultUnlockButton)) as DefaultUnlockButton[];
        foreach(DefaultUnlockButton button in buttons)
            button.GetNewState();
    }

    /// <summary>
    /// unlockScreenMenu exists only after Start, so a resize before then is skipped.
    /// </summary>
    public void Resize()
    {
        if (unlockScreenMenu != null)
        {
            unlockScreenMenu.SyncFullScreen();
        }
    }
}
