/*
 * Holds the game's global session state in static fields: game type, current level and campaign,
 * the loaded save and the active player, language and a short log buffer. Starting a campaign
 * loads the save once into Save, makes it the active sessionPlayer, and from there levels are
 * chosen and started through scene loads. Every scene except "MainMenu" goes through an
 * intermediate loading scene, with the target kept in SceneToLoad. FinishLevel closes a match,
 * records statistics, saves and picks the next screen through callbacks, some of them deferred
 * until after an outro scene. Plain classes for saved progress follow the static class.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// All members are static, so this state lives for the whole process; loading a scene does not
/// reset any field here.
/// </summary>
internal static class Session
{
	/// <summary>
	/// FinishLevel branches on this and LoadScene uses it to pick the loading scene; FinishLevel
	/// throws for any value outside Campaign, Network, AfterNetwork, Dev and Skirmish, None
	/// included.
	/// </summary>
	public static GameType GameType = GameType.None;
    public static MultiplayerKind MultiplayerKind = MultiplayerKind.None;

	public static IntegrationService IntegrationService;

	/// <summary>
	/// Set by LoadScene for every scene except "MainMenu" just before the loading scene is opened.
	/// </summary>
	public static string SceneToLoad;
	public static LevelConfig CurrentLevel;
	/// <summary>
	/// StartSingleplayerWithCampaign assigns Save here, so after it both fields refer to the same
	/// object.
	/// </summary>
	public static SessionPlayer sessionPlayer;
    /// <summary>
    /// Recomputed on each read: null while there is no player, otherwise the
    /// CampaignSetup.Campaigns entry for the player's CurrentCampaign.
    /// </summary>
    public static CampaignConfig CurrentCampaignConfig
    {
        get
        {
            if (sessionPlayer == null) return null;
            return CampaignSetup.Campaigns[sessionPlayer.CurrentCampaign];
        }
    }
    /// <summary>
    /// Filled by LoadSave only while null; SoftSave and SaveToServer do nothing until it is set.
    /// </summary>
    public static SessionPlayer Save;
    /// <summary>
    /// The default Campaign value means nothing was played, which sends LoadStartScene to the main
    /// menu.
    /// </summary>
    internal static Campaign lastPlayedCampaign;

    /// <summary>
    /// Resets the time scale first, then either opens the main menu or restarts singleplayer with
    /// the last campaign; the network and skirmish result popups use it as their continue action.
    /// </summary>
    internal static void LoadStartScene()
    {
        SdUtils.ResetTimeScale();
        if (lastPlayedCampaign == default(Campaign))
        {
            LoadScene("MainMenu");
        }
        else
        {
            Session.StartSingleplayerWithCampaign(lastPlayedCampaign);
        }
    }

    public static bool UseLobby;
    public static DifficultyLevel SelectedDifficultyLevel;
    public static bool ShowHints;
    public static LobbyStatus QuickPlayLobbyStatus;
    /// <summary>
    /// AddError trims this list from the front, so it holds at most eleven entries.
    /// </summary>
    public static List<ErrorWithKind> errors = new List<ErrorWithKind>();
    /// <summary>
    /// ShowMessageBox appends here; nothing in this class removes entries.
    /// </summary>
    public static List<string> MessageBoxes = new List<string>();

    public static Language CurrentLanguage = Language.English;
    public static Language CurrentAudioLanguage = Language.English;
    /// <summary>
    /// A one-shot action that LoadCurrentGameLevel runs in place of loading a level. On a campaign
    /// win with an outro scene, FinishLevel stores the victory flow here so it runs after the outro
    /// rather than before it.
    /// </summary>
    public static Action ScheduledLoadCurrentGameLevelAction;

    /// <summary>
    /// With no IntegrationService, lives count as fine and the level reloads. The running game's
    /// OnQuit is called before the difficulty selector or level is shown, so the old match is
    /// closed first.
    /// </summary>
    public static void CheckLivesAndLoadCurrentGameLevel()
    {
        // Hardcore: if lives are not allowed - just skip! Else - FinishLevel will wipeup GUI and we will get Black & Dark screen
        if (!IntegrationServiceExists() || IntegrationService.IsLivesOk())
        {
            if (The.gameLogic != null)
            {
				The.gameLogic.OnQuit();
			}
            GuiBase.ShowDifficultySelectorOrLoadLevel(CurrentLevel, false);
		}
        else
        {
            GuiBase.ShowLifeAndVipPopup(null);
        }
    }

    /// <summary>
    /// Logs a warning on every call that finds the service missing, so frequent callers will repeat
    /// it.
    /// </summary>
    public static bool IntegrationServiceExists()
    {
        if (IntegrationService != null) return true;
        Debug.LogWarning("IntegrationService = NULL");
        return false;
    }

    public static bool PaymentServiceExists()
    {
        return IntegrationServiceExists() && IntegrationService.paymentService != null;
    }

    /// <summary>
    /// Checks in order: a pending scheduled action, then a missing level, then the level itself.
    /// With no level, the final screen is shown only when all levels are done and it was not shown
    /// yet; otherwise it logs an error and returns to the menu. A present level loads its Scene
    /// with hints and skips any IntroScene.
    /// </summary>
    public static void LoadCurrentGameLevel()
    {			
        if (ScheduledLoadCurrentGameLevelAction != null)
        {
            ScheduledLoadCurrentGameLevelAction();
            // Cleared after the call so the same action never runs twice.
            ScheduledLoadCurrentGameLevelAction = null;
        }
        else if (CurrentLevel == null)
        {
            if(sessionPlayer != null && !sessionPlayer.WasFinalScreenShowed() && sessionPlayer.AllLevelsCompleted())
            {                
                ShowFinalScreen();
            }
            else
            {
                Debug.LogError("Current level = null");
                LoadScene("MainMenu");
			}
        }
        else
        {
            LoadScene(CurrentLevel.Scene, showHints: true);
		}
    }

    /// <summary>
    /// Same null-level handling as LoadCurrentGameLevel, but it ignores
    /// ScheduledLoadCurrentGameLevelAction and plays the level's IntroScene when one is set.
    /// </summary>
    public static void LoadCurrentGameLevelOrComix()
    {
        if (CurrentLevel == null)
        {
            if (sessionPlayer != null && !sessionPlayer.WasFinalScreenShowed() && sessionPlayer.AllLevelsCompleted())
            {                
                ShowFinalScreen();
            }
            else
            {
                Debug.LogError("Current level = null");
                LoadScene("MainMenu");
            }
        }
        else
        {
            if (string.IsNullOrEmpty(CurrentLevel.IntroScene))
            {
                LoadScene(CurrentLevel.Scene, showHints: true);
            }
            else
            {
                LoadScene(CurrentLevel.IntroScene);
            }
        }
    }

    /// <summary>
    /// Sets CurrentLevel before reading it, so a null argument fails on the IntroScene check.
    /// Without an intro it defers to LoadCurrentGameLevel, which runs a pending scheduled action
    /// instead of this level if one exists.
    /// </summary>
    public static void LoadLevel(LevelConfig level)
    {
        CurrentLevel = level;
        if (string.IsNullOrEmpty(CurrentLevel.IntroScene))
        {
            LoadCurrentGameLevel();
        }
        else
        {
            LoadScene(CurrentLevel.IntroScene);
        }
    }

    /// <summary>
    /// Cycles the campaign's endless configs by modulo. Example: three endless configs and next
    /// index 5 give slot (5-1)%3 = 1; with 20 story levels, Index becomes 25. The entry is changed
    /// in place, so indices that map to the same slot share one object, and the last call's values
    /// win.
    /// </summary>
    public static LevelConfig GetNextEndlessLevel()
    {
        var nextEndlessLevel = sessionPlayer.GetNextEndlessLevel();

        if (nextEndlessLevel >= 0 && CurrentCampaignConfig.EndlessLevel != null)
        {
            var levelConfig = CurrentCampaignConfig.EndlessLevel[(nextEndlessLevel-1)%CurrentCampaignConfig.EndlessLevel.Count];
            levelConfig.Campaign = CurrentCampaignConfig.Campaign;
            levelConfig.EndlessIndex = nextEndlessLevel;

            levelConfig.Index = levelConfig.EndlessIndex + CurrentCampaignConfig.Levels.Count;
            // The "000" format pads to at least three digits: 5 becomes "005", while 1234 stays
            // "1234".
            levelConfig.Name = string.Format("{0} Endless {1:000}", CurrentCampaignConfig.Campaign, levelConfig.EndlessIndex);

            return levelConfig;
        }

        Debug.LogWarning("GetNextEndlessLevel - level config not found!");
        return null;
    }

    /// <summary>
    /// CurrentLevel becomes null when no endless config is found.
    /// </summary>
    public static void ChooseEndlessLevel()
    {
        CurrentLevel = GetNextEndlessLevel();
    }    

    /// <summary>
    /// Returns without any effect when hacking was flagged or the game has already ended, so a
    /// second call does nothing. Otherwise it ends the game, records statistics and pauses, then
    /// handles the result by GameType. Statistics are flushed at the end; the default branch throws
    /// before the flush.
    /// </summary>
    public static void FinishLevel(FinishState finishState, bool quit = false, Action onQuit = null)
    {
        Debug.Log("FinishLevel");
        if (GameLogic.WasHacked)
        {
            Debug.LogError("Cannot finish level when hacking detected");
            return;
        }
        if (The.gameLogic.GameEnded)
        {
            Debug.LogError("Duplicate FinishLevel " + finishState + " call");
            return;
        }

        // Animations are cancelled before EndGame so none keeps running over the result screens.
        The.gameLogic.gui.CancelAllAnimateObject();
        The.gameLogic.EndGame(finishState);
        sessionPlayer.CheckBrokenArtifacts();
        StatisticCollector.FinishLevel(finishState, The.gameLogic.GetGameDuration());

        The.gameLogic.PushPause(true, true);

        The.ui.cameraFX.enabled = false;
        // The cinematic is optional, so its lines are removed only when it exists.
        if (The.gameLogic.gui.cinematic != null)
        {
            The.gameLogic.gui.cinematic.RemoveCinematicLines();
        }

        switch (GameType)
        {
            case GameType.Campaign:
                switch (finishState)
                {
                    // Win order: ad, level-completed event, SessionWin updating the player, a
                    // server save with backups, then returning the life. The save comes after
                    // WinLevel so the win is part of what gets saved.
                    case FinishState.Win:
                        ZenmerexHelper.ShowFullscreenAd(10f);
                        ZenmerexHelper.SendEventHit("Levels", CampaignLevelIndex.GetLevelNumber(CurrentLevel.Campaign, CurrentLevel.Index).ToString(), "Completed", 20);
                        SessionWin();
                        
                        SaveToServer(allowBackups:true);

                        if (IntegrationService != null)
                        {
                            IntegrationService.ReturnLife();
                        }
                        else
                        {
                            Debug.LogWarning("Integration service is null");
                        }

                        var winScreenNewPrefab = The.gameLogic.gui.WinScreenNewPrefab;

                        // Built here but run either now or after the outro. After the victory
                        // screen it shows the final comic when every level is done and the final
                        // screen is still unseen, else the upgrade screen when allowed, else the
                        // next unlocked level.
                        Action action = () =>
                        {
                            GameGUI.ShowCampaignVictory(() =>
                            {
                                SdUtils.ResetTimeScale();

                                if (!sessionPlayer.WasFinalScreenShowed() && sessionPlayer.AllLevelsCompleted())
                                {
                                    ShowFinalComix();
                                }
                                else if (sessionPlayer.CanShowUpgradeScreen())
                                {
                                    LoadScene("UpgradeScreen");
                                }
                                else
                                {
                                    LoadNextUnlockedLevel();
                                }
                            }, winScreenNewPrefab);
                        };
                        // With an outro, the victory flow is parked in
                        // ScheduledLoadCurrentGameLevelAction and the outro scene is loaded; the
                        // flow runs once LoadCurrentGameLevel is next called.
                        if (CurrentLevel.OutroScene != null)
                        {
                            SdUtils.ResetTimeScale();

                            ScheduledLoadCurrentGameLevelAction = action;
                            LoadScene(CurrentLevel.OutroScene);
                        }
                        else
                        {
                            action();
                        }
                        break;
                    // A loss saves locally and online without backups before the ad and the failed
                    // event. With quit set, onQuit runs in place of the loss screen.
                    case FinishState.Lose:
                        SaveToServer(saveLocal: true, allowBackups: false);
                        ZenmerexHelper.ShowFullscreenAd(10f);
                        ZenmerexHelper.SendEventHit("Levels", CampaignLevelIndex.GetLevelNumber(CurrentLevel.Campaign, CurrentLevel.Index).ToString(), "Failed", 0);
                        if (quit)
                        {
                            SdUtils.ResetTimeScale();
                            onQuit();
                        }
                        else
                        {
                            Music.Play(MusicTrackKind.Loser, false);

                            if (IntegrationService != null)
                            {
                                // The false argument reports the level as not passed.
                                IntegrationService.UpdateLastLevel(CurrentLevel.Index, CurrentCampaignConfig.Campaign, false);
                            }

                            // Stays null when the upgrade screen is not allowed, so the popup
                            // receives no upgrade action.
                            Action ugo = null;
                            if (sessionPlayer.CanShowUpgradeScreen())
                            {
                                ugo = () =>
                                {
                                    SdUtils.ResetTimeScale();
                                    LoadScene("UpgradeScreen");
                                };
                            }

                            // The three actions are: back to the menu, the optional upgrade
                            // screen, and a retry that goes through the lives check again.
                            GuiBase.ShowStatisticsPopup(StatisticsFinishState.LoseCampaign, () => {

                                SdUtils.ResetTimeScale();
                                LoadScene("MainMenu");

                            }, ugo, () =>
                            {
                                SdUtils.ResetTimeScale();
                                CheckLivesAndLoadCurrentGameLevel();

                            }, "Lose screen: " + GameType + ":" + finishState);
						}
                        break;
                }
                break;
            // Both network types count Disconnected as a win when reporting to
            // FinishMultiplayerGame, and a life is returned whatever the result.
            case GameType.Network:
            case GameType.AfterNetwork:                                            
                if (IntegrationService != null)
                {
                    IntegrationService.ReturnLife();
                    IntegrationService.FinishMultiplayerGame(finishState == FinishState.Win || finishState == FinishState.Disconnected);
                }
                else
                {
                    Debug.LogWarning("Integration service is null");
                }
                
                GuiBase.ShowStatisticsPopup(StatisticsFinishState.WinOrLoseSkirmish, LoadStartScene, null, null, "Lose screen: " + GameType + ":" + finishState);
                break;
            // Dev and skirmish games neither save nor touch lives; they only quit or show the
            // result popup.
            case GameType.Dev:
            case GameType.Skirmish:
                if (quit)
                {
                    onQuit();
                }
                else
                {
                    GuiBase.ShowStatisticsPopup(StatisticsFinishState.WinOrLoseSkirmish, LoadStartScene, null, null, "Lose screen: " + GameType + ":" + finishState);
                }                
                break;
            default:
                throw new Exception("Unknown GameType " + GameType);
        }

        StatisticCollector.Flush();
    }

    public static void SessionWin()
    {
        Music.Play(MusicTrackKind.Winner, false);
        sessionPlayer.WinLevel();
    }		

	/// <summary>
	/// Clears CurrentLevel, so a later LoadCurrentGameLevel takes its null-level branch, which
	/// reaches ShowFinalScreen once all levels are done and the final screen is still unseen.
	/// Without a campaign outro the final screen opens at once.
	/// </summary>
	public static void ShowFinalComix()
	{
        CurrentLevel = null;
		if (CurrentCampaignConfig.OutroScene != null)
		{
			LoadScene(CurrentCampaignConfig.OutroScene);
		}
		else
		{
			ShowFinalScreen();
		}
	}
	
	/// <summary>
	/// Sets the campaign's flag to 1 and saves locally and online before switching scenes, so the
	/// mark is stored before the final screen opens.
	/// </summary>
	public static void ShowFinalScreen()
	{
        sessionPlayer.FinalScreenShowed[CurrentCampaignConfig.Campaign] = 1;
        SaveToServer(saveLocal: true, allowBackups: true);
        LoadScene("FinalScreen");	
	}

	/// <summary>
	/// Clears players and pooled objects when a game is running. "MainMenu" loads directly; every
	/// other scene goes through a loading scene, with the target and hint flag stored for it.
	/// Skirmish and Network use "LoadingVersus" when the build includes it; all other types,
	/// AfterNetwork included, use "Loading".
	/// </summary>
	public static void LoadScene(string scene, bool showHints = false)
	{
		Debug.Log("Load scene " + scene);
        if (The.gameLogic != null)
		{
			OnChangeLevel();
        }

        QualityDetection.OnChangeScene();

        if (scene == "MainMenu")
        {
			// просто загрузить уровень
			LoadLevel(scene);
		}
		else
		{
			// Вначале загрузить подготовительный уровень
            SceneToLoad = scene;
            Session.ShowHints = showHints;

            switch(GameType)
            {
                case GameType.Skirmish:
                case GameType.Network:
                    if (Application.CanStreamedLevelBeLoaded("LoadingVersus"))
                    {
                        LoadLevel("LoadingVersus");
                    }
                    else
                    {
                        LoadLevel("Loading");
                    }
                    break;
                default:
                    LoadLevel("Loading");
                    break;
            }						
		}
	}

	/// <summary>
	/// Loads the scene with no cleanup and no loading scene; LoadScene uses it for the menu and for
	/// the loading scenes themselves.
	/// </summary>
	public static void LoadLevel(string scene)
	{
		Application.LoadLevel(scene);
    }

	/// <summary>
	/// Clears the player registry only when it exists, then hides every pooled object so nothing
	/// carries over into the next scene.
	/// </summary>
	private static void OnChangeLevel()
	{
		if (The.Players != null)
		{
			The.Players.Clear();
		}
        ObjectPool.HideAll();
    }

    /// <summary>
    /// Trims before adding, so the list reaches eleven: at 11 entries one is removed, leaving 10,
    /// and the new message makes 11 again. A message equal to the last stored one is dropped
    /// whatever its kind; repeats that are not back to back are kept.
    /// </summary>
    private static void AddError(string s, ErrorKind kind)
    {
        while (errors.Count > 10)
        {
            errors.RemoveAt(0);
        }
        if (errors.Count == 0 || errors[errors.Count - 1].Message != s)
        {
            errors.Add(new ErrorWithKind() { Message = s, ErrorKind = kind });
        }
    }

    public static void LogError(string s)
    {
        AddError(s, ErrorKind.Error);
        Debug.LogError(s);
    }

    public static void Log(string s)
    {
        AddError(s, ErrorKind.Debug);
        Debug.Log(s);
    }

    public static void LogWarning(string s)
    {
        AddError(s, ErrorKind.Warning);
        Debug.LogWarning(s);
    }

    /// <summary>
    /// Each message box is also stored and logged as a warning.
    /// </summary>
    public static void ShowMessageBox(string s)
    {
        LogWarning(s);
        MessageBoxes.Add(s);
    }

    /// <summary>
    /// Fatal entries are also sent to the on-screen messages when the UI exists, and PrintErrors
    /// always shows them.
    /// </summary>
    public static void LogFatal(string s)
    {
        AddError(s, ErrorKind.Fatal);
        Debug.LogError(s);
	    if (The.ui != null)
	    {
		    The.ui.messages.Add(s, MessageKind.SubCentred, s, 0f);
	    }
    }

    /// <summary>
    /// GUILayout works only inside an OnGUI call. Entries below fatal are listed only when
    /// GlobalSetup.ShowLog is on.
    /// </summary>
    public static void PrintErrors()
    {
        foreach (var s in errors)
        {
            if (GlobalSetup.ShowLog || s.ErrorKind == ErrorKind.Fatal)
            {
                GUILayout.Label(s.Message);
            }
        }
    }

    /// <summary>
    /// Compares with the audio language, which SetLanguage may have moved to a fallback;
    /// Language.All matches any setting.
    /// </summary>
    public static bool FitLanguage(Language language)
    {
        return language == Language.All || CurrentAudioLanguage == language;
    }

    public static DefeatMode RessurectMode = DefeatMode.None;

    public static void SetResurrectMode(DefeatMode resurrect)
    {
        RessurectMode = resurrect;
    }

    public static Dictionary<Campaign, int> LatestStarRewardCount = new Dictionary<Campaign, int>();
    public static Dictionary<Campaign, int> MyPrevMaxUnlockedLevel = new Dictionary<Campaign, int>();

    /// <summary>
    /// When no integration service exists, the artifact is passed nowhere.
    /// </summary>
    public static void CollectRubyCallback(Artifact obj)
    {
        if (IntegrationService != null)
        {
            IntegrationService.InventoryGive(obj);
        }
    }

    #region SESSION MANAGER - OFFLINE & ONLINE SAVE/LOAD MANAGEMENT

    /// <summary>
    /// Loads the save once and caches it in Save. A failed load logs and returns null, or rethrows
    /// when exceptions is true; either way Save stays null, so the next call tries again.
    /// </summary>
    public static SessionPlayer LoadSave(bool exceptions = false)
    {
        try
        {
            if (Save == null)
            {
                Save = SessionPlayer.LoadProgressRaw("");
                if (Save != null) Debug.LogWarning("<<<<<<< LoadProgress " + Save.GetDescription());
            }
            
            return Save;
        }
        catch (Exception ex)
        {
            if (exceptions)
            {
                throw;
            }

            Debug.LogError(ex);            
            return null;
        }
    }

    /// <summary>
    /// Writes the save locally with backups and no online write, then marks an online save as
    /// pending for SaveProgressToServerIfNeeded.
    /// </summary>
    public static void SoftSave()
    {
        if (Save != null)
        {            
            Save.SaveProgress(saveOnline: false, overwrite: false, saveLocal: true, strongServerSave: false, allowBackups: true);
            Debug.Log(">>>>>>>>>>>>>>>>>>>> SoftSave " + Save.GetDescription());
            if (IntegrationService != null) IntegrationService.EnqueOnlineSave = true;            
        }        
    }

    /// <summary>
    /// Passes overwrite, saveLocal and allowBackups through, with strongServerSave always false.
    /// </summary>
    public static void SaveToServer(bool overwrite = false, bool saveLocal = true, bool allowBackups = true)
    {        
        if (Save != null)
        {
            Save.SaveProgress(saveOnline: true, overwrite: overwrite, saveLocal: saveLocal, strongServerSave: false, allowBackups: allowBackups);
            Debug.Log(">>>>>>>>>>>>>>>>>>>> Server Save " + Save.GetDescription());
            if (IntegrationService != null) IntegrationService.EnqueOnlineSave = true;            
        }        
    }

    /// <summary>
    /// Pushes a pending online save with no local write and no backups, and only while the
    /// integration service reports one pending.
    /// </summary>
    public static void SaveProgressToServerIfNeeded()
    {
        if (IntegrationService != null && IntegrationService.EnqueOnlineSave)
        {
            SaveToServer(saveLocal:false, allowBackups: false);
        }
    }

    /// <summary>
    /// The difficulty enum's numeric value is used directly as the star count.
    /// </summary>
    public static int ToStars(DifficultyLevel difficultyLevel)
    {
        return (int)difficultyLevel;
    }

    /// <summary>
    /// Does nothing when no save can be loaded, leaving GameType unchanged. The gold bonus is
    /// applied after switching campaigns; SoftSave stores it because Save is this same object.
    /// sessionPlayer is assigned before the next screen is chosen.
    /// </summary>
    public static void StartSingleplayerWithCampaign(Campaign campaign)
    {
        var save = LoadSave(exceptions: false);
        if (save != null)
        {
            GameType = GameType.Campaign;
            save.ChangeCampaign(campaign);
            if (save.ApplyGoldBonus())
            {
                SoftSave();
            }

            sessionPlayer = save;
            sessionPlayer.LoadUpgradeScreenOrNextLevel();
        }
    }

    /// <summary>
    /// Sends any pending online save first. With no unlocked level left it tries an endless level,
    /// then, if at least one level was completed, marks the campaign complete and shows the final
    /// comic; with no completed level it throws. An endless lookup that finds nothing leaves
    /// CurrentLevel null going into the selector.
    /// </summary>
    public static void LoadNextUnlockedLevel()
    {
        //give progress to server if someone messed progress record from server lately;
        SaveProgressToServerIfNeeded();

        CurrentLevel = sessionPlayer.DetectNextUnlockedLevel();
        if (CurrentLevel == null)
        {
            if (CurrentCampaignConfig.IsEndlessEnabled())
            {                
                ChooseEndlessLevel();
                
            }
            else if (sessionPlayer.GetCompletedLevelsCount(sessionPlayer.CurrentCampaign) > 0)
            {
                sessionPlayer.CompleteCurrentCampaign();
                ShowFinalComix();
                return;
            }
            else
            {
                throw new Exception("Cannot choose next level");
            }            
        }
        
        GuiBase.ShowDifficultySelectorOrLoadLevel(CurrentLevel, false);               
    }

    /// <summary>
    /// Picks the same level as LoadNextUnlockedLevel but leaves CurrentLevel alone and loads
    /// nothing, though an endless pick still updates the stored endless config.
    /// </summary>
    public static LevelConfig DetectNextUnlockedOrEndlessLevel()
    {
        var level =  sessionPlayer.DetectNextUnlockedLevel();
        if (level == null && CurrentCampaignConfig.IsEndlessEnabled())
        {
            level = GetNextEndlessLevel();
        }
        return level;
    }

    #endregion //OFFLINE & ONLINE SAVE/LOAD MANAGEMENT



    /// <summary>
    /// When both sides share a monster kind, GetAlternative replaces the enemy's value through its
    /// ref parameter.
    /// </summary>
    public static MonsterKind GetEnemyMonsterConverted()
    {
        var myMonster = GetMyMonsterKind();
        var enemyMonster = GetEnemyMonster();

        if (myMonster == enemyMonster)
        {
            VersusImages.GetAlternative(ref enemyMonster);
        }            

        return enemyMonster;
    }

    /// <summary>
    /// Checks in order: the alternative monster when useWinMonsterKind is set, the level's
    /// EnemyMonster, the level's Computer player entry, the live enemy player, the campaign's
    /// default Computer player, and finally None.
    /// </summary>
    public static MonsterKind GetEnemyMonster(LevelConfig monsterForLevel = null, bool useWinMonsterKind = false)
    {
        if (monsterForLevel == null) monsterForLevel = CurrentLevel;

        if (monsterForLevel != null)
        {
            if (useWinMonsterKind && monsterForLevel.EnemyMonsterAlternative != MonsterKind.None)
            {
                return monsterForLevel.EnemyMonsterAlternative;
            }

            if (monsterForLevel.EnemyMonster != MonsterKind.None)
            {
                return monsterForLevel.EnemyMonster;
            }

            if (monsterForLevel.Players != null)
            {
                InitialProgress initialProgress;
                // A Computer entry returns its hero even when that hero is None, so the later
                // fallbacks are skipped.
                if (monsterForLevel.Players.TryGetValue(Player.Computer, out initialProgress))
                {
                    return initialProgress.HeroMonster;
                }
            }
            else
            {
                Debug.LogWarning("monsterForLevel.Players = null");
            }
        }

        var sp = GetEnemyPlayer();
        if (sp != null && sp.HeroMonster != MonsterKind.None)
        {
            return sp.HeroMonster;
        }

        if (CurrentCampaignConfig != null && CurrentCampaignConfig.DefaultPlayers != null && CurrentCampaignConfig.DefaultPlayers.TryGetValue(Player.Computer, out sp))
        {
            return sp.HeroMonster;
        }

        return MonsterKind.None;
    }

    /// <summary>
    /// A hero set on the running match's local player takes priority over the session player's.
    /// </summary>
    public static MonsterKind GetMyMonsterKind()
    {
        if (The.Players != null && The.Players.Local.sessionPlayer.HeroMonster != MonsterKind.None)
        {
            return The.Players.Local.sessionPlayer.HeroMonster;
        }

        if (sessionPlayer != null && sessionPlayer.HeroMonster != MonsterKind.None)
        {
            return sessionPlayer.HeroMonster;
        }

        return MonsterKind.None;
    }

    public static SessionPlayer GetPlayer()
    {
        if (sessionPlayer == null)
        {
            Debug.LogWarning("Session player not found");
        }
        return sessionPlayer;
    }

    /// <summary>
    /// Needs the player registry, a local player and that player's enemy; if any is missing it logs
    /// at debug level and returns null.
    /// </summary>
    public static SessionPlayer GetEnemyPlayer()
    {
        if (The.Players != null && The.Players.Local != null && The.Players.Local.Enemy != null)
        {
            return The.Players.Local.Enemy.sessionPlayer;
        }
        else
        {
            Debug.Log("Enemy sesison player not found!");
            return null;
        }
    }

    /// <summary>
    /// Only exact, case-sensitive codes match; "en-US" with a hyphen or "RU" falls through to
    /// defaultLanguage.
    /// </summary>
    public static void TrySetLanguage(string lang, Language defaultLanguage)
    {
        switch (lang)
        {
            case "en_US":
            case "en_GB":
            case "en":
                SetLanguage(Language.English);
                break;

            case "lv_LV":
            case "lv":
                SetLanguage(Language.Latvian);
                break;

            case "ru_RU":
            case "ru":
                SetLanguage(Language.Russian);
                break;

            default:
                SetLanguage(defaultLanguage);
                break;
        }
    }

    /// <summary>
    /// Returns 0 after a warning when no level is selected.
    /// </summary>
    public static int GetCurrentLevelIndex()
    {
        if (CurrentLevel == null)
        {
            Debug.LogWarning("Getting index failed - current level = null!");
            return 0;
        }
        return CurrentLevel.Index;
    }

    public static string GetCurrentLevelName()
    {
        if (CurrentLevel == null)
        {
            Debug.LogWarning("Getting current level name failed - current level = null!");
            return string.Empty;
        }
        return CurrentLevel.Name;
    }

    /// <summary>
    /// Text uses the given language as is. Audio follows GlobalSetup.AudioFallback until it reaches
    /// a language listed in AudioLanguages or None. For example, if Latvian audio is not listed and
    /// its fallback is English, text stays Latvian while audio becomes English.
    /// </summary>
    public static void SetLanguage(Language lang)
    {
        CurrentLanguage = lang;
        CurrentAudioLanguage = lang;
        if (GlobalSetup.ProjectConfig != null && GlobalSetup.ProjectConfig.AudioLanguages != null)
        {
            while (CurrentAudioLanguage != Language.None && !GlobalSetup.ProjectConfig.AudioLanguages.Contains(CurrentAudioLanguage))
            {
                CurrentAudioLanguage = GlobalSetup.AudioFallback[CurrentAudioLanguage];
            }
        }
    }

    public static void LoadMenu()
    {
        LoadScene("MainMenu");
    }
}
public class SaveNiceDescription
{
    public string DateTime;
    public string Device;
}
/// <summary>
/// A player's starting race, hero and progress. Clone sets up a new SessionPlayer for the campaign
/// first and then merges this object into it.
/// </summary>
public class InitialProgress
{     
    public Race Race;
    public MonsterKind HeroMonster;
    public SessionProgress SessionProgress = new SessionProgress();

    public SessionPlayer Clone(Campaign campaign)
    {
        SessionPlayer s = new SessionPlayer();
        s.SetupForCampaign(campaign);
        s.Merge(this);
        return s;
    }
}

/// <summary>
/// The base constructor gets no message, so the details appear only through the fields and
/// ToString.
/// </summary>
public class InvalidSaveException : Exception
{
    public readonly string error;
    public readonly string description;

    public InvalidSaveException(string error, string description)
    {
        this.error = error;
        this.description = description;
    }

    public override string ToString()
    {
        return string.Format("{0}, Error: {1}, Description: {2}", base.ToString(), error, description);
    }
}

/// <summary>
/// Progress that is stored per hero, monster, building, spell and skill. ArtifactCount has no
/// initializer and stays null until something assigns it, unlike the other collections.
/// EquippedArtifacts maps each hero and slot to an int array.
/// </summary>
public class SessionProgress
{
    public Dictionary<MonsterKind, pint> HeroLevel = new Dictionary<MonsterKind, pint>();
    public Dictionary<MonsterKind, pint> SkillPoints = new Dictionary<MonsterKind, pint>();
    public Dictionary<MonsterKind, pint> Experience = new Dictionary<MonsterKind, pint>();

    public Dictionary<MonsterKind, pint> MonsterLevel = new Dictionary<MonsterKind, pint>();
    public Dictionary<BuildingKind, pint> BuildingLevel = new Dictionary<BuildingKind, pint>();
    public Dictionary<SpellKind, pint> HeroSpellLevel = new Dictionary<SpellKind, pint>();    
    public Dictionary<MonsterKind, Dictionary<SkillKind, pint>> HeroSkillLevel = new Dictionary<MonsterKind, Dictionary<SkillKind, pint>>();
    
    internal Dictionary<ArtifactKind, int> ArtifactCount;

    //Artifacts id-based data container
    public Dictionary<int, Artifact> Artifacts = new Dictionary<int, Artifact>();

    public Dictionary<MonsterKind, Dictionary<ArtifactSlot, int[]>> EquippedArtifacts = new Dictionary<MonsterKind, Dictionary<ArtifactSlot, int[]>>();     

    public Dictionary<MonsterKind, int[]> SkillsForUpgrade = new Dictionary<MonsterKind, int[]>();
    public Dictionary<MonsterKind, pint> BackpackSize = new Dictionary<MonsterKind, pint>();
}
public class LevelProgress
{
    public int MaxScores;

    public LevelProgress(int maxScores)
    {
        MaxScores = maxScores;
    }
}
/// <summary>
/// levelProgress is keyed by an int level key, and maxUnlockedLevelIndex starts at 0.
/// </summary>
public class CampaignProgress
{
    public Dictionary<int, LevelProgress> levelProgress = new Dictionary<int, LevelProgress>();
    public pint maxUnlockedLevelIndex = 0;
}
