/*
 * Runs one mission as a Unity component. Awake links the sibling components, builds the path graph
 * and the player graph, registers them with The, swaps in the level's scenario and starts every
 * slot; Start then begins play, locally or through NetworkLogic, and plays music. Each frame
 * Update checks for a win (waves ended and no computer monsters, then Win after a delay) and a
 * loss (HP at or below zero), and drives the UI and player updates. Pausing is a shared counter
 * fed by local calls and RPCs. The class also spawns monsters, answers building-level queries from
 * campaign progress and forwards error logs to statistics.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using UnityEngine;

/// <summary>
/// Awake fetches these with GetComponentAssert; GameGUI, NetworkLogic, Waves and UI are fetched the
/// same way without a RequireComponent attribute.
/// </summary>
[RequireComponent(typeof(Dialogs))]
[RequireComponent(typeof(FPS))]
[RequireComponent(typeof(InputManager))]
public class GameLogic : Script
{
    internal const string TagLaunchPoint = "launchPoint";
    internal const string TagWeaponSlot1 = "weaponSlot1";
    internal const string TagShotEmitter = "shotEmitter";
    internal const string TagSuperShot = "superShot";
    internal const string TagHitTarget = "hitTarget";
    internal const string TagGunBarrel = "gunBarrel";

    internal const float ManualSpellMaxDistance = 2;

    public GraphInfo GraphInfo;
    public PrefabConfigList prefabConfigList;
    public List<PrefabConfig> prefabConfig;

    public Style style;
    public SoundsSetup SoundsSetup;
    public GUISkin DefaultSkin;
    public Sprite massive;
    public Sprite flying;
    public Sprite ground;

    internal FPS fps;
    internal InputManager inputManager;
    internal Dialogs dialog;
    internal GameGUI gui;
    internal NetworkLogic networkLogic;
    internal Waves waves;
    /// <summary>
    /// Filled in Awake from slots whose buildingSpawn is not null; read by
    /// GetAllowedBuildingsFromSlots and FindAnyBuilding.
    /// </summary>
    internal List<BuildingSpawn> buildingSpawns = new List<BuildingSpawn>();
    internal List<Slot> Slots = new List<Slot>();
    internal SoundQueue soundQueue;
    internal AudioListenerFollower audioFollower;
    /// <summary>
    /// Set by StartGame; Update runs the win and lose checks only while GameStarted is true and
    /// GameEnded is false.
    /// </summary>
    internal bool GameStarted;
    internal bool GameEnded;

    internal FinishState finishState;

    /// <summary>
    /// Set by the F11 cheat, and only while the game has not ended.
    /// </summary>
    internal bool GameEndedWithCheats;

    /// <summary>
    /// Tracks only the TogglePause layer; the real pause depth is pauseNumber.
    /// </summary>
    bool paused;
    /// <summary>
    /// Nesting depth of pauses: PushPauseRaw adds one, PopPauseRaw removes one but never goes below
    /// zero, and play resumes only at zero.
    /// </summary>
    internal int pauseNumber;

    internal bool PreWinCalled;
    internal bool ResurrectWindowCalled;

    /// <summary>
    /// Filled in Awake from SoundsSetup.Advisor; if two configs share a race, the later one
    /// overwrites the earlier.
    /// </summary>
    internal Dictionary<Race, RacePrefabConfig> raceSoundsMap = new Dictionary<Race, RacePrefabConfig>();

    /// <summary>
    /// Both hold Time.time values; GetGameDuration subtracts them.
    /// </summary>
    internal float GameStartedTime;
    internal float GameEndedTime;

    /// <summary>
    /// Static, so it outlives this component; SetHacking sets it and nothing here resets it.
    /// </summary>
    static bool hacked;

    /// <summary>
    /// Counter appended to unit names in AddUnit, so units spawned by this component get distinct
    /// name suffixes.
    /// </summary>
    int monsterNameGenerator;
    internal bool AllowResourceGeneration;

    internal bool WinLevelCalled;
    /// <summary>
    /// Lives of the defended side: starts at the level's InitialHP, OnDamage lowers it, and
    /// CheckLose loses at zero or below.
    /// </summary>
    internal int HP;

    internal BackgroundCamera BackgroundCamera;
    /// <summary>
    /// Ensures CheckWin schedules Win only once.
    /// </summary>
    bool winInvoked;

    internal float GameTimeScale = 1;

    void Awake()
    {
        // The integration service is optional; the payment service is notified only when it
        // exists.
        if (Session.IntegrationServiceExists())
        {
            Session.IntegrationService.paymentService.OnEnteredMission();
        }
		GlobalSetup.CheckProjectSettings();
		Ping.SetLoadingProgress (0.95f);
        QualityDetection.AutoChooseQualityLevel();

        // Time scale is reset here; pausing and the cheat keys change it later.
        SdUtils.ResetTimeScale();
        Application.runInBackground = true;
        inputManager = GetComponentAssert<InputManager>();
        fps = GetComponentAssert<FPS>();
        dialog = GetComponentAssert<Dialogs>();
        gui = GetComponentAssert<GameGUI>();
        networkLogic = GetComponentAssert<NetworkLogic>();
        waves = GetComponentAssert<Waves>();
        // The back reference is set before The.Set, so NetworkLogic can reach this component from
        // the start.
        networkLogic.logic = this;
        BackgroundCamera = Camera.main.GetComponent<BackgroundCamera>();
        soundQueue = gameObject.AddComponent<SoundQueue>();
        var ui = GetComponentAssert<UI>();
        ui.ManualAwake();

        // The player graph is built from the finished graph; both must be registered through
        // The.Set before The.Players and The.Graph are used below.
        var playerGraph = new PlayerGraph();
        var graph = new Graph();
        graph.BuildGraph();
        playerGraph.BuildAllGraph(graph);

        The.Set(this, networkLogic, prefabConfigList, prefabConfig, graph, playerGraph, ui);
        
        // Players are created only if none exist yet, so existing players are kept.
        if (The.Players == null)
            The.CreatePlayers();

        // When the level names a scenario, every NativeScenario object in the scene is destroyed
        // and the named component is added by its type name.
        if (Session.CurrentLevel != null && !string.IsNullOrEmpty(Session.CurrentLevel.Scenario))
        {
            Debug.Log("Setting " + Session.CurrentLevel.Scenario);
            foreach (var scenario in FindObjectsOfType(typeof(NativeScenario)))
            {
                Destroy(((NativeScenario)scenario).gameObject);
            }
            gameObject.AddComponent(Session.CurrentLevel.Scenario);
        }

        foreach (var player in The.Players.players.Values)
        {
            The.Graph.AddPlayer(player);
        }

        // HP is taken from the current level after the players are registered.
        HP = Session.CurrentLevel.InitialHP;
        
        // GUI and UI are started by hand only after The is set up and the players exist.
        gui.ManualStart();
        ui.ManualStart();
        ui.SetCameraScale(1);
        
		var sceneScript=(NativeScenario)FindObjectOfType(typeof(NativeScenario));
		if(sceneScript!=null)
		    sceneScript.OnGuiStart();

        // Filled by race from SoundsSetup.Advisor.
        foreach (var config in SoundsSetup.Advisor)
            raceSoundsMap[config.race] = config;

        // Each slot is started and stored, and any spawn it holds is collected for the building
        // queries.
        var slots = FindObjectsOfType(typeof(Slot));
        foreach (Slot slot in slots)
        {
            slot.ManualStart();
            Slots.Add(slot);
            if (slot.buildingSpawn != null)
                buildingSpawns.Add(slot.buildingSpawn);
        }
        // Only network games send pings, with NetworkLogic.OnPlayerTimeout as the callback.
        if (Session.GameType == GameType.Network)
            Ping.PingSingleton.StartSendRequiests(The.networkLogic.OnPlayerTimeout);
        // Started at the end of Awake, before AddUnit can instantiate through the pool.
        ObjectPool.ManualStart();
    }

    /// <summary>
    /// Picks the campaign track by level index modulo the track count (5 tracks at level index 7
    /// give track 2), or the first track when there is no level. A level's own Music overrides that
    /// choice, and None falls back to Human.
    /// </summary>
    static void PlayMusic()
    {
        var trackValue = Session.CurrentCampaignConfig != null && Session.CurrentCampaignConfig.MusicTrack != null
                             ? Session.CurrentLevel != null
                                   ? Session.CurrentCampaignConfig.MusicTrack[Session.GetCurrentLevelIndex()%Session.CurrentCampaignConfig.MusicTrack.Count]
                                   : Session.CurrentCampaignConfig.MusicTrack[0]
                             : MusicTrackKind.None;

        if (Session.CurrentLevel != null && Session.CurrentLevel.Music != MusicTrackKind.None)
            trackValue = Session.CurrentLevel.Music;
        if (trackValue == MusicTrackKind.None)
            trackValue = MusicTrackKind.Human;
        Music.Play(trackValue, false);
    }

    /// <summary>
    /// Network games begin through networkLogic.TryStartGame instead of StartGame; loading progress
    /// reaches 1 only after the music starts.
    /// </summary>
    void Start()
    {
        if (NetworkLogic.IsNetworkGame())
        {
            networkLogic.TryStartGame();
        }
        else
        {
            StartGame();
        }
        Resources.UnloadUnusedAssets();
        PlayMusic();
		Ping.SetLoadingProgress (1f);
    }

    /// <summary>
    /// So that SpellContainer can call it on the same frame, when creating hero initialy,
    /// so hero get skills from the first frame.
    /// </summary>
    public void StartGame()
    {
        // A life is spent only in campaign and network games, and only for accounts that are not
        // premium.
        if (Session.GameType == GameType.Campaign || Session.GameType == GameType.Network)
        {
            if (Session.IntegrationServiceExists() && !Session.IntegrationService.IsPremiumAccount())
            {
                Session.IntegrationService.Consume(WealthType.LIVES, 1, TransactionType.SpendLife);
            }
        }

        // Setting GameStarted lets Update begin the win and lose checks; GameStartedTime is the
        // base for GetGameDuration.
        QualityDetection.ManualStart();
        GameStarted = true;
        GameEnded = false;
        GameStartedTime = Time.time;
        AllowResourceGeneration = true;
        // Order matters: player listeners first, then the second slot start, then each player's
        // OnGameStart.
        foreach (var kp in The.Players.players)
        {
            kp.Value.SetListeners();
        }
        foreach (Slot slot in FindObjectsOfType(typeof(Slot)))
        {
            slot.ManualStart2();
        }
        foreach (var playerClass in The.Players.players.Values)
        {
            playerClass.OnGameStart();
        }

		switch(Session.GameType)
		{
		// The scenario's OnStartLevel runs only in campaign games.
		case GameType.Campaign:
		    var sceneScript=(NativeScenario)FindObjectOfType(typeof(NativeScenario));
		    if (sceneScript != null)
		        sceneScript.OnStartLevel();
			break;
		};

        // Waves start last, once players and slots are ready.
        waves.StartAllWaves();
    }
    
	/// <summary>
	/// Looks up an override by campaign, then player, then monster kind, and reads its value for
	/// the scene. If any lookup misses or the scene has no value, it uses the default table, which
	/// it reads by indexer and so must contain the campaign and player. The session player's added
	/// level is applied in both paths: an override of 3 with an added level of 1 gives 4.
	/// </summary>
	public int DetectMonsterLevel( Campaign campaign,Player player, MonsterKind monsterKind, int sceneIndex)
	{
        var addLevel = Session.sessionPlayer.GetMonsterAddLevel();
        Dictionary<Player, Dictionary<MonsterKind, nfloat>> Dict;
        if (DifficultyLevelsSetup.OvrrideMonsterLevelByScene.TryGetValue(campaign, out Dict))
        {
            Dictionary<MonsterKind, nfloat> dct;
            if (Dict.TryGetValue(player, out dct))
            {
                nfloat lvl;
                if (dct.TryGetValue(monsterKind, out lvl))
                {
                    var value = lvl.GetIntValue(sceneIndex);
                    if (value.HasValue)
                        return value.Value + addLevel;
                }
            }
        }

	    return DifficultyLevelsSetup.DefaultMonsterLevelByScene[campaign][player].GetIntValue(sceneIndex) + addLevel;
	}

    void Update()
    {
        // SetHacking runs on every frame for as long as the JSON flag stays set.
        if (JsonHelper.WasHacked)
        {
            SetHacking("hacking");
        }
        if (GameStarted)
        {
            QualityDetection.ManualUpdate();
            if (!GameEnded)
            {
                CheckWin();
            }
            if (!GameEnded)CheckLose();
        }
        // UI and player updates run every frame, even before start and after the end.
        The.ui.ManualUpdate();
        foreach (var kp in The.Players.players)
        {
            kp.Value.ManualUpdate();
        }
    }

    void CheckLose()
    {
        if (HP <= 0)
        {
            Lose();
        }
    }

    /// <summary>
    /// A win needs all waves ended and no computer monsters left. Win runs 2 seconds later through
    /// Invoke, which counts scaled time, so a pause delays it. Nothing cancels it once scheduled.
    /// </summary>
    void CheckWin()
    {
        if (waves.IsEnded() && The.Players.Computer.MonsterCount == 0)
        {
            if (!winInvoked)
            {
                winInvoked = true;
                Invoke("Win", 2f);
            }
        }
    }

    public void Win()
    {
        Session.FinishLevel(FinishState.Win, false);
    }

    /// <summary>
    /// Shows an on-screen message, records the element with StatisticCollector, logs it as an error
    /// and sets the static flag read by WasHacked.
    /// </summary>
    public static void SetHacking(string hackedElement)
    {
        The.ui.messages.Add(hackedElement, MessageKind.SubCentred, "hacking");
		StatisticCollector.HackingAttempt (hackedElement);
		Debug.LogError(hackedElement);
        hacked = true;
    }

    public static bool WasHacked { get { return JsonHelper.WasHacked || hacked; } }

    /// <summary>
    /// Adds or removes one pause layer; other pushes stacked on pauseNumber stay in place.
    /// </summary>
    public void TogglePause()
    {
        if(paused)
        {
            paused = false;
            PopPause();
        }
        else
        {
            paused = true;
            PushPause();
        }
    }

    /// <summary>
    /// After the game ends, a pause is refused unless forced. In network games the other peers also
    /// push a layer, always with the GUI-hiding default.
    /// </summary>
    public void PushPause(bool forced = false, bool hideGameGui = true)
    {
        if (!forced && The.gameLogic.GameEnded)
        {
            Debug.LogError("Cannot pause game after game end");
            return;
        }
        PushPauseRaw(hideGameGui);
        if (NetworkLogic.IsNetworkGame())
        {
            
            networkView.RPC("PushPauseRPC", RPCMode.Others);
        }
    }

    [RPC]
    void PushPauseRPC()
    {
        PushPauseRaw();
    }

    /// <summary>
    /// Clears the depth without changing time scale or GUI.
    /// </summary>
    internal void ResetPause()
    {
        Debug.Log("ResetPause to 0");
        pauseNumber = 0;
    }

    /// <summary>
    /// Each layer stops time and calls OnPause, but only the first layer hides the game GUI, and
    /// only when asked.
    /// </summary>
    private void PushPauseRaw(bool hideGameGui = true)
    {
        pauseNumber++;
        gui.OnPause();
        SdUtils.SetTimeScale(0, false);

        if(pauseNumber == 1 && hideGameGui)
        {
            gui.HideGameGUI();
        }
    }

    public void PopPause()
    {
        PopPauseRaw();
        if (NetworkLogic.IsNetworkGame())
        {
            // Remote peers also show an "Unpaused" message for one second.
            networkView.RPC("PopPauseRPC", RPCMode.Others);
        }
    }

    [RPC]
    void PopPauseRPC()
    {
        PopPauseRaw();
        The.ui.messages.Add(Localization.Get("Unpaused"), MessageKind.Centred, string.Empty, 1f);
    }

    private void PopPauseRaw()
    {
        // The clamp makes extra pops harmless. A depth of 2 drops to 1 and stays paused; 1 drops
        // to 0 and resumes at time scale 1, not at any earlier cheat scale.
        pauseNumber = Mathf.Max(0, pauseNumber - 1);
        if (!IsPausedManual())
        {
            gui.OnUnpause();
            gui.ShowGameGUI();
            SdUtils.SetTimeScale(1, false);
        }
    }

    public bool IsPausedManual() { return pauseNumber > 0; }

    /// <summary>
    /// Unites, over every spawn the local player may build at, each BuildingRole except None that
    /// the spawn allows at some time. The Contains check keeps each role once, in enum order.
    /// </summary>
    internal List<BuildingRole> GetAllowedBuildingsFromSlots()
    {
        List<BuildingRole> allowed = new List<BuildingRole>();
        foreach (var bs in buildingSpawns)
        {
            if (bs.IsAllowedToBuid(The.Players.Local))
            {
                foreach (BuildingRole br in System.Enum.GetValues(typeof(BuildingRole)))
                {
                    if (!allowed.Contains(br) && br!= BuildingRole.None && bs.IsAllowedToBuidSometimes(br, The.Players.Local))
                        allowed.Add(br);
                }

            }
        }
        return allowed;
    }

    internal void Cheats()
    {
        // Cheats need GlobalSetup.Cheats, and in network games also GlobalSetup.NetworkCheats.
        if (NetworkLogic.IsNetworkGame() && !GlobalSetup.NetworkCheats)
            return;
        if (!GlobalSetup.Cheats)
            return;
        if (Utils.GetKeyDown(KeyCode.KeypadPlus))
        {
            // Each press multiplies or divides the scale by 1.5, so 1 goes to 1.5 and then 2.25,
            // within the clamp range.
            SdUtils.SetTimeScale(Mathf.Clamp(Time.timeScale * 1.5f, 0.011f, 99.0f),true);           
        }
        else if (Utils.GetKeyDown(KeyCode.KeypadMinus))
        {
            SdUtils.SetTimeScale(Mathf.Clamp(Time.timeScale / 1.5f, 0.010f, 100.0f),true);
        }

        // Holding Shift slows or speeds the game; time scale changes only when not already near
        // zero, so a pause is not lifted, while game time scale always changes.
        if (Input.GetKeyDown(KeyCode.LeftShift))
        {
            if (System.Math.Abs(Time.timeScale) > 0.0001f)
            {
                SdUtils.SetTimeScale(0.1f);
            }
            SdUtils.SetGameTimeScale(0.1f);
        }
        if (Input.GetKeyDown(KeyCode.RightShift))
        {
            if (System.Math.Abs(Time.timeScale)>0.0001f)
            {
                SdUtils.SetTimeScale(20f);
            }
            SdUtils.SetGameTimeScale(10f);

        }

        // Releasing either Shift key restores both scales to 1.
        if (Input.GetKeyUp(KeyCode.LeftShift) || Input.GetKeyUp(KeyCode.RightShift))
        {
            if (System.Math.Abs(Time.timeScale)>0.0001f)
            {
                SdUtils.SetTimeScale(1f);
            }
            SdUtils.SetGameTimeScale(1f);

        }



        if (Utils.GetKeyDown(KeyCode.F8))
        {
            The.Players.Local.Increase(ResourceType.Crystal, 1000);
            The.Players.Local.Increase(ResourceType.Wood, 1000);
        }

        // Raises every local main building to the player's MaxTier, then unlocks and researches
        // all spells and monsters of that tier for the player's race.
        if (Utils.GetKeyDown(KeyCode.F9))
        {
            foreach (var slot in Slots)
            {
                if (slot.buildingSpawn != null
                    && slot.buildingSpawn.building != null && slot.buildingSpawn.building.buildingRole == BuildingRole.Main
                    && slot.buildingSpawn.building.attackable.player == The.Players.Local)
                {
                    slot.buildingSpawn.building.level = The.Players.Local.MaxTier;
                    slot.buildingSpawn.building.OnUpgrade();
                }
            }
            The.Players.Local.UnlockAll();
            The.Players.Local.ResearchSpells(TiersSetup.GetSpells(The.Players.Local.Race, The.Players.Local.MaxTier));
            The.Players.Local.ResearchMonsters(TiersSetup.GetMonsters(The.Players.Local.Race, The.Players.Local.MaxTier));
        }

        // Needs a living local hero; sets its MaxEnergy skill to 10 and its max HP to 1000000.
        if (Utils.GetKeyDown(KeyCode.F10, true) && Monster.IsAlive(The.Players.Local.Hero))
        {
           The.Players.Local.sessionPlayer.CurrentHeroSkillLevel[SkillKind.MaxEnergy] = 10;
            The.Players.Local.ApplySkills();
            The.Players.Local.Hero.attackable.SetMaxHpCinematic(1000000);
        }
        if (Utils.GetKeyDown(KeyCode.F10))
        {
            HP = 10000;
        }
        if (Utils.GetKeyDown(KeyCode.F11) && !GameEnded)
        {
            GameEndedWithCheats = true;
		}
        if (Utils.GetKeyDown(KeyCode.F11, true) && !GameEnded)
        {
            CollectAllResources();
            Session.FinishLevel(FinishState.Win, false);
        }
        // Sets difficulty to Insane, completes every level of the current campaign and wins.
        if (Utils.GetKeyDown(KeyCode.F11, true, true) && !GameEnded)
        {
            Session.sessionPlayer.DifficultyLevel = DifficultyLevel.Insane;
            foreach (LevelConfig config in Session.CurrentCampaignConfig.Levels)
            {
                Session.sessionPlayer.CompleteLevel(config);
            }
            Session.FinishLevel(FinishState.Win, false);
        }
        if (Utils.GetKeyDown(KeyCode.PageDown))
        {
            Session.sessionPlayer.AddExpUsingWisdom(Session.sessionPlayer.GetLeftExpTillLevelup());
        }
        if (Utils.GetKeyDown(KeyCode.Tab))
        {
            // Float compare with tolerance switches the camera scale between 1 and 2.
            if (Mathf.Abs(The.ui.CameraScale - 1) < 0.0001f)
            {
                The.ui.SetCameraScale(2);
            }
            else
            {
                The.ui.SetCameraScale(1);
            }
        }
        if (Utils.GetKeyDown(KeyCode.CapsLock) || Utils.GetKeyDown(KeyCode.Menu))
        {
            BottomPanel.GetInstance().ToggleVisibility();
        }
    }

    /// <summary>
    /// Returns null when spawning is refused or no prefab config exists. MonsterCount rises only
    /// after the unit exists. Spells and AI are wired before the AI starts, and the path is set
    /// after ManualStart.
    /// </summary>
    public Monster AddMonster(PlayerClass player, MonsterKind monsterKind, Node spawn = null, PathInfo path = null, bool idle = false, int? forceLevel = null, bool checkAllowSpawn = true, bool hero = false)
    {
        if (checkAllowSpawn && !IsSpawnAllowed(player))
            return null;

        // A forced level replaces the player's upgrade level for this kind.
        var level = forceLevel ?? player.GetMonsterUpgradeLevel(monsterKind);
        var monsterConfig = MonstersSetup.GetMonsterConfig(monsterKind);
        var monsterLevelConfig = MonstersSetup.GetMonsterLevelConfig(monsterKind, level);
        var prefabConfig = PrefabLibrary.GetMonsterPrefabConfig(monsterKind);
        Monster monster;
        monster = AddUnit(player, monsterKind, monsterLevelConfig, level, hero, spawn, idle);

        if (monster == null)
            return null;

        player.MonsterCount++;

        // The same AbstractAI is shared by the monster and its attackable.
        monster.attackable.ai = monster.ai = monster.GetComponent<AbstractAI>();
        monster.SpellContainer = new SpellContainer(monster.attackable, monster.animator, player);
        monster.SpellContainer.AddSpells(monsterConfig.SpellConfig, monsterKind, level, true, level);

        if (monsterConfig.DeathSpell != null)
        {
            monster.DeathSpellContainer.AddSpell(SpellsSetup.GetSpellLevelConfig(monsterConfig.DeathSpell.SpellKind, monsterKind, monsterConfig.DeathSpell, level), PrefabLibrary.GetSpellPrefabConfig(monsterConfig.DeathSpell.SpellKind), false);
        }

        // The AI receives its monster, attackable and spells before ManualStart.
        if (monster.ai != null)
        {
            monster.attackable.ai.ManualAwake();
            monster.ai.monster = monster;
            monster.ai.attackable = monster.attackable;
            monster.ai.SpellContainer = monster.SpellContainer;
        }
        // A missing default spell throws, except when a level is forced.
        if (monster.SpellContainer.DefaultSpell == null  &&  forceLevel == null) 
            throw new System.Exception(string.Format("Monster {0} has no default spell", monster.MonsterKind));

        // Remote peers configure their copy before the AI starts locally.
        if (NetworkLogic.IsNetworkGame())
		{
		    monster.networkView.RPC("ConfigureMonsterRPC", RPCMode.Others, Network.player, (int) monsterKind, level, monster.name, monster.graphTraveler.offset, false);
		}
        if (monster.ai != null)
        {
            monster.ai.enabled = true;
            monster.ai.ManualStart(idle);
            if (path != null)
                monster.ai.SetPath(path);
        }

		// Spawn sounds play only for the local player's monsters, at the monster's tier.
		if(player==The.Players.Local)
        	soundQueue.Add(prefabConfig.SpawnSounds.GetRandomSound(), monster.audio,TiersSetup.GetMonsterTier( The.Players.Local.Race,monsterKind));
        return monster;
    }

    /// <summary>
    /// Always returns true, so checkAllowSpawn never blocks a spawn.
    /// </summary>
    public bool IsSpawnAllowed(PlayerClass player)
    {
        return true;
    }

    /// <summary>
    /// Returns null without a prefab config. The name joins kind, player name and counter, so the
    /// twelfth unit ends in 12. Scale is the prefab scale times Lerp(1, UnitsScaleForPhones,
    /// PhoneK): a phone factor of 0.8 at PhoneK 0.5 gives 0.9.
    /// </summary>
    public Monster AddUnit(PlayerClass player, MonsterKind monsterKind, MonsterLevelConfig monsterConfig, int level, bool hero, Node spawn = null, bool idle = false)
    {
        var prefabConfig = PrefabLibrary.GetMonsterPrefabConfig(monsterKind);
        if (prefabConfig == null)
            return null;
        var monsterGo = ObjectPool.NetworkInstantiate(prefabConfig.transform);

        monsterNameGenerator++;
        var monster = monsterGo.GetComponent<Monster>();
        var unitName = "" + monsterKind + player.Name + monsterNameGenerator;
        monster.ConfigureComponents(player, monsterKind, monsterConfig, unitName, level, hero, spawn, idle);

        monster.transform.localScale = PrefabLibrary.GetMonsterPrefabConfig(monsterKind).transform.localScale*Mathf.Lerp(1,GlobalSetup.UnitsScaleForPhones,UI.PhoneK);
		
		return monster;
    }

    /// <summary>
    /// First match in buildingSpawns order, or null.
    /// </summary>
    public Building FindAnyBuilding(Player player, BuildingRole role)
    {
        foreach (var buildingSpawn in buildingSpawns)
        {
            if (buildingSpawn.building != null && buildingSpawn.building.attackable.player.player == player && buildingSpawn.building.buildingRole == role)
            {
                return buildingSpawn.building;
            }
        }
        return null;
    }

    /// <summary>
    /// First monster of the kind among the player's units in The.Cells, or null.
    /// </summary>
    public Monster FindAnyMonster(Player playerEnum, MonsterKind kind)
    {
        var player = The.Players.GetPlayer(playerEnum);
        foreach (Attackable attackable in The.Cells.GetAllUnitsForPlayer(player))
        {
            if (attackable.monster != null && attackable.monster.MonsterKind == kind)
            {
                return attackable.monster;
            }
        }
        return null;
    }

    /// <summary>
    /// Credits the amount directly to the local player as a one-entry GameResources.
    /// </summary>
    public void DropResource(ResourceType key, int amount, GraphPosition graphPosition, int dropIndex)
    {
        The.Players.Local.DropResourcesToPlayer(new GameResources() { {key, amount} });
    }

    void DropArtifact(ArtifactKind artifactKind, int level, GraphPosition position, int dropIndex)
    {
        Debug.Log("Drop " + artifactKind);
    }

    /// <summary>
    /// Nothing drops in cinematic mode. Each droppable artifact rolls Random.value against
    /// multiplier × max(0, level value): 1.5 × 0.2 gives 0.3, so rolls below 0.3 drop. dropIndex
    /// counts only successful drops.
    /// </summary>
    public void TryDropArtifacts(ArtifactsDropConfig dropConfig, GraphPosition position, int level)
    {
        if (The.ui.CinematicMode)
            return;
        int dropIndex = 0;
        foreach (var drop in dropConfig)
        {
            if (!CanDropArtifact(drop.Key)) continue;
            float k = Session.sessionPlayer.GetDropMultiplier();
            float chance = k * Mathf.Max(0, drop.Value.GetValue(Session.GetCurrentLevelIndex()));
            float val = UnityEngine.Random.value;
            if (val < chance)
            {
                DropArtifact(drop.Key, level, position, dropIndex);
                dropIndex++;
            }
        }
    }

    /// <summary>
    /// The artifact's race must match the session player's race, and ArtifactsSetup.Artifacts must
    /// hold an entry for the artifact.
    /// </summary>
    bool CanDropArtifact(ArtifactKind artifact)
    {
        return (Session.sessionPlayer.Race == ArtifactsSetup.Artifacts[artifact].Race && Session.sessionPlayer.CanDropArtifact(artifact));
    }

    void OnEnable()
    {
        Application.RegisterLogCallback(HandleLog);
    }

    /// <summary>
    /// Campaign progress is soft-saved before the log callback is removed and the game is shut
    /// down.
    /// </summary>
    void OnDestroy()
    {
        if(Session.GameType == GameType.Campaign)
            Session.SoftSave();
        Application.RegisterLogCallback(null);
        OnQuit();
        The.OnGameEnd();
    }


    void HandleLog(string logString, string stackTrace, LogType type)
    {
        if (type == LogType.Exception || type == LogType.Assert || type == LogType.Error)
        {
            // Errors, asserts and exceptions go to statistics and the UI log, except messages
            // containing these three network texts.
            if (!logString.Contains("because the networkView 'AllocatedID:") && !logString.Contains("not found during lookup")
                && !logString.Contains("Couldn't perform remote Network.Destroy"))
            {
                StatisticCollector.Error(type, logString, stackTrace, false);
                UI.Log(logString, string.Empty, false);
                UI.Log(stackTrace, string.Empty, false);
            }
        }

        switch (type)
        {
            case LogType.Error:
            case LogType.Assert:
            case LogType.Exception:
                Debug.LogError(logString);
                break;
            case LogType.Warning:
                Debug.LogWarning(logString);
                break;
            case LogType.Log:
                Debug.Log(logString);
                break;
            default:
                Debug.LogError(logString);
                break;
        }
    }

    /// <summary>
    /// For main buildings, returns the player's unlocked tier; a null player logs an error and
    /// returns the setup maximum. For other buildings, returns the maximum without campaign
    /// progress, the AI table for non-local players, and otherwise the smaller of the maximum and
    /// the unlocked level (max 5, unlocked 3 gives 3).
    /// </summary>
    public static int GetBuildingMaxLevelForMission(BuildingKind buildingKind, PlayerClass player)
    {
        int levelValue = BuildingsSetup.GetMaxLevel(buildingKind);
        if (BuildingsSetup.GetBuildingRole(buildingKind) == BuildingRole.Main)
        {
            if (player != null)
            {
                return CurrentUnlockedTierForScene(player);
            }
            Debug.LogError("player is null in GetBuildingMaxLevelForMission and buildingKind = " + buildingKind);
            return levelValue;

        }
        if (!UseCampaignProgress)
            return levelValue;
        if (player != The.Players.Local)
            return GetBuildingConstructionLevelForAI(buildingKind);
        return Mathf.Min(levelValue, player.sessionPlayer.GetBuildingUnlockedLevel(buildingKind));
    }

    static int CurrentUnlockedTierForScene(PlayerClass player)
    {
        var spells = TiersSetup.Spells[player.Race];
        var monsters = TiersSetup.Monsters[player.Race];
        return player.GetCurrentUnlockedTierForScene(monsters, spells);
    }

    public static bool UseCampaignProgress
    {
        get
        {
            // && binds tighter than ||: true in campaign, or in network games when
            // MultiplayerProgressFromCampaign is set.
            return (Session.GameType == GameType.Campaign ||
                    Session.GameType == GameType.Network && GlobalSetup.MultiplayerProgressFromCampaign);
        }
    }

    public static bool NeedConsole { get { return false; } }

    /// <summary>
    /// Main and None roles, and games without campaign progress, build at level 1; other players
    /// use the AI table.
    /// </summary>
    public static int GetBuildingConstructionLevel(BuildingKind buildingKind, PlayerClass player)
    {
        BuildingRole role = BuildingsSetup.GetBuildingRole(buildingKind);
        if (role == BuildingRole.Main || role == BuildingRole.None)
        {
            return 1;
        }
        if (!UseCampaignProgress)
            return 1;
        if (player != The.Players.Local)
            return GetBuildingConstructionLevelForAI(buildingKind);

        return BuildingConstructionLevelForHumanInCampaign(buildingKind, player);
    }

    static int BuildingConstructionLevelForHumanInCampaign(BuildingKind buildingKind, PlayerClass player)
    {
        // as for now all human buildings have level 1
        if (1 > BuildingsSetup.GetMaxLevel(buildingKind))
        {
            // Reached only when the setup maximum is below 1; that maximum is returned.
            Debug.LogError("To high building level for human " + buildingKind + " campaign " + Session.CurrentCampaignConfig.Campaign + " level = " + 1);
            return BuildingsSetup.GetMaxLevel(buildingKind);
        }
        return 1;
    }

    /// <summary>
    /// Reads the campaign's value for the current level index and caps it at the setup maximum with
    /// an error log, so 4 against a maximum of 3 gives 3. A missing entry logs and gives 1.
    /// </summary>
    static int GetBuildingConstructionLevelForAI(BuildingKind buildingKind)
    {
        lfloat value;
        if (Session.CurrentCampaignConfig.AiBuildingsConstructionLevel.TryGetValue(buildingKind, out value))
        {
            int val = value.GetIntValue(Session.GetCurrentLevelIndex());
            if (val > BuildingsSetup.GetMaxLevel(buildingKind))
            {
                Debug.LogError("To high building level for ai " + buildingKind + " campaign " + Session.CurrentCampaignConfig.Campaign + " level = " + val);
                return BuildingsSetup.GetMaxLevel(buildingKind);
            }
            return val;
        }
        
        Debug.LogError("No AiBuildingsConstructionLevel for " + buildingKind + " campaign " + Session.CurrentCampaignConfig.Campaign);
        return 1;
    }

    public void OnQuit()
    {
        if (Session.GameType == GameType.Network)
        {
            networkLogic.OnQuit();
        }
    }

    internal static void CollectAllResources()
    {
    }

    /// <summary>
    /// Seconds between StartGame and SetEndGameTime, in Time.time.
    /// </summary>
    public float GetGameDuration()
    {
        return GameEndedTime - GameStartedTime;
    }

    /// <summary>
    /// GameEnded stops the win and lose checks in Update and blocks unforced pauses.
    /// </summary>
    public void EndGame(FinishState gameFinishState)
    {
        Debug.Log("Ending game with state: " + gameFinishState);
		GameEnded = true;
		finishState = gameFinishState;
		SetEndGameTime();
    }

    public void SetEndGameTime()
    {
        GameEndedTime = Time.time;
    }

    public void LoadSceneDelayed(string sceneName, float delay)
    {
        StartCoroutine(LoadSceneDelayedCoroutine(sceneName, delay));
    }

    /// <summary>
    /// Checks the timer once per frame, then loads the scene.
    /// </summary>
    IEnumerator LoadSceneDelayedCoroutine(string sceneName, float delay)
    {
        var timer = new RealTimer(delay);
        while(!timer.IsEnded())
        {
            yield return null;
        }
        Session.LoadScene(sceneName);
    }

    /// <summary>
    /// HP 20 and damage 3 leave 17. The loss check runs at once, then the life display updates and
    /// the monster dies and is removed.
    /// </summary>
    public void OnDamage(Monster monster)
    {
        HP -= monster.config.FinishAttackDamage;
        CheckLose();
        WaveButton.SetLife(HP, Session.CurrentLevel.InitialHP);
        monster.OnDie();
        monster.Destroy();
    }

    void Lose()
    {
        // A network game ends for both through the server.
        if (NetworkLogic.IsNetworkGame())
        {
            networkLogic.SetLoser(The.Players.Local);
            return;
        }
        // Outside network games, the loss finishes the level directly.
        Session.FinishLevel(FinishState.Lose, false);
    }

}
