/*
 * Keeps the roster of one match: a dictionary of PlayerClass objects keyed by Player slot, plus
 * role fields that AddPlayer fills as players are added. DetectGameType works out the game type
 * from the loaded scene when none is set yet, then builds players. Skirmish players come from
 * CreateSkirmishPlayers and network players from CreateNetworkPlayers. CreatePlayers covers Dev
 * and Campaign and, for campaigns, ends with SetupPlayersForCampaignLevel. Every creation path
 * adds players, links the two main sides through Enemy, and only then calls FillEnemies on every
 * entry. Because slots are added with Dictionary.Add, Clear has to run before a roster is built
 * again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
#pragma warning disable 1717

public class Players
{
    /// <summary>
    /// Set to the player most recently added with PlayerControl.Human, whatever its slot; in a
    /// network match this can be Network1 or Network2.
    /// </summary>
    internal PlayerClass Local;
    internal PlayerClass Human;
    internal PlayerClass HumanAlly;
    internal PlayerClass Computer;
    internal PlayerClass ComputerAlly;
    internal PlayerClass Network1;
    internal PlayerClass Network2;
    internal PlayerClass Neutral;
    /// <summary>
    /// Keyed by slot. Dictionary.Add throws on a slot that is already present, so each slot can be
    /// added once between calls to Clear.
    /// </summary>
    internal Dictionary<Player, PlayerClass> players = new Dictionary<Player, PlayerClass>();

    /// <summary>
    /// Gives the network slot that is not Local. When Local is not Network1, including a Human-slot
    /// local player outside network play, this returns Network1, which may still be null.
    /// </summary>
    public PlayerClass RemotePlayer { get { return Local == Network1 ? Network2 : Network1; } }

    public void AddPlayer(PlayerClass player)
    {
        // Runs before the role fields are set, so adding a slot twice throws here and leaves the
        // earlier role references unchanged.
        players.Add(player.player, player);

        if (player.Control == PlayerControl.Human) Local = player;

        // Only the listed slots get a role field; Player.AgainstAll, which campaigns add, is
        // reachable only through the dictionary.
        switch(player.player)
        {
            case Player.Human: Human = player; break;
            case Player.Computer: Computer = player; break;
            case Player.HumanAlly: HumanAlly = player; break;
            case Player.ComputerAlly: ComputerAlly = player; break;
            case Player.Network1: Network1 = player; break;
            case Player.Network2: Network2 = player; break;
            case Player.Neutral: Neutral = player; break;
        }
    }

    public PlayerClass GetPlayer(Player player)
    {
        // The indexer throws KeyNotFoundException for a slot that was never added, unlike the
        // NetworkPlayer overload, which returns null.
        return players[player];
    }

    public PlayerClass GetPlayer(NetworkPlayer networkPlayer)
    {
        // Linear scan that returns the first player whose NetworkPlayer compares equal, or null
        // when none does.
        foreach(var kv in players)
        {
            if (kv.Value.NetworkPlayer == networkPlayer)
                return kv.Value;
        }

        return null;
    }

    public void DetectGameType()
    {
        // Inference only runs when nothing has chosen a game type yet; an already set type is
        // kept, and only the player creation below applies.
        if (Session.GameType == GameType.None)
        {
            LevelConfig campaignLevelConfig = null;
            Campaign campaign = Campaign.None;
            // Campaigns are searched in dictionary order, and within each the levels in list
            // order; the first level whose Scene equals the loaded scene name wins. The inner
            // break stops the level scan, and the outer one stops the campaign scan once a level
            // is found.
            foreach (var item in CampaignSetup.Campaigns.Values)
            {
                foreach (var levelConfig in item.Levels)
                {
                    if (levelConfig.Scene == Application.loadedLevelName)
                    {
                        campaignLevelConfig = levelConfig;
                        break;
                    }
                }
                if (campaignLevelConfig != null)
                {
                    campaign = item.Campaign;
                    break;
                }
            }
            if (campaignLevelConfig == null)
            {
                bool isSkirmish = false;
                foreach (var skirmishScene in MultiplayerSetup.ScenesSets[MultiplayerKind.Skirmish])
                {
                    // The static object.Equals compares the two strings by value.
                    if (Equals(skirmishScene, Application.loadedLevelName))
                    {
                        isSkirmish = true;
                        break;
                    }
                }
                if (isSkirmish)
                {
                    Session.GameType = GameType.Skirmish;
                    // Skirmish players are built right here from the setup defaults under the name
                    // "Human"; the check at the end skips Skirmish so they are not added a second
                    // time.
                    CreateSkirmishPlayers(SkirmishSetup.HumanRace, SkirmishSetup.AIRace, "Human", SkirmishSetup.DefaultDifficultyLevel);
                }
                else
                {
                    // Any scene that is neither a campaign level nor a skirmish scene is treated
                    // as a development scene.
                    Session.GameType = GameType.Dev;
                }
            }
            else
            {
                Session.GameType = GameType.Campaign;
                Session.CurrentLevel = campaignLevelConfig;
                // For a campaign scene loaded directly, the stored save is reused with its
                // campaign switched, or a default save for that campaign is created. The DevSetup
                // difficulty then overrides the save's difficulty, and the level is unlocked so it
                // counts as reachable.
                Session.sessionPlayer = Session.LoadSave(false);
                if (Session.sessionPlayer == null)
                {
                    Session.sessionPlayer = SessionPlayer.CreateDefaultSave(campaign);
                }
                else
                {
                    Session.sessionPlayer.ChangeCampaign(campaign);
                }
                Session.sessionPlayer.DifficultyLevel = DevSetup.DifficultyLevel;
                Session.sessionPlayer.UnlockLevel(campaignLevelConfig);
            }
        }

        // Skirmish and Network rosters come from their own creation methods, so only Campaign and
        // Dev reach CreatePlayers; for any other type CreatePlayers logs an error and returns.
        if (Session.GameType != GameType.Skirmish && Session.GameType != GameType.Network)
        {
            CreatePlayers();
        }
    }

    /// <summary>
    /// Needs the Human and Computer players of The.Players to exist already; CreatePlayers calls it
    /// after adding them. The clears run after the campaign's initial hero spells and researched
    /// spells are applied, and before the level's additional lists, so the level's additional
    /// entries survive them.
    /// </summary>
    public void SetupPlayersForCampaignLevel()
    {
        var humanPlayer = The.Players.Human;
        var computerPlayer = The.Players.Computer;

        var levelConfig = Session.CurrentLevel;

        foreach (var kv in Session.CurrentCampaignConfig.InitialHumanPlayer.SessionProgress.HeroSpellLevel)
        {
            // Each initial hero spell is written both to the human's session save and to the
            // current scene.
            humanPlayer.sessionPlayer.UnlockSpellRaw(kv.Key, kv.Value);
            humanPlayer.UnlockSpellForScene(kv.Key, kv.Value);
        }

        humanPlayer.ResearchSpells(Session.CurrentCampaignConfig.ResearchedSpells);

        if (levelConfig.OnlyAdditionalMonsters)
        {
            humanPlayer.MonsterLevel.Clear();
        }

        if (levelConfig.OnlyAdditionalSpells)
        {
            humanPlayer.HeroSpellLevel.Clear();
        }

        if (levelConfig.AdditionalUnlockedMonsters != null)
        {
            humanPlayer.UnlockMonstersForScene(levelConfig.AdditionalUnlockedMonsters);
        }
        if (levelConfig.AdditionalResearchedMonsters != null)
        {
            humanPlayer.ResearchMonsters(levelConfig.AdditionalResearchedMonsters);
        }
        if (levelConfig.AdditionalUnlockedSpells != null)
        {
            humanPlayer.UnlockSpellsForScene(levelConfig.AdditionalUnlockedSpells);
        }
        if (levelConfig.AdditionalResearchedSpells != null)
        {
            humanPlayer.ResearchSpells(levelConfig.AdditionalResearchedSpells);
        }

        // The computer researches only the keys here; the levels of these spells were already set
        // in CreatePlayers.
        if (Session.CurrentLevel.AdditionalComputerSpells != null)
        {
            foreach (var kv in Session.CurrentLevel.AdditionalComputerSpells)
            {
                computerPlayer.ResearchSpell(kv.Key);
            }
        }
    }

    /// <summary>
    /// Collects type-specific data into the locals below, then builds the human and computer pair
    /// in one shared tail, so both game types get the same Enemy linking and FillEnemies pass.
    /// </summary>
    public void CreatePlayers()
    {
        SessionPlayer humanPlayerData = null;
        SessionPlayer computerPlayerData = null;
        GameResources humanStartResources = null;
        GameResources computerStartResources = null;

        Player humanPlayer = Player.None;
        Player computerPlayer = Player.None;

        PlayerControl humanControl = PlayerControl.None;
        PlayerControl computerControl = PlayerControl.None;

        // Each enemies list names one side's players and is handed to the opposite side as its
        // enemy list: the human receives computerEnemies, and the computer receives humanEnemies.
        var humanEnemies = new List<Player>();
        var computerEnemies = new List<Player>();

        var humanAllies = new List<Player>() { Player.HumanAlly };
        var computerAllies = new List<Player>() { Player.ComputerAlly };


        // Passed as the last PlayerClass argument: false for Dev games, true for Campaign games.
        var dev = false;

        switch (Session.GameType)
        {
            case GameType.Dev:
                {
                    // A NativeScenario component in the scene supplies either player when it has
                    // one; otherwise the DevSetup player is used. The human's copy also becomes
                    // Session.sessionPlayer.
                    var nativeScenario = UnityEngine.Object.FindObjectOfType(typeof(NativeScenario)) as NativeScenario;
                    if (nativeScenario != null && nativeScenario.HumanPlayer != null)
                    {
                        humanPlayerData = Session.sessionPlayer = nativeScenario.HumanPlayer.Clone(Campaign.None);
                    }
                    else
                    {
                        humanPlayerData = Session.sessionPlayer = DevSetup.HumanPlayer.Clone(Campaign.None);
                    }
                    if (nativeScenario != null && nativeScenario.ComputerPlayer != null)
                    {
                        computerPlayerData = nativeScenario.ComputerPlayer.Clone(Campaign.None);
                    }
                    else
                    {
                        computerPlayerData = DevSetup.ComputerPlayer.Clone(Campaign.None);
                    }

                    humanStartResources = new GameResources(DevSetup.InitialResources);
                    computerStartResources = new GameResources(DevSetup.InitialResources);

                    humanPlayer = Player.Human;
                    computerPlayer = Player.Computer;
                    humanControl = PlayerControl.Human;
                    computerControl = PlayerControl.Computer;

                    computerEnemies.Add(computerPlayer);
                    humanEnemies.Add(humanPlayer);

                    humanPlayerData.Name = "Human";
                    computerPlayerData.Name = "Computer";
                }
                break;
            case GameType.Campaign:
                {
                    dev = true;
                    humanPlayerData = Session.sessionPlayer;
                    // The hero monster and race are always reset from the campaign's initial
                    // player. The level's own Human entry is then merged on top, so level data can
                    // still change them.
                    humanPlayerData.HeroMonster = CampaignSetup.Campaigns[Session.CurrentCampaignConfig.Campaign].InitialHumanPlayer.HeroMonster;
                    humanPlayerData.Race = CampaignSetup.Campaigns[Session.CurrentCampaignConfig.Campaign].InitialHumanPlayer.Race;

                    if (Session.CurrentLevel.Players.ContainsKey(Player.Human))
                    {
                        humanPlayerData.Merge(Session.CurrentLevel.Players[Player.Human]);
                    }

                    if (Session.CurrentLevel.Players.ContainsKey(Player.Computer))
                    {
                        // The level's computer entry takes priority and is cloned for the current
                        // campaign; otherwise the campaign's default computer is used.
                        computerPlayerData = Session.CurrentLevel.Players[Player.Computer].Clone(Session.CurrentCampaignConfig.Campaign);
                    }
                    else
                    {
                        computerPlayerData = Session.CurrentCampaignConfig.DefaultPlayers[Player.Computer].Clone();
                    }

                    computerPlayerData.CheckHero();

                    var monsterAddLevel = Session.sessionPlayer.GetMonsterAddLevel();

                    // Hero level is the campaign's per-level value plus the save's monster add
                    // level: a table value of 5 with an add level of 2 gives 7.
                    var computerHeroLevel = CampaignAiSetup.ComputerHeroLevel[Session.CurrentCampaignConfig.Campaign].GetIntValue(Session.GetCurrentLevelIndex()) + monsterAddLevel;
                    computerPlayerData.HeroLevel[computerPlayerData.HeroMonster] = computerHeroLevel;

                    var tier = CampaignAiSetup.ComputerSkirmishAiMaxTier[Session.CurrentCampaignConfig.Campaign].GetIntValue(Session.GetCurrentLevelIndex());
                    // The computer's spells are rebuilt from scratch: every spell of the race up
                    // to the tier, unless the level disables it, is added at the hero level.
                    computerPlayerData.HeroSpellLevel.Clear();
                    foreach (SpellKind spellKind in TiersSetup.GetSpells(computerPlayerData.Race, tier))
                    {
                        if (!Session.CurrentLevel.ComputerDisabledSpells.Contains(spellKind))
                        {
                            computerPlayerData.HeroSpellLevel.Add(spellKind, computerPlayerData.HeroLevel[computerPlayerData.HeroMonster]);
                        }
                    }

                    if (Session.CurrentLevel.AdditionalComputerSpells != null)
                    {
                        foreach (var kv in Session.CurrentLevel.AdditionalComputerSpells)
                        {
                            // Additional spells fill only the gaps, so a tier spell keeps the hero
                            // level: with Fireball already at 7, an additional Fireball at 3
                            // leaves it at 7.
                            if (!computerPlayerData.HeroSpellLevel.ContainsKey(kv.Key))
                            {
                                computerPlayerData.HeroSpellLevel.Add(kv.Key, Session.CurrentLevel.AdditionalComputerSpells[kv.Key]);
                            }
                        }
                    }

                    // Only logs for a Race value outside the listed ones; it changes nothing.
                    switch (computerPlayerData.Race)
                    {
                        case Race.None:
                            break;
                        case Race.Human:
                            break;
                        case Race.Nature:
                            break;
                        case Race.Aliens:
                            break;
                        case Race.Neutral:
                            break;
                        default:
                            Debug.LogError("ArgumentOutOfRangeException()");
                            break;
                    }

                    var monsters = TiersSetup.GetMonsters(computerPlayerData.Race, tier);
                    foreach (var monsterKind in monsters)
                    {
                        computerPlayerData.MonsterLevel.Add(monsterKind, The.gameLogic.DetectMonsterLevel(Session.CurrentCampaignConfig.Campaign, Player.Computer, monsterKind, Session.GetCurrentLevelIndex()));
                    }

                    // Per-level resources for a side win; otherwise the campaign's resource curve
                    // is evaluated at the current level index.
                    if (Session.CurrentLevel.InitialResources != null && Session.CurrentLevel.InitialResources.ContainsKey(Player.Human))
                    {
                        humanStartResources = new GameResources(Session.CurrentLevel.InitialResources[Player.Human]);
                    }
                    else
                    {
                        humanStartResources = new GameResources(Session.CurrentCampaignConfig.HumanInitialResources.MakeLevel(Session.GetCurrentLevelIndex()));
                    }

                    if (Session.CurrentLevel.InitialResources != null && Session.CurrentLevel.InitialResources.ContainsKey(Player.Computer))
                    {
                        computerStartResources = new GameResources(Session.CurrentLevel.InitialResources[Player.Computer]);
                    }
                    else
                    {
                        computerStartResources = new GameResources(Session.CurrentCampaignConfig.ComputerInitialResources.MakeLevel(Session.GetCurrentLevelIndex()));
                    }

                    humanPlayer = Player.Human;
                    computerPlayer = Player.Computer;
                    humanControl = PlayerControl.Human;
                    computerControl = PlayerControl.Computer;

                    // In campaigns, each side's list also holds its ally and AgainstAll, so both
                    // main players treat AgainstAll as hostile.
                    computerEnemies = new List<Player>() { Player.Computer, Player.ComputerAlly, Player.AgainstAll };
                    humanEnemies = new List<Player>() { Player.Human, Player.HumanAlly, Player.AgainstAll };

                    humanPlayerData.Name = "Human";
                    computerPlayerData.Name = "Computer";
                    var humanAlly = PlayerClass.AutoMerge(Player.HumanAlly, Session.CurrentCampaignConfig.DefaultPlayers, Session.CurrentLevel.Players);
                    // The extra campaign players are added before the two main ones, all
                    // computer-controlled with empty resources. The human ally shares the
                    // computer's enemy list, and the computer ally shares the human's.
                    AddPlayer(new PlayerClass(humanAlly, PlayerControl.Computer, Player.HumanAlly, new GameResources(), Color.red, (new List<Player>() { Player.Human }), computerEnemies, true));

                    var computerAlly = PlayerClass.AutoMerge(Player.ComputerAlly, Session.CurrentCampaignConfig.DefaultPlayers, Session.CurrentLevel.Players);
                    AddPlayer(new PlayerClass(computerAlly, PlayerControl.Computer, Player.ComputerAlly, new GameResources(), Color.red, (new List<Player>() { Player.Computer }), humanEnemies, true));

                    var againstAll = PlayerClass.AutoMerge(Player.AgainstAll, Session.CurrentCampaignConfig.DefaultPlayers, Session.CurrentLevel.Players);
                    // AgainstAll has no allies and counts the four other fighting slots as
                    // enemies, while Neutral below has neither allies nor enemies.
                    AddPlayer(new PlayerClass(againstAll, PlayerControl.Computer, Player.AgainstAll, new GameResources(), Color.red, (new List<Player>()), (new List<Player>() { Player.Human, Player.Computer, Player.ComputerAlly, Player.HumanAlly }), true));

                    var neutral = PlayerClass.AutoMerge(Player.Neutral, Session.CurrentCampaignConfig.DefaultPlayers, Session.CurrentLevel.Players);
                    AddPlayer(new PlayerClass(neutral, PlayerControl.Computer, Player.Neutral, new GameResources(), Color.red, (new List<Player>()), (new List<Player>()), true));


                    break;
                }
            default:
                Debug.LogError("Unsupported game type " + Session.GameType);
                return;
        }

        var human = new PlayerClass(humanPlayerData, humanControl, humanPlayer, humanStartResources, Color.green, humanAllies, computerEnemies, dev);
        var computer = new PlayerClass(computerPlayerData, computerControl, computerPlayer, computerStartResources, Color.red, computerAllies, humanEnemies, dev);

        // Enemy is set both ways before the players are added, so each main player points at the
        // other from the start.
        human.Enemy = computer;
        computer.Enemy = human;
        AddPlayer(human);
        AddPlayer(computer);

        // Runs only after every player of this match is in the dictionary, so each FillEnemies
        // call sees the full roster. It iterates The.Players.players, not this instance's own
        // field.
        foreach (var k in The.Players.players)
        {
            k.Value.FillEnemies();
        }

        if (Session.GameType == GameType.Campaign)
        {
            // A failure in the level setup is logged instead of thrown, so the created players
            // remain in place.
            try
            {
                SetupPlayersForCampaignLevel();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
    }

    /// <summary>
    /// Clears each player, then empties the dictionary. The role fields keep their old references
    /// until the next AddPlayer replaces them.
    /// </summary>
    public void Clear()
    {
        foreach (var player in players)
        {
            player.Value.Clear();
        }
        players.Clear();

        if (Session.sessionPlayer != null)
        {
            Session.sessionPlayer.player = null;
        }
    }

    /// <summary>
    /// Race.None and DifficultyLevel.None fall back to the SkirmishSetup defaults. The resolved
    /// difficulty also selects both starting resource tables, so None reads the default
    /// difficulty's entries.
    /// </summary>
    public void CreateSkirmishPlayers(Race localRace, Race computerRace, string localName, DifficultyLevel difficultyLevel)
    {
        var humanAllies = new List<Player>() { Player.HumanAlly };
        var computerAllies = new List<Player>() { Player.ComputerAlly };

        var dif = difficultyLevel;
        if (dif == DifficultyLevel.None)
        {
            dif = SkirmishSetup.DefaultDifficultyLevel;
        }
        var humanProgress = new InitialProgress().Clone(Campaign.None);
        var computerProgress = new InitialProgress().Clone(Campaign.None);
        humanProgress.Name = localName;
        computerProgress.Name = "Computer";
        humanProgress.DifficultyLevel = dif;
        humanProgress.SetSkirmishOrMultiplayerRace(localRace != Race.None ? localRace : SkirmishSetup.HumanRace, true);
        computerProgress.SetSkirmishOrMultiplayerRace(computerRace != Race.None ? computerRace : SkirmishSetup.AIRace, false);

        GameResources humanStartResources = new GameResources(SkirmishSetup.InitialHumanResources[dif]);
        GameResources computerStartResources = new GameResources(SkirmishSetup.InitialComputerResources[dif]);

        var localPlayer = Player.Human;
        var remotePlayer = Player.Computer;

        var computerEnemies = new List<Player>() { remotePlayer };
        var humanEnemies = new List<Player>() { localPlayer };

        // The local human's progress becomes the session player, as in the other creation paths.
        Session.sessionPlayer = humanProgress;

        var human = new PlayerClass(humanProgress, PlayerControl.Human, localPlayer, humanStartResources, Color.green, humanAllies, computerEnemies, false);
        var computer = new PlayerClass(computerProgress, PlayerControl.Computer, remotePlayer, computerStartResources, Color.red, computerAllies, humanEnemies, false);

        human.Enemy = computer;
        computer.Enemy = human;
        AddPlayer(human);
        AddPlayer(computer);

        foreach (var k in The.Players.players)
        {
            k.Value.FillEnemies();
        }
    }

    /// <summary>
    /// The server always takes Network1 and the client Network2. Each side builds itself as the
    /// human-controlled local player and the other side as a Network-controlled player.
    /// </summary>
    public void CreateNetworkPlayers(Race localRace, string localName, bool localIsServer)
    {
        Debug.Log("!!!!!!! CreateNetworkPlayers");

        Player localPlayer = localIsServer ? Player.Network1 : Player.Network2;
        Player remotePlayer = localIsServer ? Player.Network2 : Player.Network1;

        PlayerControl localControl = PlayerControl.Human;
        PlayerControl remoteControl = PlayerControl.Network;

        SessionPlayer session;
        bool dev;

        // With campaign progress enabled, the stored progress is used, or a default human-campaign
        // save when there is none. The race and campaign group are then forced for multiplayer;
        // otherwise a fresh progress object is used.
        if (GlobalSetup.MultiplayerProgressFromCampaign)
        {
            dev = true;
            session = SessionPlayer.LoadProgress();
            if (session == null)
            {
                Debug.Log("CreateDefaultSave");
                session = SessionPlayer.CreateDefaultSave(Campaign.HumanCampaign);
            }
            session.SetRace(localRace);
            session.CurrentCampaignGroup = CampaignGroup.SteamDefense;
        }
        else
        {
            dev = false;
            session = new InitialProgress().Clone(Campaign.None);
            session.SetSkirmishOrMultiplayerRace(localRace, true);
        }

        session.Name = localName;

        var startResources = new GameResources(MultiplayerSetup.InitialResources);

        Session.sessionPlayer = session;

        // Neither network player has allies, and each lists only the other slot as an enemy.
        var local = new PlayerClass(session, localControl, localPlayer, startResources, Color.green, new List<Player>(), new List<Player>() { remotePlayer }, dev);

        // The remote side starts as a fresh progress named "(Unknown)" with the same starting
        // resources as the local side.
        var remoteSession = new InitialProgress().Clone(Campaign.None);
        remoteSession.Name = "(Unknown)";
        var remoteStartResources = new GameResources(MultiplayerSetup.InitialResources);
        var remote = new PlayerClass(remoteSession, remoteControl, remotePlayer, remoteStartResources, Color.red, new List<Player>(), new List<Player>() { localPlayer }, dev);

        local.Enemy = remote;
        remote.Enemy = local;

        AddPlayer(local);
        AddPlayer(remote);

        foreach (var k in The.Players.players)
        {
            k.Value.FillEnemies();
        }
    }
}
