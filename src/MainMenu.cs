/*
 * Runs the game's main menu as a state machine. SetState records the new state, fades out and
 * drops the current NGUI button column, adds the buttons for the new state and animates them in.
 * States that need text fields or dialogs (quality, login, register and the wait screens) are
 * instead drawn every frame by OnGUI through OnGuiMenu, which reads the same state field. Start
 * sets up configuration, input bindings, the button panel and the language selector, then starts
 * the integration service with this object as its callback, and those callbacks move the menu to
 * Main. Login and registration requests report back through delegates that set shared flags, which
 * Process polls each frame to choose the next state.
 */
using System;using UnityEngine;using System.Collections;using System.Collections.Generic;using System.Linq;using System.Text;using System.Reflection;using System.ComponentModel;
using System.Text.RegularExpressions;using System.Threading;using System.Xml.Serialization;using System.Xml;

/// <summary>
/// Implements IntegrationCallback so the integration service started in Start can report login
/// failures, connection failures, save readiness, friends, rubies and payment events back to the
/// menu.
/// </summary>
public class MainMenu : Script, IntegrationCallback
{
    #region FieldsAndEnums

    public AudioClip clickSound;
    public ProjectConfig ProjectConfig;
    public MainMenuButtonPanel ButtonPanelPrefab;
    /// <summary>
    /// In SetState, Main, Tests, Options, Profile and SaveBackupList add buttons. Register, Login,
    /// LoginIncorrect, RegisterProcess, LoginProcess and Admin get no buttons and are drawn only in
    /// OnGuiMenu. Quality loads its values in SetState and is drawn in OnGuiMenu. Singleplayer,
    /// CreateProfileAndSelectCampaign and ResetCampaign hand control to CampaignSelectionScreen,
    /// and the remaining states only clear the buttons.
    /// </summary>
    public enum MainMenuState { Main, Tests, Initialization, Loading, Options, Admin, Quality, CreateProfileAndSelectCampaign, Profile, Skirmish,
        Register, Login, LoginIncorrect, RegisterProcess, LoginProcess, Singleplayer, LeaveFeedback, SaveBackupList, ResetCampaign }
    public GameObject StartLogo;
    /// <summary>
    /// Holds the logo instance that Start creates under the center panel from the StartLogo prefab.
    /// </summary>
    internal GameObject startLogoObject;
    /// <summary>
    /// Created in Start before the first SetState call. AddButton uses it without a null check, so
    /// any state that adds buttons must be entered after Start has run.
    /// </summary>
    internal MainMenuButtonPanel buttonPanel;
    public GUISkin DefaultSkin;
    public LanguageSelectorSmall LanguageSelectorPrefab;
    public List<PrefabConfig> prefabConfig;
    public FriendList friendListPrefab;
    /// <summary>
    /// Both are created only in LoadPrefs, so DifficultyMenu and ComputerMenu depend on LoadPrefs
    /// having run first. They are used directly as ints for the selection grids and the list
    /// indexers.
    /// </summary>
    internal PrefsInt selectedDifficulty;
    internal PrefsInt selectedComputerRace;
    /// <summary>
    /// Filled by TranslateStrings: for each multiplayer kind, the localized scene names in the same
    /// order as MultiplayerSetup.ScenesSets lists them.
    /// </summary>
    internal Dictionary<MultiplayerKind, string[]> LocalizedScenes;
    private CampaignSelectionScreen campaignSelectionScreen;
    private LanguageSelectorSmall LanguageSelector;
    /// <summary>
    /// Written only by SetState. OnGuiMenu reads it every frame to pick what to draw, and Update
    /// reads it to decide where the back button leads.
    /// </summary>
    private MainMenuState state;
    /// <summary>
    /// Latched in Update when the back button is pressed, and cleared both by Update's own handling
    /// and by Escape, which reads and resets it.
    /// </summary>
    private bool escape;
    private bool autodetectQuality;
    /// <summary>
    /// An index into qualityLevels and LocalizedQualityNames, not a Quality value.
    /// </summary>
    private int selectedQualityButton;
    private static MainMenu instance;

    Race computerRace;
    /// <summary>
    /// Shared by the login and register flows. They are reset before each request, set by the
    /// request's delegates or by RegisterError, and polled by Process.
    /// </summary>
    bool registrationFailed;
    bool registrationSucceeded;
    string registrationError;
    /// <summary>
    /// Kept as fields because immediate-mode GUI redraws the fields every frame. The login and
    /// register menus share them, so text typed in one still shows in the other.
    /// </summary>
    string password = string.Empty;
    string repeatPassword = string.Empty;
    string playerName = string.Empty;

    /// <summary>
    /// Index 0 is always Race.None, which StartSkirmish turns into a random race. The allowed races
    /// follow it, and AllowedRacesString holds their display names at the same indices.
    /// </summary>
    public List<Race> AllowedRaces;
    public string[] AllowedRacesString;
    /// <summary>
    /// Parallel to difficultyLevels: entry i is the localized name of difficultyLevels[i], with
    /// DifficultyLevel.None left out.
    /// </summary>
    string[] DifficultyStrings;

    List<DifficultyLevel> difficultyLevels;
    List<Transform> buttons = new List<Transform>();
    /// <summary>
    /// Shown at the top of the login menu. OnLoginFailed sets it, and it is cleared whenever
    /// Profile opens the login menu.
    /// </summary>
    string loginMessage;
    string[] LocalizedQualityNames;
    /// <summary>
    /// Set the first time the Main state is built. The integration callbacks check it so that
    /// first-time setup (prefs, friends, gifts, save load) runs only once.
    /// </summary>
    bool mainMenuShowed;




    #endregion

    #region Main
    /// <summary>
    /// qualityLevels maps a button index to its Quality, and qualityLevelsInversed maps
    /// (int)Quality back to the button index. For example, if the allowed levels cast to 2 and 5,
    /// button 0 is level 2 and button 1 is level 5, and the inverse holds 2→0 and 5→1.
    /// </summary>
    List<Quality> qualityLevels;
    Dictionary<int, int> qualityLevelsInversed;

    /// <summary>
    /// Calling it with the current state rebuilds that state's buttons; Logout, the F2 handler and
    /// OnAuthorizationSuccessSaveReady rely on this.
    /// </summary>
    public void SetState(MainMenuState newState)
    {
        Debug.LogError("New State:" + newState + " old state:" + state);
        StatisticCollector.GenericEvent("main_menu_" + newState);
        state = newState;
        // Old buttons must be cleared first, because AddButton lays out every button by
        // buttons.Count; without the clear, new buttons would stack above the fading ones.
        DeleteButtons();
        if (buttonPanel != null)
        {
            buttonPanel.SyncLoginButtons();
        }

        switch (newState)
        {
            case MainMenuState.Main:
                ShowFriendsPanel();
                if (Session.IntegrationServiceExists())
                {
                    Session.IntegrationService.paymentService.OnEnteredMenu();
                }

                // Drops the cached player so that Singleplayer loads it again from the save.
                Session.sessionPlayer = null;
                mainMenuShowed = true;


                // Singleplayer is the only button added with the bigButton argument set to true.
                AddButton("Singleplayer", Singleplayer, 1, true);
                if (PartnerSetup.CurrentPartnerConfig.ProfilesEnabled)
                {
                    AddButton("Profile", () => { SetState(MainMenuState.Profile); });
                }
                AddButton("Quit", Quit);
                break;
            case MainMenuState.Skirmish:
                // Adds no buttons; it only starts a fresh level config and gives the network asset
                // pack load priority.
                Session.CurrentLevel = new LevelConfig();
                AssetBundleLoader.SetHighPriority(Pack.Network);
                break;
            case MainMenuState.Tests:
                AssetBundleLoader.SetHighPriority(Pack.Network);
                AddButton("Benchmark", () => LoadScene("Benchmark2"));
                AddButton("AllUnits", () => LoadScene("AllUnits"));
                AddButton("BotWars", () => LoadScene("BotWars2"));
                AddButton("Stability", () => LoadScene("StabilityTest"));
                AddButton("RAM", () => LoadScene("RamTest"));
                // Loads the save and performs ten change-and-save rounds, incrementing one value
                // before each SaveToServer call so that every save carries different data.
                AddButton("Saves", () => {
                    var session = Session.LoadSave(false);
                    for(int i=0; i<10; i++)
                    {
                        Debug.Log("Save " + i);
                        if (GlobalSetup.Cheats)
                        {
                            // With cheats on, this increments the gold of the current campaign;
                            // otherwise it increments the artifact serial generator.
                            ++session.Gold[session.CurrentCampaign];
                        }
                        else
                        {
                            ++session.ArtifactSerialGenerator;
                        }
                        Session.SaveToServer(false, true);
                    }
                });
                AddButton("Logs", delegate {
                     
                    Debug.Log("GlobalSetup.DeviceID: " + GlobalSetup.DeviceID);
                    Session.IntegrationService.saveTransactions.LogTransactions();
                });
                // Tests is reachable only from Options (and only for developers), so Back returns
                // there.
                AddButton("Back", () => SetState(MainMenuState.Options));
                break;
            case MainMenuState.Options:
                AddButton("Quality", () => SetState(MainMenuState.Quality));
                if (PartnerSetup.CurrentPartnerConfig.KeyOptionsEnabled)
                {
                    AddButton("Key bindings", GuiBase.ShowKeyboardSettingsPopup);
                }
                if (GlobalSetup.Developer) AddButton("Tests", () => SetState(MainMenuState.Tests));
                if (GlobalSetup.Cheats) AddButton("Get Rubies", CheatsRubies);
                AddButton("Reset profile", ResetProfile);
                AddButton("Back", () => SetState(MainMenuState.Main));

                break;
            case MainMenuState.Quality:
                LoadQuality();
                break;
            case MainMenuState.Singleplayer:
                CampaignSelectionScreen.StartSingleplayer();
                break;
            case MainMenuState.CreateProfileAndSelectCampaign:
                CampaignSelectionScreen.CreateProfileAndSelectCampaign();
                break;
            case MainMenuState.ResetCampaign:
                CampaignSelectionScreen.ResetCampaign();
                break;
            case MainMenuState.Profile:
                // Register and Login appear only when the player is authorized but not logged in;
                // otherwise a single SwitchAccount entry opens the same login menu. Both paths
                // clear loginMessage before switching.
                if (!Session.IntegrationService.IsLoggedIn() && Session.IntegrationService.IsAuthorized())
                {
                    AddButton("Register", () => SetState(MainMenuState.Register));
                    AddButton("Login", () => { loginMessage = string.Empty; SetState(MainMenuState.Login); });
                }
                else
                {
                    AddButton("SwitchAccount", () => { loginMessage = string.Empty; SetState(MainMenuState.Login); });
                }
                if (GlobalSetup.Developer)
                {
                    AddButton("Reset profile", ResetProfile);
                    AddButton("Restore old save", () => SetState(MainMenuState.SaveBackupList));
                }
                if (Session.IntegrationService.HasCredintials())
                {
                    AddButton("Logout", Logout);
                }
                AddButton("Back", () => SetState(MainMenuState.Main));
                break;
            case MainMenuState.LeaveFeedback:
                break;
            case MainMenuState.SaveBackupList:
                // Adds one button per backup suffix, labeled with the PlayerPrefs string stored
                // under that suffix's read file name. Unity returns an empty string when the key
                // is missing, so such a button has an empty label. Clicking a button restores that
                // backup and returns to Main.
                List<string> suffices = SessionPlayer.GetSaveBackups();
                foreach(string suffix in suffices)
                {
                    string key = SessionPlayer.SaveFileName(suffix, SessionPlayer.RWMode.Read);
                    string buttonName = UnityEngine.PlayerPrefs.GetString(key);
                    AddButton(buttonName, () => { SessionPlayer.RestoreBackup(suffix); SetState(MainMenuState.Main); }, 2);
                }
                AddButton("Back", () => SetState(MainMenuState.Main));
                break;
        }

        // Runs after the switch so that every button added for the new state gets the staggered
        // entry animation.
        ShowButtons();
    }

    /// <summary>
    /// Does nothing while an in-game popup is open. Otherwise it asks for confirmation, and when an
    /// integration service exists the app quits only if OnAppQuit returns true.
    /// </summary>
    private void Quit()
    {
        if (IngamePopup.PopupsShown())
        {
            return;
        }
        GuiBase.ConfirmPopup(Localization.Get("AreYouSureExitMainMenuDescr"), Localization.Get("AreYouSureExitButton"), new System.Action(() =>
        {
            {

                if (Session.IntegrationServiceExists())
                {
                    Session.IntegrationService.NotifyWhenLivesFull(false);
                    if (Session.IntegrationService.OnAppQuit())
                    {
                        Application.Quit();
                    }
                }
                else
                {
                    Application.Quit();
                }
            }
        }));
    }

    private void CheatsRubies()
    {
    }

    /// <summary>
    /// Draws a localized immediate-mode button and plays the click sound. It returns true only on
    /// the frame the button is clicked.
    /// </summary>
    private bool Button(string text)
    {
        if (GUILayout.Button(Localization.Get(text)))
        {
            audio.PlayOneShot(clickSound);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Flushes collected statistics whenever the menu component is disabled, which Unity also does
    /// before it is destroyed.
    /// </summary>
    private void OnDisable()
    {
        StatisticCollector.Flush();
    }

    /// <summary>
    /// Registered in Start as the ScreenManager's size-change callback. It recomputes the GUI scale
    /// and then resyncs the language selector.
    /// </summary>
    public void ResizeScreen()
    {
        GuiBase.UpdateResizeKoef(false);
        SyncFullScreen();
    }

    public static void SetInstance(MainMenu newInstance)
    {
        instance = newInstance;
    }

    public static MainMenu GetInstance()
    {
        return instance;
    }

    /// <summary>
    /// Registers the instance in Awake, so GetInstance and GetButtonPanel can find the menu before
    /// its Start runs.
    /// </summary>
    private void Awake()
    {
        SetInstance(this);

    }

    /// <summary>
    /// Clears the static only if it still points here, so that a newer menu registered in the
    /// meantime is not dropped.
    /// </summary>
    private void OnDestroy()
    {
        if (GetInstance() == this)
        {
            SetInstance(null);
        }
    }

    /// <summary>
    /// The order matters here. The project config is set before anything reads
    /// GlobalSetup.ProjectConfig, the button panel is created before the first SetState adds
    /// buttons, StartSystem runs before Ready is read, and TranslateStrings runs last to build the
    /// lists that the difficulty, race and quality menus index into.
    /// </summary>
    private void Start()
    {
        Debug.Log("Main menu start");
        QualityDetection.AutoChooseQualityLevel();
        GlobalSetup.SetProjectConfig(this.ProjectConfig);
        PrefabLibrary.Add(prefabConfig);
        Music.Play(MusicTrackKind.Human, playDefeat: false);

        // The flag is static, so the input bindings are set once per run even when the menu object
        // is created again.
        if (!keysInitialized)
        {
            InitKeys();
            keysInitialized = true;
        }

        StatisticCollector.Init();
        StatisticCollector.GenericEvent("main_menu_start");

        QualitySettings.antiAliasing = 4;

        SdUtils.ResetTimeScale();
        // Stops the screen from dimming or sleeping while the menu is open.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Session.GameType = GameType.None;
        Session.CurrentLevel = null;

        Session.sessionPlayer = null;

        ScreenManager screenManager = GetComponent<ScreenManager>();
        // Installs the callback first and then forces one resize, so the initial layout uses the
        // current screen size.
        screenManager.onScreenSizeChanged = ResizeScreen;

        GuiBase.CheckOrAddUIRoot();
        screenManager.ResizeScreen();

        buttonPanel = NGUITools.AddChild(GuiBase.PanelCenter, ButtonPanelPrefab.gameObject).GetComponent<MainMenuButtonPanel>();
        buttonPanel.mainMenu = this;
        Session.IntegrationService.StartSystem(this);
        // When the service is not ready yet, the menu waits in Initialization, which has no
        // buttons. OnConnectionFailed or OnAuthorizationSuccessSaveReady later moves it to Main.
        SetState(Session.IntegrationService.Ready ? MainMenuState.Main : MainMenuState.Initialization);
        // Otherwise the prefs are loaded by whichever integration callback first shows the main
        // menu.
        if (Session.IntegrationService.Ready || !string.IsNullOrEmpty(Session.IntegrationService.GetClientUid()))
        {
            LoadPrefs();
        }

        Session.lastPlayedCampaign = Campaign.None;

        LanguageSelector = NGUITools.AddChild(GuiBase.PanelCenter, LanguageSelectorPrefab.gameObject).GetComponent<LanguageSelectorSmall>();
        // A language change reruns TranslateStrings, so all localized arrays are rebuilt with
        // their value lists.
        LanguageSelector.SetLanguageAction(TranslateStrings);
        LanguageSelector.SetMainMenu();

        startLogoObject = NGUITools.AddChild(GuiBase.PanelCenter, StartLogo);
        this.TranslateStrings();
    }

    private void SyncFullScreen()
    {
        if (LanguageSelector != null)
        {
            LanguageSelector.SyncFullScreen();
        }
    }

    static bool keysInitialized;
    /// <summary>
    /// Binds each named action to a primary key and a secondary input; some actions also get extra
    /// entries. Several spell and unit actions share the same secondary joystick button and differ
    /// only in a trailing Joystick1Button5, 6 or 7 entry, and these three buttons are the ones
    /// registered with AddModifier at the end.
    /// </summary>
    private void InitKeys()
    {
        cGUI.cSkin = DefaultSkin;
        cInput.Init();
        cInput.SetKey("Spell1", "Alpha1", "Space");
        cInput.SetKey("Spell2", "Alpha2", "Joystick1Button1");
        cInput.SetKey("Spell3", "Alpha3", "Joystick1Button2");
        cInput.SetKey("Spell4", "Alpha4", "Joystick1Button3");
        cInput.SetKey("Spell5", "Alpha5", "Joystick1Button0", "None", "Joystick1Button6");
        cInput.SetKey("Spell6", "Alpha6", "Joystick1Button1", "None", "Joystick1Button6");
        cInput.SetKey("Spell7", "Alpha7", "Joystick1Button2", "None", "Joystick1Button6");
        cInput.SetKey("Special1", "Alpha8", "R", "None", "None");
        cInput.SetKey("Special2", "F8", "Joystick1Button3", "None", "Joystick1Button5");
        cInput.SetKey("Special3", "Alpha9");
        cInput.SetKey("Special4", "Alpha0");
        cInput.SetKey("Special5", "O");
        cInput.SetKey("Unit1", "F1", "Joystick1Button0", "None", "Joystick1Button7");
        cInput.SetKey("Unit2", "F2", "Joystick1Button1", "None", "Joystick1Button7");
        cInput.SetKey("Unit3", "F3", "Joystick1Button2", "None", "Joystick1Button7");
        cInput.SetKey("Unit4", "F4", "Joystick1Button3", "None", "Joystick1Button7");
        cInput.SetKey("Unit5", "F5", "Joystick1Button0", "None", "Joystick1Button5");
        cInput.SetKey("Unit6", "F6", "Joystick1Button1", "None", "Joystick1Button5");
        cInput.SetKey("Unit7", "F7", "Joystick1Button2", "None", "Joystick1Button5");
        cInput.SetKey("Pause", "P", "Pause", "None", "None");
        cInput.SetKey("BuildingMode", "B", "None", "None", "None");
        cInput.SetKey("EquipmentScreenMode", "E", "None", "None", "None");
        cInput.AddModifier(KeyCode.Joystick1Button6);
        cInput.AddModifier(KeyCode.Joystick1Button7);
        cInput.AddModifier(KeyCode.Joystick1Button5);
        cInput.SetKey("ResearchTier", "PageUp");
    }

    /// <summary>
    /// Draws the per-frame immediate-mode GUI for the states that need it; other states draw
    /// nothing here.
    /// </summary>
    private void OnGuiMenu()
    {
        switch (state)
        {
            case MainMenuState.Quality:
                QualityMenu();
                break;
            case MainMenuState.Register:
                RegisterMenu();
                break;
            case MainMenuState.Login:
            case MainMenuState.LoginIncorrect:
                LoginMenu();
                break;
            case MainMenuState.Options:
                if (GlobalSetup.Developer)
                {
                    var text = string.Format(
                        Localization.Get("GameVersion"),
                        GlobalSetup.GameVersion,
                        2,
                        GlobalSetup.NetworkProtocolVersion,
                        PartnerSetup.Partner,
                        GlobalSetup.Cheats ? Localization.Get("CheatsOn") : string.Empty,
                        GlobalSetup.ProjectConfig.BuildDate,
                        GlobalSetup.ProjectConfig.LastBuildMachine,
                        GlobalSetup.ProjectConfig.LastBuildUser,
                        GlobalSetup.ProjectConfig.BuildConfig);
                    GUILayout.Label(text);
                    GUILayout.Label(GlobalSetup.LobbyServerAddress);
                }
                else
                {
                    var text = string.Format(
                        Localization.Get("GameVersionShort"),
                        GlobalSetup.GameVersion,
                        GlobalSetup.ProjectConfig.BuildDate);

                    GUILayout.Label(text, GlobalSetup.ProjectConfig.BuildConfig);
                }
                break;
            case MainMenuState.Profile:
                // Shows the premium label only when the stored pref for premium_account is
                // nonzero; it defaults to 0 when the key is missing.
                if (PlayerPrefs.GetInt(ItemType.premium_account.ToString(), 0) != 0)
                    GUILayout.Label("Premium Account");
                break;
            case MainMenuState.RegisterProcess:
                // A finished registration goes to Profile and a failed one back to Register. A
                // login goes to Profile on success and to Main on failure.
                Process("registering", MainMenuState.Profile, MainMenuState.Register);
                break;
            case MainMenuState.LoginProcess:
                Process("LoggingIn", MainMenuState.Profile, MainMenuState.Main);
                break;
            case MainMenuState.Admin:
                AdminMenu();
                break;
        }
    }

    /// <summary>
    /// Both closing the menu and pressing Cancel return to Profile.
    /// </summary>
    private void AdminMenu()
    {
        Menu.Begin("AdminPage", 5, 400, 0, () => SetState(MainMenuState.Profile));
        GUILayout.BeginHorizontal();
        GUILayout.Label(Localization.Get("VKUser"));
        GUILayout.EndHorizontal();
        GUILayout.Space(30);
        GUILayout.BeginHorizontal();
        if (Button("Cancel"))
        {
            SetState(MainMenuState.Profile);
        }
        GUILayout.EndHorizontal();
        Menu.End();
    }

    /// <summary>
    /// Re-entering the current state rebuilds its buttons, so Profile stops offering Logout once
    /// the credentials are gone.
    /// </summary>
    internal void Logout()
    {
        JsonHelper.ClearHacking();
        Session.IntegrationService.Logout();
        SetState(state);
    }

    /// <summary>
    /// After confirmation, this takes the first campaign unlocked by default, creates and saves a
    /// default save for it, and drops the cached player and save. It then sends the player to
    /// profile creation and campaign selection.
    /// </summary>
    private void ResetProfile()
    {
        GuiBase.ConfirmPopup(Localization.Get("AreYouSureToResetProfile"), Localization.Get("SureToResetProfile"), new System.Action(() =>
        {
            JsonHelper.ClearHacking();
            CampaignConfig campaign = null;
            foreach(var unlockedCampaign in CampaignSetup.GetUnlockedByDefaultCampaigns())
            {
                campaign = unlockedCampaign;
                break;
            }
            var session = SessionPlayer.CreateDefaultSave(campaign.Campaign);
            session.SaveProgress(true, true, true, false, true);
            Session.sessionPlayer = null;
            Session.Save = null;
            CreateProfile();
        }));
    }

    internal void MultiplayerMenu()
    {
        ShowFriendsPanel();
    }

    private void CreateProfile()
    {
        SetState(MainMenuState.CreateProfileAndSelectCampaign);
    }

    /// <summary>
    /// Shows a two-column race grid, clamps the choice to AllowedRaces, and stores it. For example,
    /// with two allowed races the list has three entries, so the choice is clamped to 0..2, and 0
    /// means a random race.
    /// </summary>
    public Race ComputerMenu()
    {
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.Label(Localization.Get("ComputerRace"));
        selectedComputerRace.SetValue(Mathf.Clamp(GUILayout.SelectionGrid(selectedComputerRace, AllowedRacesString, 2), 0, AllowedRaces.Count - 1));
        computerRace = AllowedRaces[selectedComputerRace];
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        return computerRace;
    }

    /// <summary>
    /// Each button slides from y = 0 to its laid-out position and fades in from alpha 0 over 0.2 s.
    /// Each start is delayed 0.08 s per index, so the third button (index 2) starts after 0.16 s.
    /// </summary>
    private void ShowButtons()
    {
        UnityEngine.Debug.Log("Showing main menu buttons:" + buttons.Count);

        int index = 0;
        foreach (Transform button in buttons)
        {
            Debug.Log("found button to display " + button.name);

            TweenPosition tweenPosition = TweenPosition.Begin(button.gameObject, 0.2F, button.localPosition);
            tweenPosition.delay = 0.08f * index;
            tweenPosition.method = UITweener.Method.EaseOut;
            tweenPosition.from = new Vector3(button.localPosition.x, 0, button.localPosition.z);

            UISprite buttonSprite = button.GetComponent<UISprite>();
            // Any alpha left at 0 by a deleted button's fade is reset to 1 before the fade-in
            // tween begins.
            if (buttonSprite != null)
            {
                buttonSprite.alpha = 1;
            }

            UIPanel buttonPanel = button.GetComponent<UIPanel>();
            if (buttonPanel != null)
            {
                buttonPanel.alpha = 1;
            }

            UIPanel panel = button.gameObject.GetComponent<UIPanel>();
            if (panel != null)
            {
                panel.alpha = 1;
            }

            TweenAlpha tweenAlpha = TweenAlpha.Begin(button.gameObject, 0.2F, 1f);
            tweenAlpha.delay = 0.08f * index;
            tweenAlpha.from = 0;

            index++;
        }
    }

    /// <summary>
    /// Hides the loading indicator, creates the button, wires its click to the callback and
    /// localizes its label. It then lays out all buttons again.
    /// </summary>
    private void AddButton(string name, System.Action callback, float scale = 1, bool bigButton = false)
    {
        buttonPanel.HideLoading();
        Transform button = null;
        if (bigButton)
        {
            button = buttonPanel.AddButton();
        }
        else
        {
            button = buttonPanel.AddBigButton();
        }
        Debug.Log("Adding new button on screen:" + name);
        buttons.Add(button);
        // Assigning onClick replaces any earlier listener instead of adding another.
        UIEventListener.Get(button.gameObject).onClick = (go) => callback();
        UIUtils.Localize(button, name);
        {
            for (int i = 0; i < buttons.Count; ++i)
            {
                // y = (collider height + 4) × (Count − i) + 20, using the newest button's collider
                // height, so the newest button sits lowest. For example, with a 40-unit collider
                // and three buttons, the buttons sit at y = 152, 108 and 64.
                buttons[i].localPosition = new Vector3(0, (button.GetComponent<BoxCollider>().size.y + 4) * (buttons.Count - i) + 20f, -2);
            }
        }
    }

    /// <summary>
    /// Each button moves 100 units back in z and fades out over 0.1 s; the fade's finish callback
    /// destroys its object. The list is cleared at once, so buttons added next are laid out without
    /// the fading ones.
    /// </summary>
    private void DeleteButtons()
    {
        Debug.Log("Deleting buttons on main menu");
        foreach (Transform button in buttons)
        {
            TweenPosition tweenPosition = TweenPosition.Begin(button.gameObject, 0.1F, button.localPosition + new Vector3(0, 0, 100));

            tweenPosition.delay = 0f;

            TweenAlpha tweenAlpha = TweenAlpha.Begin(button.gameObject, 0.1f, 0f);
            tweenAlpha.delay = 0;
            EventDelegate.Set(tweenAlpha.onFinished, new EventDelegate.Callback(() => 
            {
                Destroy(tweenAlpha.gameObject);
            }), true);
        }
        buttons.Clear();
    }

    private void LoadScene(string scene)
    {
        // Switching to Loading clears the buttons and adds none, so nothing stays clickable while
        // the scene loads.
        SetState(MainMenuState.Loading);
        Session.LoadScene(scene);
    }

    /// <summary>
    /// When no save exists, the player is sent to profile creation instead of campaign selection.
    /// </summary>
    public void Singleplayer()
    {
        var session = Session.LoadSave(false);
        Session.sessionPlayer = session;
        if (session == null)
        {
            CreateProfile();
        }
        else
        {
            SetState(MainMenuState.Singleplayer);
        }
    }

    /// <summary>
    /// All of OnGUI is skipped while an in-game popup is open. Otherwise it draws, inside one
    /// vertical group, the cheats button, the payment account email, session errors, the first
    /// waiting message, and then the current state's menu.
    /// </summary>
    private void OnGUI()
    {
        if (IngamePopup.PopupsShown())
        {
            return;
        }
        GUI.skin = DefaultSkin;
        GuiBase.SetGuiMatrix();
        GUILayout.BeginVertical();
        if (GlobalSetup.Cheats && GUILayout.Button("CHEATS"))
        {
            // The cheats button generates all artifacts, adds gold, sets Insane difficulty,
            // completes every level of the current campaign, and then saves and shows the final
            // comic.
            var session = Session.LoadSave(false);
            Session.sessionPlayer = session;
            EquipRandomItem.GenerateAllArtifacts();
            session.AddGold(10000000);
            session.NotifyGoldAndRubies();
            session.DifficultyLevel = DifficultyLevel.Insane;
            foreach (LevelConfig level in Session.CurrentCampaignConfig.Levels)
            {
                session.CompleteLevel(level);
            }
            Session.SaveToServer(false, true);
            Session.ShowFinalComix();
            Session.SoftSave();
        }
        if(Session.IntegrationServiceExists() && Session.PaymentServiceExists())
        {
            AuthRequest auth = Session.IntegrationService.PaymentService.GetAuthRequest();
            if(auth != null)
            {
                GUILayout.Label(auth.email);
            }
        }
        Session.PrintErrors();
        // The waiting messages (a duel denied or failed, a failed login) show one at a time.
        if (Session.MessageBoxes.Count > 0)
        {
            Menu.Begin(Session.MessageBoxes[0], 2, 400, 0, () => Session.MessageBoxes.RemoveAt(0));
            if (Button("OK"))
            {
                Session.MessageBoxes.RemoveAt(0);
            }
            Menu.End();
        }
        OnGuiMenu();
        GUILayout.EndVertical();
    }

    /// <summary>
    /// A failed check goes through RegisterError to LoginProcess. Process then shows the error, and
    /// its Back button leads to Main.
    /// </summary>
    private void LoginMenu()
    {
        Menu.Begin("LoginMenu", 5, 400, 0, CancelLoginMenu);
        GUILayout.BeginHorizontal();
        GUILayout.Label(loginMessage);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label(Localization.Get("EnterEmail"));
        playerName = GUILayout.TextField(playerName);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label(Localization.Get("Password"));
        password = GUILayout.PasswordField(password, '*');
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();

        if (Button("Login"))
        {
            // Passes only when the name has at least 3 characters and contains an '@'. For
            // example, "a@b" passes, while "ab" and "abc" fail.
            if (!IsValidLogin(playerName))
            {
                RegisterError("Login is empty", MainMenuState.LoginProcess);
            }
            else if (password.Length < 1)
            {
                RegisterError("Password is empty", MainMenuState.LoginProcess);
            }
            else
            {
                SetState(MainMenuState.LoginProcess);
                // The flags are reset before Login is called, so a callback that fires during the
                // call is not overwritten.
                registrationFailed = false;
                registrationSucceeded = false;
                
                Session.IntegrationService.Login(playerName, password, delegate{registrationSucceeded = true;}, delegate(string s)
                {
                    registrationFailed = true;
                    registrationError = s;
                });
            }
        }

        if (Button("Cancel"))
        {
            
            // From LoginIncorrect, Cancel sends a login with empty credentials and returns to
            // Initialization; otherwise it acts like closing the menu.
            if (state == MainMenuState.LoginIncorrect)
            {
                Session.IntegrationService.Login(string.Empty, string.Empty, delegate { registrationSucceeded = true; }, delegate (string s)
                {
                    registrationFailed = true;
                    registrationError = s;
                });
                SetState(MainMenuState.Initialization);
            }
            else
            {
                CancelLoginMenu();
            }
        }
        GUILayout.EndHorizontal();

        GUILayout.Space(30);
        GUILayout.BeginHorizontal();
        GUILayout.Label(Localization.Get("RegisterIfHasNoLogin"));
        if (GUILayout.Button(Localization.Get("Register")))
        {
            SetState(MainMenuState.Register);
        }
        GUILayout.EndHorizontal();
        Menu.End();
    }

    /// <summary>
    /// Without a current auth there is no profile to return to, so this logs out and goes back to
    /// Initialization.
    /// </summary>
    private void CancelLoginMenu()
    {
        if(Session.IntegrationService.CurrentAuth == null)
        {
            Session.IntegrationService.Logout();
            SetState(MainMenuState.Initialization);
        }
        else
        {
            SetState(MainMenuState.Profile);
        }
    }

    /// <summary>
    /// Called every frame while a Process state is shown. Success is checked first, so it wins if
    /// both flags are set. Cancel and close only change state; a late callback can still set the
    /// flags, which are reset before the next request.
    /// </summary>
    private void Process(string caption, MainMenuState success, MainMenuState fail)
    {
        Menu.Begin(caption, 6, 400, 0, () => SetState(fail));
        if (registrationSucceeded)
        {
            SetState(success);
        }
        else if (registrationFailed)
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label(registrationError);
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            if (Button("Back"))
            {
                SetState(fail);
            }
            GUILayout.EndHorizontal();
        }
        else
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label(Localization.Get("WaitForRegister"));
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            if (Button("Cancel"))
            {
                SetState(fail);
            }
            GUILayout.EndHorizontal();
        }
        Menu.End();
    }

    /// <summary>
    /// The checks run in order: passwords match, password not empty, then a valid email. The first
    /// failure goes through RegisterError to RegisterProcess.
    /// </summary>
    private void RegisterMenu()
    {
        Menu.Begin("RegisterMenu", 5, 400, 0, () => SetState(MainMenuState.Profile));
        GUILayout.BeginHorizontal();
        GUILayout.Label(Localization.Get("EnterEmail"));
        playerName = GUILayout.TextArea(playerName);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label(Localization.Get("Password"));
        password = GUILayout.PasswordField(password, '*');
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label(Localization.Get("RetypePassword"));
        repeatPassword = GUILayout.PasswordField(repeatPassword, '*');
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();

        if (Button("Register"))
        {
            if (password != repeatPassword)
            {
                RegisterError("Password do not match", MainMenuState.RegisterProcess);
            }
            else if (password.Length < 1)
            {
                RegisterError("Password is too small (min 1)", MainMenuState.RegisterProcess);
            }
            else if (!IsValidLogin(playerName))
            {
                RegisterError("Illegal email", MainMenuState.RegisterProcess);
            }
            else
            {
                SetState(MainMenuState.RegisterProcess);
                registrationFailed = false;
                registrationSucceeded = false;
                Session.IntegrationService.Register(playerName, password, delegate { registrationSucceeded = true; }, delegate(string s)
                {
                    registrationFailed = true;
                    registrationError = s;
                });
            }
        }

        if (Button("Cancel"))
        {
            SetState(MainMenuState.Profile);
        }
        GUILayout.EndHorizontal();

        GUILayout.Space(30);
        GUILayout.BeginHorizontal();
        GUILayout.Label(Localization.Get("LoginIfHasLogin"));
        if (GUILayout.Button(Localization.Get("Login")))
        {
            SetState(MainMenuState.Login);
        }
        GUILayout.EndHorizontal();
        Menu.End();
    }

    private bool IsValidLogin(string playerName)
    {
        return playerName.Length >= 3 && playerName.Contains("@");
    }

    /// <summary>
    /// Marks the attempt failed and switches to the given process state, so Process shows the
    /// message together with its Back button.
    /// </summary>
    private void RegisterError(string s, MainMenuState newState)
    {
        registrationFailed = true;
        registrationError = s;
        Session.LogWarning(s);
        SetState(newState);
    }


    /// <summary>
    /// Shows a four-column grid and clamps the choice to difficultyLevels, then writes it to
    /// Session. For example, the LoadPrefs default of 1 selects the second level that is not None.
    /// </summary>
    private DifficultyLevel DifficultyMenu()
    {
        GUILayout.BeginHorizontal();
        GUILayout.Label(Localization.Get("Difficulty"));
        selectedDifficulty.SetValue(Mathf.Clamp(GUILayout.SelectionGrid(selectedDifficulty, DifficultyStrings, 4), 0, difficultyLevels.Count - 1));
        Session.SelectedDifficultyLevel = difficultyLevels[selectedDifficulty];
        GUILayout.EndHorizontal();

        return Session.SelectedDifficultyLevel;
    }

    /// <summary>
    /// Replaces Race.None with a random race for either side. It then sets the game type, creates
    /// the players, and loads a level built only from the scene name.
    /// </summary>
    internal static void StartSkirmish(Race playerRace, Race computerRace, DifficultyLevel difficultyLevel, string scene, string localName)
    {
        if (playerRace == Race.None)
        {
            playerRace = MultiplayerSetup.GetRandomRace();
        }
        if (computerRace == Race.None)
        {
            computerRace = MultiplayerSetup.GetRandomRace();
        }
        Session.GameType = GameType.Skirmish;
        The.CreateCustomPlayers();
        The.Players.CreateSkirmishPlayers(playerRace, computerRace, localName, difficultyLevel);
        Session.CurrentLevel = new LevelConfig
        {
            Scene = scene,
        };
        Session.LoadScene(Session.CurrentLevel.Scene);
    }

    /// <summary>
    /// Closing the menu or pressing Cancel returns to Options without saving; AcceptQuality saves
    /// the selection first.
    /// </summary>
    private void QualityMenu()
    {
        Menu.Begin("Quality", 10, 300, 0, () => SetState(MainMenuState.Options));
        autodetectQuality = GUILayout.Toggle(autodetectQuality, Localization.Get("AutodetectQuality"));
        selectedQualityButton = GUILayout.SelectionGrid(selectedQualityButton, LocalizedQualityNames, 1);
        GUILayout.Label(string.Empty);
        if (Button("AcceptQuality"))
        {
            SaveQuality();
            SetState(MainMenuState.Options);
        }

        if (Button("Cancel") || Escape())
        {
            SetState(MainMenuState.Options);
        }
        Menu.End();
    }

    /// <summary>
    /// Converts the selected button index back to its Quality through qualityLevels before applying
    /// it.
    /// </summary>
    private void SaveQuality()
    {
        QualityDetection.SetAutotuneQuality(autodetectQuality);
        QualityDetection.SetQuality((int)qualityLevels[selectedQualityButton], false, true);
    }

    /// <summary>
    /// Maps the stored level to its button index. When that level is not in the allowed list, the
    /// int value of the detected quality is used as the selection.
    /// </summary>
    private void LoadQuality()
    {
        autodetectQuality = QualityDetection.IsAutotuneQuality();
        int qualityLevelIndex = QualityDetection.LoadQualityLevel();
        int qualityLevelButtonIndex;
        if (qualityLevelsInversed.TryGetValue(qualityLevelIndex, out qualityLevelButtonIndex))
        {
            selectedQualityButton = qualityLevelButtonIndex;
        }
        else
        {
            selectedQualityButton = (int)QualityDetection.DetectQuality();
        }
    }

    /// <summary>
    /// A read-and-clear, so a single press is reported at most once.
    /// </summary>
    private bool Escape()
    {
        bool returnValue = escape;
        escape = false;

        return returnValue;
    }

    /// <summary>
    /// F2 (with the extra arguments to GetKeyDown set) turns on developer mode and rebuilds the
    /// current state, so developer-only buttons appear at once. The back button quits from Main or
    /// Initialization and returns to Main from any other state.
    /// </summary>
    private void Update()
    {
        escape = escape || Utils.BackButtonWasPressed();

        if (Utils.GetKeyDown(KeyCode.F2, true, true, true))
        {
            GlobalSetup.EnableDeveloper();
            SetState(state);
        }

        if (escape)
        {
            escape = false;

            switch (state)
            {
                case MainMenuState.Main:
                case MainMenuState.Initialization:
                    Quit();
                    break;
                default:
                    SetState(MainMenuState.Main);
                    break;
            }
        }

        GuiBase.GuiPrefabs.ManualUpdate();
    }

    /// <summary>
    /// Re-enables the component and rebuilds the Main buttons.
    /// </summary>
    public void Enable()
    {
        Debug.Log("MainMenu.Enable " + this);
        this.enabled = true;
        SetState(MainMenuState.Main);
        Session.CurrentLevel = null;
    }

    /// <summary>
    /// Rebuilds every localized array together with its value list, so index i of each name array
    /// always matches index i of its list.
    /// </summary>
    private void TranslateStrings()
    {
        List<string> difficultyNames = new List<string>();
        difficultyLevels = new List<DifficultyLevel>();

        foreach (DifficultyLevel level in Enum.GetValues(typeof(DifficultyLevel)))
        {
            if (level == DifficultyLevel.None)
            {
                continue;
            }
            difficultyNames.Add(Localization.Get(level.ToString()));
            difficultyLevels.Add(level);
        }
        DifficultyStrings = difficultyNames.ToArray();
        AllowedRaces = new List<Race> { Race.None };
        AllowedRaces.AddRange(GlobalSetup.AllowedRaces);

        List<string> localizedRaces = new List<string>();
        foreach (Race race in AllowedRaces)
        {
            localizedRaces.Add(Types.RaceString(race));
        }
        AllowedRacesString = localizedRaces.ToArray();

        LocalizedScenes = new Dictionary<MultiplayerKind, string[]>();
        foreach (var pair in MultiplayerSetup.ScenesSets)
        {
            var scenes = new List<string>();
            foreach (var scene in pair.Value)
            {
                scenes.Add(Localization.Get(scene));
            }
            var localizedScenesArray = scenes.ToArray();
            LocalizedScenes.Add(pair.Key, localizedScenesArray);
        }

        var qualityNames = new List<string>();
        qualityLevels = new List<Quality>();
        qualityLevelsInversed = new Dictionary<int, int>();
        foreach (Quality qualityLevel in QualityDetection.GetAllowedQualityLevels())
        {
            // The index is recorded before the Add, so it equals the level's position in
            // qualityLevels.
            qualityLevelsInversed[(int)qualityLevel] = qualityLevels.Count;
            qualityLevels.Add(qualityLevel);
            qualityNames.Add(QualityDetection.Localize(qualityLevel));
        }
        LocalizedQualityNames = qualityNames.ToArray();
    }

    #endregion

    #region IntegrationCallback

    /// <summary>
    /// Shows the localized reason both as a message box and inside the reopened login menu.
    /// </summary>
    public void OnLoginFailed(string message)
    {
        Session.ShowMessageBox(Localization.Get(message));
        loginMessage = Localization.Get(message);
        SetState(MainMenuState.Login);
    }

    /// <summary>
    /// Only before the main menu has ever been shown, this loads prefs and opens Main so the menu
    /// is usable without a connection; later failures are only logged.
    /// </summary>
    public void OnConnectionFailed(string errorMesssage)
    {
        Debug.LogWarning(errorMesssage + " mainMenuShowed: " + mainMenuShowed);
        if (!mainMenuShowed)
        {
            LoadPrefs();
            Debug.Log("Showing main menu");
            SetState(MainMenuState.Main);
        }
    }

    public void OnAuthorizationSuccessSaveReady()
    {
        // The first time only, this loads prefs, shows Main and the friends panel, offers gifts
        // and bonuses, and loads the save; in the editor it also syncs a test friend list.
        if (!mainMenuShowed)
        {
            LoadPrefs();
            SetState(MainMenuState.Main);
            ShowFriendsPanel();
            Session.IntegrationService.ShowGiftsAndBonusesPopup(null);
            Session.LoadSave(false);
            if (Application.isEditor)
            {
                Session.IntegrationService.PaymentService.SyncFriends(Localization.Get("TestVKFriends"));
            }
        }
        else if (state == MainMenuState.Profile)
        {
            // A sign-in after Logout changes which account buttons the profile offers.
            SetState(state);
        }
    }

    /// <summary>
    /// Creates the friend list once, only when none exists and a prefab is set, and leaves it
    /// inactive. OnFriendsReceived enables it later.
    /// </summary>
    private void ShowFriendsPanel()
    {
        if(FriendList.GetInstance() == null)
        {
            if(friendListPrefab != null)
            {
                var friendListPanel = NGUITools.AddChild(GuiBase.PanelCenter, friendListPrefab.gameObject).GetComponent<FriendList>();
                friendListPanel.SetPreChat();
                Debug.Log("TEMP:/ Disabling frined list!");
                NGUITools.SetActive(friendListPanel.gameObject, false);
            }
        }
    }

    public void OnRubiesChanged()
    {
        GuiBase.UpdateResourceListeners();
    }

    public void OnLoadFromBackup()
    {
        SetState(MainMenuState.SaveBackupList);
    }

    /// <summary>
    /// Makes sure the panel exists, then enables its friends and maximizes it.
    /// </summary>
    public void OnFriendsReceived()
    {
        ShowFriendsPanel();
        
        if (FriendList.GetInstance() != null)
        {
            FriendList.GetInstance().EnableFriends();
            FriendList.GetInstance().Maximize(true);
        }
    }

    public void OnPaymentSystemInit()
    {
        if (FriendList.GetInstance() != null)
        {
            FriendList.GetInstance().UpdateFriendSupported();
        }
    }

    /// <summary>
    /// Each call creates new wrappers with the defaults 1 for difficulty and 0 (random race) for
    /// the computer race.
    /// </summary>
    private void LoadPrefs()
    {
        selectedDifficulty = new PrefsInt("SelectedDifficulty", 1);
        selectedComputerRace = new PrefsInt("SelectedComputerRace", 0);
    }

    #endregion

    /// <summary>
    /// Returns null when no menu is registered or when Start has not yet created the panel.
    /// </summary>
    public static MainMenuButtonPanel GetButtonPanel()
    {
        MainMenu instance = GetInstance();
        if (instance != null && instance.buttonPanel != null)
        {
            return instance.buttonPanel;
        }
        return null;
    }
}
