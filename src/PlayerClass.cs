/*
 * Tracks one player's match state on top of a persistent SessionPlayer profile, whose levels
 * become scene unlock tables. Research of monsters and hero spells is gated by tier, which is the
 * main building's level. Research creates spells in the build and hero spell containers and
 * records timing used for progress bars. Gold is read and spent through the session profile, while
 * wood and crystal go through a ProtectedResources store. The hero is spawned and replaced here,
 * and smoothed damage, economy and loss statistics feed the Losing* comparisons against Enemy. The
 * constructor creates the research tables and containers every research call uses; FillEnemies
 * syncs unlocks, and OnGameStart finds the main building that tier checks read.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class PlayerClass : IGameResources {
	/// <summary>
	/// Persistent profile for this player; the constructor links it back to this object and gives
	/// it a fresh GameInfo for this match's statistics.
	/// </summary>
	internal SessionPlayer sessionPlayer;
	
	internal Race Race;
	internal Player player;
	internal Color Color;
	internal PlayerControl Control;
	internal bool Ready;
	
	// available monsters depending on level and monster tier, null if not available
	internal Dictionary<MonsterKind, pint> MonsterLevel = new Dictionary<MonsterKind, pint>();

	/// <summary>
	/// Hero spell kind to the level unlocked for this scene; research checks treat a present key as
	/// unlocked, and UnlockSpellForScene only ever raises the stored level.
	/// </summary>
	internal Dictionary<SpellKind, pint> HeroSpellLevel = new Dictionary<SpellKind, pint>();

	/// <summary>
	/// Resources produced during the last frame, paired with that frame's length in seconds below;
	/// their ratio is the per-second generation speed.
	/// </summary>
	internal ResourceSpeed ResourceGeneratedLastFrame;
	internal float ResourceGeneratedLastFrameLegth;
	/// <summary>
	/// Carries fractional wood and crystal between GenerateResources calls, so only whole units are
	/// paid out and the remainder waits for the next call.
	/// </summary>
	internal ResourceSpeed ResourceAccumulator;

	internal PlayerGraph HeroGraph; // graph indexes for player's hero
	internal PlayerGraph MobGraph;
	internal Monster Hero; // player's hero
	/// <summary>
	/// Receives the hero when ManualUpdate sees it die, while Hero goes back to null so AddHero can
	/// spawn a new one.
	/// </summary>
	internal Monster OldHero;

	// collection of all possible spells hero could research with the needed spellLevels
	private SpellContainer heroSpells;
	/// <summary>
	/// Spells cast with no caster through CastWithoutCaster; each kind is created on its first use.
	/// </summary>
	private SpellContainer specialSpells;
	/// <summary>
	/// Monsters whose research was started or finished; this class only adds to the set.
	/// </summary>
	private HashSet<MonsterKind> researchedMonsters = new HashSet<MonsterKind>();
	/// <summary>
	/// Spells whose research was started or finished; PreResearchSpell puts a spell into heroSpells
	/// without listing it here.
	/// </summary>
	private List<SpellKind> researchedSpells = new List<SpellKind>();

	// resources of a player
	internal ProtectedResources Resources;

	//
	// Building settings
	//
	internal SpellContainer UnitBuildContainer;
	
	
	//
	// Startup / Main functions
	//	
	internal string Name;
	/// <summary>
	/// Single opponent read by the Losing* properties; it must be set before they are used.
	/// </summary>
	internal PlayerClass Enemy;
	/// <summary>
	/// Filled by FillEnemies from every player marked in the enemies table.
	/// </summary>
	internal PlayerClass[] Enemies;

	internal bool UseCampaignProgress;

	/// <summary>
	/// Frame countdown read by ManualUpdate; once it is zero, a hero flagged as moved manually is
	/// stopped.
	/// </summary>
	private int moveHeroFlame;
	/// <summary>
	/// Gold tallied against the level's drop limit by DropGold.
	/// </summary>
	internal int GoldDropped;
	/// <summary>
	/// Experience already granted in this level, capped by the mission limit in AddExpForKill.
	/// </summary>
	private int ExpCollectedInLevel;

	/// <summary>
	/// Highest tier; IsAllowedToResearchTier refuses an upgrade once the main building level
	/// reaches it.
	/// </summary>
	public int MaxTier {
		get { return 4; }
	}
	
	/// <summary>
	/// Order matters here: the research tables and spell containers are created before ApplySkills,
	/// which rebuilds hero spell configs through ApplySpellConfigs. Hero is still null at that
	/// point, so only spell configs are touched.
	/// </summary>
	public PlayerClass(SessionPlayer _sessionPlayer, PlayerControl _control, Player _player, GameResources initialResources, Color _color, List<Player> _friends, List<Player> _enemies, bool useCampaignProgress)
	{
		UseCampaignProgress = useCampaignProgress;
		_sessionPlayer.CheckHero();
                sessionPlayer = _sessionPlayer;
                sessionPlayer.player = this;
                sessionPlayer.gameInfo = new GameInfo();
                Name = sessionPlayer.Name;
                Race = sessionPlayer.Race;
                Control = _control;
                player = _player;
                Resources = new ProtectedResources(initialResources);
                Color = _color;

                // A missing race is only logged; construction carries on with Race.None.
                if (Race == Race.None) Debug.LogWarning("Race is not set in CampaignSetup! Control: " + Control + ". Level:" + Session.GetCurrentLevelName());

                // Keyed by kind, then by the enum value cast to int. The research methods add to
                // these with Dictionary.Add, which throws on a key already present, so they check
                // the researched sets first.
                endResearchTime = new Dictionary<KindKind, Dictionary<int, float>> { { KindKind.Monster, new Dictionary<int, float>() }, { KindKind.Spell, new Dictionary<int, float>() } };
                totalResearchTime = new Dictionary<KindKind, Dictionary<int, float>> { { KindKind.Monster, new Dictionary<int, float>() }, { KindKind.Spell, new Dictionary<int, float>() } };

                // Fresh unlock tables, filled later by UpdateUnlocked and the UnlockXForScene
                // methods.
                MonsterLevel = new Dictionary<MonsterKind, pint>();
                HeroSpellLevel = new Dictionary<SpellKind, pint>();
                UnitBuildContainer = new SpellContainer(null, null, this);
                heroSpells = new SpellContainer(null, null, this);
                specialSpells = new SpellContainer(null, null, this);
                ResourceGeneratedLastFrame = new ResourceSpeed();
                ResourceAccumulator = new ResourceSpeed();

                lastAverageDamageCalcTime = Time.time;
                AverageDeadCost = new ResourceSpeed();

                // build friend and enemy dict
                friends = new bool[9];
                // Both tables have nine slots indexed by the Player enum value. The player's own
                // slot is marked friendly, so FillEnemies leaves this player out unless _enemies
                // lists it.
                enemies = new bool[9];
                friends[(int)_player] = true;
                foreach (Player p in _friends) friends[(int)p] = true;
                foreach (Player p in _enemies) enemies[(int)p] = true;

                ApplySkills();
        }

	/// <summary>
	/// Brings the scene unlock tables up to the session profile's levels, runs campaign auto
	/// research, and makes sure every researched spell has an instance in heroSpells.
	/// </summary>
	public void UpdateUnlocked()
	{
		// Only missing or different levels are copied. UnlockMonsterForScene keeps the larger
		// value, so a session level below the scene's leaves the scene level as it is.
		foreach (var x in sessionPlayer.MonsterLevel) {
			if (!MonsterLevel.ContainsKey(x.Key) || MonsterLevel[x.Key] != x.Value) {
				UnlockMonsterForScene(x.Key, x.Value);
			}
		}
		foreach (var x in sessionPlayer.HeroSpellLevel) {
			if (!HeroSpellLevel.ContainsKey(x.Key) || HeroSpellLevel[x.Key] != x.Value) {
				UnlockSpellForScene(x.Key, x.Value);
			}
		}
                // Runs before the pass below, so a spell it researches is already in heroSpells
                // when that pass looks for it.
                AutoresearchUnlockedInCampaign();

                // Network-controlled players skip this pass. For the rest, any researched spell
                // without an instance gets one built at its current level. HeroSpellLevel[x] has a
                // key here because ResearchSpell records only spells that already have a level.
                if (Control != PlayerControl.Network) {
                        if (researchedSpells != null) {
                                foreach (var x in researchedSpells) {
                                        bool needToAdd = true;
                                        foreach (var s in heroSpells.allSpells) {
                                                if (s.spellKind == x) {
                                                        needToAdd = false;
                                                        break;
                                                }
                                        }
                                        if (needToAdd) {
                                                SpellPrefabConfig spellPrefabConfig = PrefabLibrary.GetSpellPrefabConfig(x);
                                                var spellLevelConfig = GetHeroSpellLevelConfig(x, HeroSpellLevel[x], GetHeroLevelSpecial());
                                                heroSpells.AddSpell(spellLevelConfig, spellPrefabConfig, false);
                                        }
                                }
                        }
                }
	}

    /// <summary>
    /// Builds the level config from the spell's setup, then adds every parameter that a working
    /// artifact defines for this spell, each evaluated at that artifact's level. When the spell
    /// takes its cooldown from a skill, shots per minute come from that skill's value. monsterLevel
    /// comes from GetHeroLevelSpecial, so it is the hero level only for the local campaign player.
    /// </summary>
    private SpellLevelConfig GetHeroSpellLevelConfig(SpellKind spell, int level, int? monsterLevel) {
        var conf = SpellsSetup.GetSpellConfig(spell);
        var spellLevelConfig = conf.MakeLevel(level, monsterLevel);
        var artifacts = sessionPlayer.GetWorkingArtifacts();
        foreach (var item in artifacts) {
            foreach (var arps in item.Config.SpellParams) {
                if (arps.Key == spell) {
                    foreach (var arp in arps.Value) {
                        float value = arp.Value.GetValue((int)item.Level);
                        spellLevelConfig.AddParam(arp.Key, value);
                    }
                }
            }
        }
        if (conf.CooldownFromSkill != SpellSkillKind.None)
            spellLevelConfig.SetShotPerMinute(sessionPlayer.GetSkillValue(conf.CooldownFromSkill));
        return spellLevelConfig;
    }

    /// <summary>
    /// Only a human player's containers report to the bottom panel; others get a null listener.
    /// </summary>
    public void SetListeners()
	{
		UnitBuildContainer.SetListener(Control == PlayerControl.Human ? BottomPanel.GetInstance() : null);
		heroSpells.SetListener(Control == PlayerControl.Human ? BottomPanel.GetInstance() : null);
	}

	/// <summary>
	/// Needs buildings to exist: it looks up the main building that GetCurrentTier reads, then runs
	/// the tier hooks so campaign auto research sees the right tier.
	/// </summary>
	public void OnGameStart()
	{
		Main = The.gameLogic.FindAnyBuilding(player, BuildingRole.Main);
		OnResearchedTier();
		sessionPlayer.OnGameStart();
	}

	/// <summary>
	/// Picks up a main building if none was found at game start; once Main is set, a later main
	/// building does not replace it.
	/// </summary>
	public void OnBuildingConstructionDone(Building building)
	{
		if (Main == null && building.buildingRole == BuildingRole.Main) {
			Main = building;
		}
	}

	/// <summary>
	/// A tier upgrade in progress is the main building being built or upgraded.
	/// </summary>
	public bool IsTierReserching()
	{
		if (Main == null) return false;
		return Main.IsConstructionOrUpgrading();
	}

	/// <summary>
	/// Sets the tier directly, with no cost or upgrade time, and runs the tier hooks; without a
	/// main building nothing happens.
	/// </summary>
	public void SetResearchedTierRaw(int number)
	{
		if (Main != null) {
				Main.level = number;
				OnResearchedTier();
		}
	}

	public void OnBuildingUpgradeDone(Building building)
	{
		if (building == Main) {
			OnResearchedTier();
		}
	}

	private void OnResearchedTier()
	{
		The.gameLogic.gui.NotifyResearchedTier();
		AutoresearchUnlockedInCampaign();
	}

	/// <summary>
	/// In a campaign with auto research allowed, researches for free every monster and spell of the
	/// current tier that passes IsAvailableForResearch; monsters also need a prefab. Only the
	/// current tier's lists are scanned.
	/// </summary>
	private void AutoresearchUnlockedInCampaign()
	{
		// do only in campaign
		if (Session.GameType == GameType.Campaign) {
			if (GlobalSetup.AllowAutoResearchUnits) {
				foreach (MonsterKind x in TiersSetup.GetMonsters(Race, GetCurrentTier())) {
					if (IsAvailableForResearch(x) && PrefabLibrary.ContainsMonster(x)) {
						ResearchMonster(x, false);
					}
				}
				foreach (SpellKind x in TiersSetup.GetSpells(Race, GetCurrentTier())) {
					if (IsAvailableForResearch(x)) {
						ResearchSpell(x, false);
					}
				}
			}
		}
	}

	/// <summary>
	/// Per-frame step: notices the hero's death, lets both containers cast queued spells, and runs
	/// the move countdown. The zero check comes before the decrement, so a countdown of 2 stops the
	/// hero on the third call.
	/// </summary>
	public void ManualUpdate()
	{
		if (Hero != null) {
			// A dead hero moves to OldHero and Hero becomes null, which lets AddHero spawn a
			// replacement; the spell buttons are refreshed.
			if (!Hero.IsAlive()) {
				OldHero = Hero;
				Hero = null;
				BottomPanel.GetInstance().UpdateSpellButtons();
			}
		}
		UnitBuildContainer.TryCastQueuedSpell();
		if (heroSpells != null) heroSpells.TryCastQueuedSpell(); // and some additional spells
		if (Hero != null)
			if (moveHeroFlame == 0 && movedManually) {
				Hero.StopMove();
				movedManually = false;
			}
		if (moveHeroFlame > 0)
			moveHeroFlame--;
	}

	
	/// <summary>
	/// Spawns the hero only when Hero is null, otherwise returns the current one. The new unit gets
	/// its own spell container from the hero monster's config at the current hero level. Its AI is
	/// wired to that container and started, and the HUD bars are bound if this is the session's
	/// player. A friend or enemy aura replaces its shadow, and in a network game the other peers
	/// are told to configure the same unit.
	/// </summary>
	public Monster AddHero(Node spawn = null)
	{
		if (Hero == null) {
			MonsterLevelConfig config = GetHeroConfig();
			Hero = The.gameLogic.AddUnit(this, sessionPlayer.HeroMonster, config, sessionPlayer.CurrentHeroLevel, true, spawn);
			// One AI component serves both the attackable and the monster.
			Hero.attackable.ai = Hero.ai = Hero.GetComponent<AbstractAI>();
			
			// spell container
			MonsterConfig monsterConfig = MonstersSetup.GetMonsterConfig(sessionPlayer.HeroMonster);
			Hero.SpellContainer = new SpellContainer(Hero.attackable, Hero.animator, this);
			Hero.SpellContainer.AddSpells(monsterConfig.SpellConfig, sessionPlayer.HeroMonster, sessionPlayer.CurrentHeroLevel, true, sessionPlayer.CurrentHeroLevel);
			
			// setup ai
			if (Hero.ai != null) {
				Hero.attackable.ai.ManualAwake();
				Hero.ai.monster = Hero;
				Hero.ai.attackable = Hero.attackable;
				Hero.ai.SpellContainer = Hero.SpellContainer;
				Hero.ai.enabled = true;
				Hero.ai.ManualStart(true);
			}
			
			if (Session.sessionPlayer.player == this) {
				if (The.gameLogic.gui.hpListener != null) The.gameLogic.gui.hpListener.setHero();
				if (The.gameLogic.gui.energyListener != null) The.gameLogic.gui.energyListener.setHero();
			}

            // The aura is chosen relative to the local player, so allies of the local player get
            // the hero aura and everyone else the enemy aura.
            Transform aura = GameObject.Instantiate(The.Players.Local.IsFriend(this) ? The.ui.HeroAura : The.ui.EnemyAura) as Transform;
            Hero.graphTraveler.ReplaceShadow(aura);

			 if (NetworkLogic.IsNetworkGame()) {
                 Hero.networkView.RPC("ConfigureMonsterRPC", RPCMode.Others, Network.player, (int)sessionPlayer.HeroMonster, sessionPlayer.HeroLevel[sessionPlayer.HeroMonster].GetValue(), Hero.name, Hero.graphTraveler.offset, true);
			 }

			 if (this == The.Players.Local)
				 BottomPanel.GetInstance().UpdateSpellButtons();
		}
		return Hero;
	}

	/// <summary>
	/// Activates the first spell button when the hero has a default spell.
	/// </summary>
	public void ShootHero()
	{
		if (Hero != null && Hero.SpellContainer.DefaultSpell != null) {
			BottomPanel.GetInstance().ActivateSpellButton(0);
		}
	}

	//
	// Actions
	//
	
	public void ResearchSpells(IEnumerable<SpellKind> spells)
	{
		// Free research: no cost is consumed and no research time runs.
		foreach (SpellKind x in spells)
			ResearchSpell(x, false);
	}

	public void ResearchMonsters(IEnumerable<MonsterKind> monsters)
	{
		foreach (MonsterKind x in monsters)
			ResearchMonster(x, false);
	}

	public void UnlockSpellsForScene(Dictionary<SpellKind, int> spells)
	{
		foreach (var x in spells)
			UnlockSpellForScene(x.Key, x.Value);
	}
	
	public void UnlockMonstersForScene(Dictionary<MonsterKind, int> monsters)
	{
		foreach (var x in monsters)
			UnlockMonsterForScene(x.Key, x.Value);
	}
	
	//
	// Logic
	//
	

	public bool IsHero(MonsterKind monsterKind)
	{
		return sessionPlayer.HeroMonster == monsterKind;
	}

	/// <summary>
	/// Computer players always get level 1. Otherwise the hero uses the current hero level, and
	/// neutral monsters in a campaign level with progress enabled use the level detected for this
	/// mission. Every other monster uses the scene unlock table; a locked monster is logged and
	/// treated as level 1.
	/// </summary>
	public int GetMonsterUpgradeLevel(MonsterKind monsterKind)
	{
		if (Control == PlayerControl.Computer) return 1;

		if (IsHero(monsterKind)) return sessionPlayer.CurrentHeroLevel;
		MonsterConfig monsterConfig = MonstersSetup.GetMonsterConfig(monsterKind);
		if (monsterConfig.UnitConfig.Race == Race.Neutral && Session.CurrentLevel != null && GameLogic.UseCampaignProgress)
		{
			return The.gameLogic.DetectMonsterLevel(Session.CurrentCampaignConfig.Campaign, player, monsterKind, Session.GetCurrentLevelIndex());
		}

		if (!MonsterLevel.ContainsKey(monsterKind))
		{
			Debug.LogError(string.Format("Monster {0} is not available for player {1} (locked)", monsterKind, player));
			return 1;
		}

		return MonsterLevel[monsterKind];
	}

	public int GetSpellLevel(MonsterKind monsterKind, SpellKind spellKind)
	{
		// Hero spells, and spells with no owning monster, use the hero spell table; a unit's
		// spells follow that unit's upgrade level. The hero spell lookup needs the spell to have a
		// scene level.
		return IsHero(monsterKind) || monsterKind == MonsterKind.None ? HeroSpellLevel[spellKind].GetValue() : GetMonsterUpgradeLevel(monsterKind);
	}
	
	/// <summary>
	/// Puts an unlocked, not yet researched spell into heroSpells in cooldown state without marking
	/// it researched, so a later ResearchSpell reuses this instance. Returns false when the spell
	/// is locked, already researched or has no prefab.
	/// </summary>
	public bool PreResearchSpell(SpellKind spellKind)
	{
            if (!HeroSpellLevel.ContainsKey(spellKind) || researchedSpells.Contains(spellKind))
                    return false;

            SpellPrefabConfig spellPrefabConfig = PrefabLibrary.GetSpellPrefabConfig(spellKind);
            if (spellPrefabConfig == null) return false;
            int level = HeroSpellLevel[spellKind];
            var config = GetHeroSpellLevelConfig(spellKind, level, GetHeroLevelSpecial());
            config.Level = level;

            Spell spell = heroSpells.AddSpell(config, spellPrefabConfig, true);
            spell.spellState = SpellState.Cooldown;

            return true;
	}
	
	/// <summary>
	/// With costAndTime, the research cost is consumed first and the spell starts a timed research;
	/// without it the spell is granted at once. Returns false for a locked or already researched
	/// spell and for a failed payment.
	/// </summary>
	public bool ResearchSpell(SpellKind spellKind, bool costAndTime = false)
	{
            if (!HeroSpellLevel.ContainsKey(spellKind))
            {
                    Debug.LogError(string.Format("Canot research locked spell {0} for {1}", spellKind, player));
                    return false;
            }
            if (researchedSpells.Contains(spellKind))
                    return false;
            if (heroSpells == null)
                    return false;

            SpellConfig spellConfig = PrefabLibrary.GetSpellConfig(spellKind);
            SpellPrefabConfig spellPrefabConfig = PrefabLibrary.GetSpellPrefabConfig(spellKind);
            int level = HeroSpellLevel[spellKind];
            var config = GetHeroSpellLevelConfig(spellKind, level, GetHeroLevelSpecial());
            
            if (costAndTime && !Resources.Consume(spellConfig.ResearchCost)) return false;

            researchedSpells.Add(spellKind);

            // Free research ends now, so IsResearching is false at once, while the total always
            // holds the full research time. Example: research time 20 at time 100 gives an end of
            // 120 when paid and 100 when free.
            endResearchTime[KindKind.Spell].Add((int)spellKind, Time.time + (costAndTime ? spellConfig.ResearchTime : 0));
            totalResearchTime[KindKind.Spell].Add((int)spellKind, spellConfig.ResearchTime);
            
            config.Level = level;
            // Reuses an instance added earlier, for instance by PreResearchSpell, before creating
            // a new one.
            Spell spell = heroSpells.Get(spellKind);
            if (spell == null) spell = heroSpells.AddSpell(config, spellPrefabConfig, true);
            if (costAndTime) spell.StartResearch(spellConfig.ResearchTime);
            
            return true;
	}
	
	public GameResources GetMonsterBuyCost(MonsterKind monster)
	{
		return MonstersSetup.GetMonsterConfig(monster).BuyCost;
	}
	
	public GameResources GetMonsterResearchCost(MonsterKind monster)
	{
		return MonstersSetup.GetMonsterConfig(monster).ResearchCost;
	}
	
	/// <summary>
	/// Unlike ResearchSpell, an already researched monster returns true. On success the monster is
	/// recorded and its research times are stored as for spells. A build spell is added at the
	/// monster's scene level with an empty spawn callback.
	/// </summary>
	public bool ResearchMonster(MonsterKind monster, bool costAndTime)
	{
            if (!MonsterLevel.ContainsKey(monster))
            {
                    Debug.Log(string.Format("Cannot research locked monster {0}", monster));
                    return false;
            }
            if (researchedMonsters.Contains(monster))
                    return true;
            // Payment comes before the monster is recorded, so a failed payment leaves no entry.
            if (costAndTime && !Resources.Consume(GetMonsterResearchCost(monster))) return false;

            researchedMonsters.Add(monster);

            MonsterConfig config = MonstersSetup.GetMonsterConfig(monster);
            endResearchTime[KindKind.Monster].Add((int)monster, Time.time + (costAndTime ? config.UnitConfig.ResearchTime : 0));
            totalResearchTime[KindKind.Monster].Add((int)monster, config.UnitConfig.ResearchTime);

            Spell spell = AddMonsterBuildSpell(monster, MonsterLevel[monster], SpellKind.BuildUnit, true, (Monster m) => { });
            if (costAndTime) spell.StartResearch(config.UnitConfig.ResearchTime);
            return true;
	}

	/// <summary>
	/// Instantiates the prefab of spellKind and configures it as a unit build spell whose cast cost
	/// is the monster's buy cost. Cooldown and cast time are the monster's build cooldown and build
	/// time only when cooldown is true, otherwise both are zero. The icon comes from the monster's
	/// prefab. The spell goes into the container and into UnitBuildSpell under the monster,
	/// replacing any earlier entry. Returns null without a container.
	/// </summary>
	public Spell AddMonsterBuildSpell(MonsterKind monster, int level, SpellKind spellKind, bool cooldown, UnitBuildSpell.MonsterSpawnDelegate monsterDelegate)
	{
            if (UnitBuildContainer != null)
            {
                UnitPrefabConfig unitPrefabConfig = PrefabLibrary.GetMonsterPrefabConfig(monster);
                MonsterConfig monsterConfig = MonstersSetup.GetMonsterConfig(monster);

                SpellPrefabConfig spellPrefabConfig = PrefabLibrary.GetSpellPrefabConfig(spellKind);
                Transform transform = GameObject.Instantiate(spellPrefabConfig.transform) as Transform;
                UnitBuildSpell unitBuildSpell = transform.GetComponent<UnitBuildSpell>();
                unitBuildSpell.config = new SpellConfig { SpellKind = SpellKind.BuildUnit, ShowInUI = true, CastCost = monsterConfig.BuyCost, CanCancelCast = true, CooldownDelay = (lfloat)(cooldown ? monsterConfig.BuildCooldown : 0), CastTime = (lfloat)(cooldown ? monsterConfig.BuildTime : 0) }.MakeLevel(level, null);
                unitBuildSpell.prefabConfig = unitBuildSpell.GetComponent<SpellPrefabConfig>();
                unitBuildSpell.prefabConfig.Icon = unitPrefabConfig.Icon;
                unitBuildSpell.monsterKind = monster;
                unitBuildSpell.monsterDelegate = monsterDelegate;
                UnitBuildContainer.AddSpellRaw(unitBuildSpell, false);
                UnitBuildSpell[monster] = unitBuildSpell;
                return unitBuildSpell;
            }
            return null;
	}

	/// <summary>
	/// Creates a level 1 custom spell shown in the UI with the given icon and callbacks. It joins
	/// the build container, not the hero spells, and is not stored in UnitBuildSpell.
	/// </summary>
	public Spell AddCustomSpell(CustomSpell.Callback effectCallback, CustomSpell.Callback enqueueCallback, Texture2D icon)
	{
		if (UnitBuildContainer != null)
		{
			SpellPrefabConfig spellPrefabConfig = PrefabLibrary.GetSpellPrefabConfig(SpellKind.CustomSpell);
			Transform transform = GameObject.Instantiate(spellPrefabConfig.transform) as Transform;
			CustomSpell cspell = transform.GetComponent<CustomSpell>();
			cspell.config = new SpellConfig { ShowInUI = true }.MakeLevel(1, null);
			cspell.prefabConfig = cspell.GetComponent<SpellPrefabConfig>();
			cspell.prefabConfig.Icon = icon;
			cspell.EffectCallback = effectCallback;
			cspell.EnqueueCallback = enqueueCallback;
			UnitBuildContainer.AddSpellRaw(cspell, false);
			return cspell;
		}
		return null;
	}

        /// <summary>
        /// Absolute Time.time at which each research ends; totalResearchTime holds the full
        /// duration used for progress.
        /// </summary>
        Dictionary<KindKind, Dictionary<int, float>> endResearchTime;
        Dictionary<KindKind, Dictionary<int, float>> totalResearchTime;

        /// <summary>
        /// True only from the start of a paid research until its end time passes.
        /// </summary>
        public bool IsResearching(KindKind kind, int enumValue) {
            return endResearchTime[kind].ContainsKey(enumValue) && Time.time < endResearchTime[kind][enumValue];
        }

	public bool IsSpellResearching(SpellKind spellKind)
	{
		return IsResearching(KindKind.Spell, (int)spellKind);
	}
	
	/// <summary>
	/// Fraction of research still remaining, clamped to 0..1, so 1 means just started and 0 means
	/// done. Example: end 130, now 120, total 20 gives 0.5. Items with no research entry return 0.
	/// </summary>
	public float GetResearchState(KindKind kind, int enumValue) {
            if (!endResearchTime[kind].ContainsKey(enumValue)) return 0;
            return Mathf.Clamp01((endResearchTime[kind][enumValue] - Time.time) / totalResearchTime[kind][enumValue]);
	}
	
	/// <summary>
	/// Remaining time in real seconds: Time.time runs at timeScale, so 10 game seconds left at
	/// timeScale 2 shows as 5. Goes negative once research is over.
	/// </summary>
	public float GetResearchStateTime(KindKind kind, int enumValue) {
            if (!endResearchTime[kind].ContainsKey(enumValue)) return 0;
            return ((endResearchTime[kind][enumValue] - Time.time) / Time.timeScale);
	}
	
	/// <summary>
	/// Raises but never lowers the scene level: with 3 stored, unlocking at 2 keeps 3, and
	/// unlocking at 5 stores 5.
	/// </summary>
	public void UnlockMonsterForScene(MonsterKind monster, int level)
	{
            MonsterLevel[monster] = Mathf.Max(level, MonsterLevel.ContainsKey(monster) ? MonsterLevel[monster].GetValue() : 0);
	}


        /// <summary>
        /// Tier is the main building's level, or 1 without a main building.
        /// </summary>
        public int GetCurrentTier() {
            if (Main == null) return 1;
            return Main.level;
        }

	/// <summary>
	/// Starts the main building upgrade when a tier upgrade is allowed and the building is working;
	/// returns whether the upgrade started.
	/// </summary>
	public bool StartResearchTier()
	{
                if (!IsAllowedToResearchTier())
                        return false;

		if (Main != null) {
			if (Main.state == Building.State.Working) {
					if (Main.StartUpgrade())
							return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Finds this player's main building among the building spawns and returns the in-game cost of
	/// its next level; returns an empty resource set when there is none.
	/// </summary>
	public GameResources GetNextTierResearchCost()
	{
		foreach (BuildingSpawn bp in The.gameLogic.buildingSpawns) {
			Building b = bp.building;
			if (b != null && b.attackable.player == this && b.buildingRole == BuildingRole.Main) {
				BuildingLevelConfig conf = BuildingsSetup.GetBuildingLevelConfig(b.buildingKind, GetCurrentTier() + 1);
				return conf.UpgradeIngameCost;
			}
		}
		return new GameResources();
	}

	/// <summary>
	/// Same raise-only rule as UnlockMonsterForScene, applied to hero spells.
	/// </summary>
	public void UnlockSpellForScene(SpellKind spellKind, int level)
	{
            HeroSpellLevel[spellKind] = Mathf.Max(level, HeroSpellLevel.ContainsKey(spellKind) ? HeroSpellLevel[spellKind].GetValue() : 0);
	}


	/// <summary>
	/// Researched means recorded, owning a build spell, and that spell either castable apart from
	/// money or with a CastCount above 1. IsMonsterResearching instead needs CanCast false and
	/// CastCount exactly 1.
	/// </summary>
	public bool IsMonsterResearched(MonsterKind monster)
	{
		return researchedMonsters.Contains(monster) && UnitBuildContainer.UnitBuildSpells.ContainsKey(monster) && (UnitBuildContainer.UnitBuildSpells[monster].CanCastIgnoringMoneyCheck() || UnitBuildContainer.UnitBuildSpells[monster].CastCount > 1);
	}

	public bool IsMonsterResearching(MonsterKind monster)
	{
		return researchedMonsters.Contains(monster) && UnitBuildContainer.UnitBuildSpells.ContainsKey(monster) && !UnitBuildContainer.UnitBuildSpells[monster].CanCast() && UnitBuildContainer.UnitBuildSpells[monster].CastCount == 1;
	}
	
	public bool IsSpellResearched(SpellKind spell)
	{
		return researchedSpells.Contains(spell);
	}

	/// <summary>
	/// True if the monster appears in any of the race's tier lists whose tier is at most the
	/// current tier.
	/// </summary>
	public bool IsInResearchedTier(MonsterKind monster)
	{
            foreach (var x in TiersSetup.Monsters[Race])
            {
                if (x.Value.Contains(monster) && IsTierResearched(x.Key))
                        return true;
            }

            return false;
	}
	
	/// <summary>
	/// Researchable means in a reached tier, not yet researched, and unlocked in this scene.
	/// </summary>
	public bool IsAvailableForResearch(MonsterKind monster)
	{
                if (!IsInResearchedTier(monster)) return false;
                if (researchedMonsters.Contains(monster)) return false;
                if (!MonsterLevel.ContainsKey(monster)) return false;
                return true;
	}
	
	/// <summary>
	/// The spell must be unresearched, unlocked in the session profile, have a prefab and belong to
	/// a reached tier; the last two failures are logged.
	/// </summary>
	public bool IsAvailableForResearch(SpellKind spellKind)
	{
            if (IsSpellResearched(spellKind)) return false;
            if (!sessionPlayer.IsUnlocked(spellKind)) return false;
            SpellPrefabConfig spellPrefabConfig = PrefabLibrary.GetSpellPrefabConfig(spellKind, false);
            if (spellPrefabConfig == null) { Debug.Log(spellKind + " No config"); return false; }
            int spellTier = TiersSetup.GetSpellTier(Race, spellKind);
            if (!IsTierResearched(spellTier)) { Debug.Log(spellKind + " No tier researched"); return false; }
            return true;
	}
	
	/// <summary>
	/// Manual research check: not researched or in progress, unlocked in this scene, and its tier
	/// reached.
	/// </summary>
	public bool IsAllowedToResearchSpell(SpellKind spell)
	{
            if (IsSpellResearched(spell) || IsSpellResearching(spell)) return false;
            if (!HeroSpellLevel.ContainsKey(spell)) return false;
            int reqiredTier = TiersSetup.GetSpellTier(Race, spell);
            return IsTierResearched(reqiredTier);
	}
	
    /// <summary>
    /// True if the tier holds a spell or monster that is unlocked, by a positive scene level or in
    /// the session profile, and not yet researched. Monsters are checked only when no spell
    /// matched.
    /// </summary>
    public bool IsTierAnySpellOrUnitUnlocked(int number) {
        bool result = false;
        if (!result) foreach (SpellKind sk in TiersSetup.Spells[Race][number]) {
                int unlocked = HeroSpellLevel.ContainsKey(sk) ? HeroSpellLevel[sk].GetValue() : 0;
                if (unlocked > 0 || sessionPlayer.IsUnlocked(sk)) {
                    if (!IsSpellResearched(sk))
                        result = true;
                }
            }
        if (!result) foreach (MonsterKind mk in TiersSetup.Monsters[Race][number]) {
                int unlocked = MonsterLevel.ContainsKey(mk) ? MonsterLevel[mk].GetValue() : 0;
                if (unlocked > 0 || sessionPlayer.IsUnlocked(mk)) {
                    if (!IsMonsterResearched(mk))
                        result = true;
                }
            }
        return result;
    }

    /// <summary>
    /// Tiers up to and including the main building level count as researched.
    /// </summary>
    public bool IsTierResearched(int number)
	{
		return number <= GetCurrentTier();
	}
	
	public bool IsTierAnySpellsResearched(List<SpellKind> spellKinds)
	{
		foreach (SpellKind x in spellKinds)
			if (IsSpellResearched(x))
				return true;
		return false;
    }

    public bool IsTierAnyMonsterResearched(List<MonsterKind> monsterKinds) {
        foreach (MonsterKind x in monsterKinds)
            if (IsMonsterResearched(x))
                return true;
        return false;
    }

	/// <summary>
	/// Refuses at MaxTier or while the main building is already being built or upgraded.
	/// </summary>
	public bool IsAllowedToResearchTier()
	{
                int curTier = GetCurrentTier();
                if (curTier >= MaxTier) return false;
                if (IsTierReserching()) return false;
                return true;
	}

	/// <summary>
	/// Returns the live set rather than a copy, so callers see later research.
	/// </summary>
	public HashSet<MonsterKind> GetResearchedMonsters()
	{
		return researchedMonsters;
	}

	public void ClearResourceGenerationSpeed()
	{
		ResourceGeneratedLastFrame.Clear();
	}

	/// <summary>
	/// Pays out last frame's generation. ResourceGeneratedLastFrame is added to the accumulator,
	/// and wood and crystal move into the stock as whole units.
	/// </summary>
	public void GenerateResources(float deltaTime)
	{
            ResourceAccumulator.FillDefault();
            ResourceGeneratedLastFrameLegth = deltaTime;
            ResourceAccumulator.Increase(ResourceGeneratedLastFrame);
            Dictionary<ResourceType, int> generatedResources = new Dictionary<ResourceType, int>();
            
            // Only wood and crystal are paid out; each gets the whole part of its accumulated
            // amount, which also counts in the session totals. Example: 2.7 wood accumulated pays
            // 2 and keeps 0.7.
            foreach (KeyValuePair<ResourceType, float> x in ResourceAccumulator) {
                    if (x.Key == ResourceType.Wood || x.Key == ResourceType.Crystal) {
                            int floor = Mathf.FloorToInt(x.Value);
                            Resources.Increase(x.Key, floor);
                            sessionPlayer.gameInfo.TotalResourcesGenerated.Increase(x.Key, floor);
                            generatedResources.Add(x.Key, floor);
                    }
            }
            // The paid whole parts are subtracted in a second pass, after enumeration of the
            // accumulator has finished.
            foreach (KeyValuePair<ResourceType, int> x in generatedResources) {
                    ResourceAccumulator[x.Key] -= x.Value;
            }
            // Combines a minute of generation at the last frame's rate with the current stock,
            // crystal weighted double. Example: 1 wood/s with 200 wood and 0.5 crystal/s with 50
            // crystal give 260 + 80 * 2 = 420.
            float economicForOneSecond = GetResourceGenerationSpeedPerSecond(ResourceType.Wood) * 60 + Resources[ResourceType.Wood];
            float crystalsForOneSecond = GetResourceGenerationSpeedPerSecond(ResourceType.Crystal) * 60 + Resources[ResourceType.Crystal];
            AverageEconomics = NormResource(economicForOneSecond, crystalsForOneSecond);
	}
	
	public void ProcessInput()
	{
	}

	public float GetBestOffset(float from, float to)
	{
		// Delegates to this player's own ZOffsetIndex.
		return zindex.GetBestOffset(from, to);
	}
	
	/// <summary>
	/// Casts a hero spell that is already in heroSpells; any other kind is logged as locked. With
	/// no target given, every unit is scanned, and the best one by the spell's CanBeTargeted and
	/// IsBetterTarget is chosen. If none qualifies, nothing is cast.
	/// </summary>
	public void Cast(SpellKind spellKind, Attackable target, bool consumeResources = true)
	{
            if (heroSpells != null) {
                Spell spell = null;
                foreach (Spell s in heroSpells.allSpells) {
                    if (s.spellKind == spellKind) {
                        spell = s;
                        break;
                    }
                }
                if (spell == null) {
                    Debug.LogError(string.Format("Spell {0} is locked for player {1}", spellKind, player));
                    return;
                }

                if (target == null) {
                    foreach (Attackable unit in The.Cells.GetAllUnits()) {
                        if (spell.CanBeTargeted(unit))
                            if (target == null || spell.IsBetterTarget(unit, target))
                                target = unit;
                    }
                }

                if (target != null) {
                    spell.Cast(target, consumeResources);
                    spell.AllowAction(target);
                }
            }
	}

	/// <summary>
	/// Uses specialSpells, creating the spell on first use at the given level and allowing it to
	/// run without a caster; later calls reuse that instance and ignore level. The touch position
	/// is passed before target selection. A spell that wants a target casts only when one is found,
	/// and consumeResources is always passed as false.
	/// </summary>
	public void CastWithoutCaster(SpellKind spellKind, int level, GraphPosition graphPosition)
	{
            Spell spell = null;
            foreach (Spell s in specialSpells.allSpells) {
                if (s.spellKind == spellKind) {
                    spell = s;
                    break;
                }
            }
            if (spell == null) {
                spell = specialSpells.AddSpellByKind(spellKind, level, MonsterKind.None, sessionPlayer.CurrentHeroLevel);
                spell.AllowWithoutCaster = true;
            }

            spell.ProcessGraphTouchInput(graphPosition);

            Attackable target = null;
            if (spell.WantsTarget) {
                foreach (Attackable unit in The.Cells.GetAllUnits()) {
                    if (spell.CanBeTargeted(unit))
                        if (target == null || spell.IsBetterTarget(unit, target))
                            target = unit;
                }
            }

            if (!spell.WantsTarget || target != null) {
                spell.Cast(target, false);
                spell.AllowAction(target);
            }
	}
	
	/// <summary>
	/// Amount from the last frame divided by that frame's length in seconds.
	/// </summary>
	public float GetResourceGenerationSpeedPerSecond(ResourceType r)
	{
		return ResourceGeneratedLastFrame[r] / ResourceGeneratedLastFrameLegth;
	}
	
	/// <summary>
	/// Builds the two-line wood and crystal readout. When a rate is not near zero, the per-minute
	/// rate rounded to a whole number is appended inside the color markup. Example: 0.5 wood per
	/// second shows as (+30).
	/// </summary>
	public string GetResourceGenerationString()
	{
            string text = string.Empty;
            string Wood = string.Empty;
            string Crystal = string.Empty;

            float speedWood = GetResourceGenerationSpeedPerSecond(ResourceType.Wood);
            string speedWoodString = string.Format("{0:0}",speedWood * 60);
            Wood = this[ResourceType.Wood].ToString();
            if (Math.Abs(speedWood) > 0.0001f)
                    Wood += " [008000](+" + speedWoodString + ")[-]";

            float speedCrystal = GetResourceGenerationSpeedPerSecond(ResourceType.Crystal);
            string speedCrystalString = string.Format("{0:0}",speedCrystal * 60);
            Crystal = this[ResourceType.Crystal].ToString();
            if (Math.Abs(speedCrystal) > 0.0001f)
                Crystal += " [008000](+" + speedCrystalString + ")[-]";

            text += "[wood] " + Wood + "\n";
            text += "[crystal] " + Crystal + "\n";

            return text;
	}

        /// <summary>
        /// Both lookups index the other player's enum slot in the tables filled by the constructor.
        /// </summary>
        public bool IsFriend(PlayerClass other) {
            return friends[(int)other.player];
        }

        public bool IsEnemy(PlayerClass other) {
            return enemies[(int)other.player];
        }

	/// <summary>
	/// Gold goes to the session profile and counts as collected gold; other types go to this
	/// match's stock. Every type counts toward the generated totals, and the resource displays
	/// refresh once at the end.
	/// </summary>
	public void DropResourcesToPlayer(GameResources resources)
	{
            foreach (KeyValuePair<ResourceType, int> x in resources) {
                sessionPlayer.gameInfo.TotalResourcesGenerated.Increase(x.Key, x.Value);
                if (x.Key == ResourceType.Gold)
                    sessionPlayer.gameInfo.CollectedGold += x.Value;
                
                switch (x.Key) {
                    case ResourceType.Gold: sessionPlayer.AddGold(x.Value); break;
                    default: Resources.Increase(x.Key, x.Value); break;
                }
            }
            GuiBase.UpdateResourceListeners();
	}

        public override int GetTotalResources() {
            return Resources.GetTotalResources();
        }
	
	/// <summary>
	/// Gold is checked against and withdrawn from the session profile, and an amount of zero or
	/// less succeeds without change. Other types defer to Resources.
	/// </summary>
	public override bool Consume(ResourceType type, int amount)
	{
		if (type == ResourceType.Gold) {
			if (amount > 0) {
				if (!sessionPlayer.EnoughGold(amount)) return false;
				Decrease(type, amount);
			}
			return true;
		} else
			return Resources.Consume(type, amount);
	}
	
	/// <summary>
	/// Every increase counts in the generated totals, gold included; the display refresh happens
	/// only for the local player and non-gold types.
	/// </summary>
	public override void Increase(ResourceType type, int amount)
	{
            sessionPlayer.gameInfo.TotalResourcesGenerated.Increase(type, amount);
            
            if (type == ResourceType.Gold) sessionPlayer.AddGold(amount);
            else {
                Resources.Increase(type, amount);
                if (this == The.Players.Local)
                    GuiBase.UpdateResourceListeners();
            }
	}
	
	/// <summary>
	/// Gold spending is added to SpentGold before the withdrawal.
	/// </summary>
	public override void Decrease(ResourceType type, int amount)
	{
            if (type == ResourceType.Gold) {
                sessionPlayer.gameInfo.SpentGold += amount;
                sessionPlayer.WithdrawGold(amount);
            } else {
                Resources.Decrease(type, amount);
                    if (this == The.Players.Local)
                        GuiBase.UpdateResourceListeners();
            }
	}
	
	/// <summary>
	/// Gold is checked against the session profile before the whole set goes to Resources.
	/// </summary>
	public override bool Fits(Dictionary<ResourceType, int> requirements, Attackable caster = null)
	{
            if (requirements.ContainsKey(ResourceType.Gold) && !sessionPlayer.EnoughGold(requirements[ResourceType.Gold])) return false;
            return Resources.Fits(requirements, caster);
	}

    /// <summary>
    /// A gold shortage is only added to whatIsLacking; the returned value is the Resources.Fits
    /// result, so callers read the set to learn about gold.
    /// </summary>
    public bool Fits(Dictionary<ResourceType, int> requirements, Attackable caster, HashSet<ResourceType> whatIsLacking) {
        if (requirements.ContainsKey(ResourceType.Gold) && !sessionPlayer.EnoughGold(requirements[ResourceType.Gold])) whatIsLacking.Add(ResourceType.Gold);
        return Resources.Fits(requirements, caster, whatIsLacking);
    }

    /// <summary>
    /// Checks one resource type. Missing or zero requirements pass, gold uses the session profile,
    /// and energy needs a living hero with enough energy. Wood and crystal go to Resources, and any
    /// other type is logged and fails.
    /// </summary>
    public override bool Fits(Dictionary<ResourceType, int> requirements, ResourceType checkResource) {
            switch (checkResource) {
                case ResourceType.Gold:
                    int reqGold;
                    if (!requirements.TryGetValue(ResourceType.Gold, out reqGold) || reqGold == 0) return true;
                    else return FitsGold(reqGold);
                case ResourceType.Energy:
                    int reqEnerg;
                    if (!requirements.TryGetValue(ResourceType.Energy, out reqEnerg) || reqEnerg == 0) return true;
                    else {
                        if (!Monster.IsAlive(Hero)) return false;
                        return Hero.attackable.Energy >= reqEnerg;
                    }
                case ResourceType.Wood:
                case ResourceType.Crystal:
                    return Resources.Fits(requirements, checkResource);
                default:
                    Debug.LogError("Unsupported resource " + checkResource);
                    return false;
            }		
	}
	
	public bool FitsGold(int goldAmount)
	{
		return sessionPlayer.EnoughGold(goldAmount);
	}

	/// <summary>
	/// All or nothing: the whole set is checked first, then each type except energy is consumed.
	/// Energy is checked by Fits but never taken here.
	/// </summary>
	public override bool Consume(Dictionary<ResourceType, int> requirements)
	{
            if (!Fits(requirements)) return false;
            foreach (KeyValuePair<ResourceType, int> x in requirements) {
                if (x.Key != ResourceType.Energy) Consume(x.Key, x.Value);
            }
            if (this == The.Players.Local)
                GuiBase.UpdateResourceListeners();
            return true;
	}
	
	/// <summary>
	/// The single-type Increase refreshes only non-gold types, so this final refresh also covers
	/// gold.
	/// </summary>
	public override void Increase(Dictionary<ResourceType, int> gameResources)
	{
		foreach (KeyValuePair<ResourceType, int> x in gameResources)
			Increase(x.Key, x.Value);
		if (this == The.Players.Local)
			GuiBase.UpdateResourceListeners();
	}
	
	public override void Decrease(Dictionary<ResourceType, int> gameResources)
	{
            foreach (KeyValuePair<ResourceType, int> x in gameResources)
                Decrease(x.Key, x.Value);
            if (this == The.Players.Local)
                GuiBase.UpdateResourceListeners();
	}
	
	/// <summary>
	/// Gold reads the session profile's balance, but the setter always writes to Resources, gold
	/// included.
	/// </summary>
	public override int this[ResourceType key] {
            get {
                    if (key == ResourceType.Gold)
                            return sessionPlayer.CurrentGold;
                    else return Resources[key];
            }
            set { Resources[key] = value; }
	}
	
	//
	// collection logic
	//
	
	public bool IsUnlocked(MonsterKind monsterKind)
	{
			// A monster counts as unlocked if either the scene table or the session profile has
			// it.
			return MonsterLevel.ContainsKey(monsterKind) || sessionPlayer.IsUnlocked(monsterKind);
	}
	
	public bool IsUnlocked(SpellKind spellKind)
	{
            // A spell needs both the scene table and the session profile.
            return HeroSpellLevel.ContainsKey(spellKind) && sessionPlayer.IsUnlocked(spellKind);
	}
	
	public bool IsUnlocked(SpellKind spellKind, Race race)
	{
		return IsUnlocked(spellKind) && SpellsSetup.GetSpellConfig(spellKind).Race == race;
    }

    /// <summary>
    /// Starts from the current tier and raises it to the highest spell tier key that has an
    /// unlocked, unresearched spell or monster. Monster tier keys count when any of their monsters
    /// is researched. Example: tier 1 with an unresearched tier 3 spell unlocked gives 3.
    /// </summary>
    public int GetCurrentUnlockedTierForScene(Dictionary<int, List<MonsterKind>> monsters, Dictionary<int, List<SpellKind>> spells) {
        int curTier = GetCurrentTier();
        foreach (var kv in spells) {
            if (IsTierAnySpellOrUnitUnlocked(kv.Key))
                curTier = Math.Max(curTier, kv.Key);
        }
        foreach (var kv in monsters) {
            if (IsTierAnyMonsterResearched(kv.Value))
                curTier = Math.Max(curTier, kv.Key);
        }
        return curTier;
    }

    //
    // BUILD MONSTER
    //
    private Dictionary<MonsterKind, UnitBuildSpell> UnitBuildSpell = new Dictionary<MonsterKind, UnitBuildSpell>();

    /// <summary>
    /// Needs the monster researched and its build spell castable apart from money.
    /// </summary>
    public bool CanBuildMonsterWithoutMoney(MonsterKind monsterKind) {
        if (!IsMonsterResearched(monsterKind)) return false;
        return (UnitBuildSpell[monsterKind]).CanCastIgnoringMoneyCheck();
    }

    /// <summary>
    /// Casts the build spell with no target and returns the spell's Cast result.
    /// </summary>
    public bool BuildMonster(MonsterKind monsterKind) {
        if (!CanBuildMonsterWithoutMoney(monsterKind)) return false;
        return (UnitBuildSpell[monsterKind]).Cast(null);
    }

    /// <summary>
    /// Spawns directly, bypassing the build spell and its cost. Computer players in a campaign get
    /// the mission-specific level from the game logic; others pass null. A spawned monster is
    /// recorded in the match statistics.
    /// </summary>
    public Monster BuildMonsterRaw(MonsterKind monsterKind) {
        int? specialLevel = null;
        if (Session.GameType == GameType.Campaign && Control == PlayerControl.Computer) {
            specialLevel = The.gameLogic.DetectMonsterLevel(Session.CurrentCampaignConfig.Campaign, player, monsterKind, Session.GetCurrentLevelIndex());
        }
        Monster m = The.gameLogic.AddMonster(this, monsterKind, null, null, false, specialLevel);
        if (m != null) {
            sessionPlayer.gameInfo.MonsterBuilt(m);
        }
        return m;
    }

    //
    // OTHER
    //
    public BuildingKind GetBuildingKind(BuildingRole buildingRole) {
        return BuildingsSetup.GetBuildingKind(Race, buildingRole);
    }

    /// <summary>
    /// Experience comes from the kill reward table evaluated at the victim's level.
    /// </summary>
    public void OnKill(Monster victim, bool giveExp) {
        if (giveExp) AddExpForKill(victim.attackable, ExpSetup.RewardForKillMonster[victim.MonsterKind].GetIntValue(victim.level));
    }

    public void OnKill(Building victim) {
    }

    /// <summary>
    /// Only the local player in a campaign earns experience, and only for enemy kills while its
    /// hero is alive. The amount is capped by the mission limit minus what this level already
    /// granted. Example: limit 500 with 450 collected and a kill worth 80 grants 50; later kills
    /// grant nothing.
    /// </summary>
    private void AddExpForKill(Attackable victim, int exp) {
        if (Session.GameType == GameType.Campaign && this == The.Players.Local && IsEnemy(victim.player) && exp > 0 && The.Players.Local.Hero != null && The.Players.Local.Hero.IsAlive()) {
            int restrictedExp = exp;
            int maxExpDrop = ExpSetup.ExpDropLimitPerMission[sessionPlayer.CurrentCampaign].GetIntValue(Session.GetCurrentLevelIndex());
            int expAvailable = maxExpDrop - ExpCollectedInLevel;
            if (restrictedExp > expAvailable) restrictedExp = expAvailable;
            if (restrictedExp > 0) {
                ExpCollectedInLevel += restrictedExp;
                sessionPlayer.AddExpUsingWisdom(restrictedExp);
            }
        }
    }

    /// <summary>
    /// Recalculates skills first; ApplySkillsNoCalculate applies them without recalculating.
    /// </summary>
    public void ApplySkills() {
        sessionPlayer.RecalculateSkills();
        ApplySkillsNoCalculate();
    }

    /// <summary>
    /// Updates a living hero's stats and rebuilds every hero spell config.
    /// </summary>
    public void ApplySkillsNoCalculate() {
        if (Hero != null) Hero.SetConfig(GetHeroConfig());
        ApplySpellConfigs();
    }

    /// <summary>
    /// Only the local player with campaign progress uses the session's own hero config; everyone
    /// else gets the standard config for the hero monster at the current hero level.
    /// </summary>
    public MonsterLevelConfig GetHeroConfig() {
        if (this == The.Players.Local && UseCampaignProgress) {
            return sessionPlayer.GetHeroConfigRaw();
        } else {
            return MonstersSetup.GetMonsterLevelConfig(sessionPlayer.HeroMonster, sessionPlayer.CurrentHeroLevel);
        }
    }

    /// <summary>
    /// Tallies gold against the level's drop limit for the session difficulty and returns whether
    /// any was allowed; the capped amount is only counted here. Example: limit 100, 90 already
    /// dropped, a request of 25 adds 10 and returns true. Outside a level it returns false.
    /// </summary>
    public bool DropGold(int gold) {
        if (Session.CurrentLevel != null) {
            int curGold = GoldDropped;
            int maxGoldDrop = Session.CurrentLevel.GetGoldDropLimit(sessionPlayer.DifficultyLevel);
            int goldAvailable = maxGoldDrop - curGold;
            if (gold > goldAvailable) gold = goldAvailable;
            if (gold > 0) {
                GoldDropped += gold;
                return true;
            }
        }
        return false;
    }

    public void ResearchDefaultAttack(IEnumerable<KeyValuePair<SpellKind, int>> spells)
	{
		foreach (var x in spells)
			ResearchSpell(x.Key, false);
	}
	
	public void OnHeroLevelUp()
	{
		// Refills HP and energy to their maximums by adding the missing amounts.
		if (Hero != null) {
			Hero.attackable.AddHP(Hero.attackable.MaxHP - Hero.attackable.HP);
			Hero.attackable.AddEnergy(Hero.attackable.config.MaxEnergy - Hero.attackable.Energy);
		}
	}

    /// <summary>
    /// Damage taken since the last averaging step, added by OnHit.
    /// </summary>
    float accumulatedDamage = 0;
    float lastAverageDamageCalcTime;
    /// <summary>
    /// Averaging window length in seconds, followed by the smoothing factor applied at each step.
    /// </summary>
    const float AcerageDamageCalcTime = 5f;
    const float AverageDamageLerpK = 0.2f;
    /// <summary>
    /// Buy cost of this player's monsters that died since the last averaging step, added by OnDie.
    /// </summary>
    GameResources DeadMonsterCostAccumulator = new GameResources();

    public float AverageTakenDamage { get; private set; }
    public float AverageEconomics { get; private set; }
    public float AverageArmyPower { get; private set; }
    public float OwnedField { get; private set; }
    public float MedianOwnedField { get; private set; }
    public ResourceSpeed AverageDeadCost { get; private set; }

    public void OnHit(float damage) {
        accumulatedDamage += damage;
    }

    /// <summary>
    /// Exponential smoothing: damage is turned into a per-minute rate assuming the window lasted
    /// AcerageDamageCalcTime seconds, then the average moves 20 percent toward that rate. Example:
    /// an average of 100 and 50 damage in the window give a rate of 600 and a new average of 200.
    /// Dead monster costs are smoothed the same way, and both accumulators restart.
    /// </summary>
    void CalculateAverageDamage() {
        AverageTakenDamage = Mathf.Lerp(AverageTakenDamage, accumulatedDamage / AcerageDamageCalcTime * 60, AverageDamageLerpK);
        accumulatedDamage = 0;
        AverageDeadCost[ResourceType.Wood] = Mathf.Lerp(AverageDeadCost[ResourceType.Wood], DeadMonsterCostAccumulator[ResourceType.Wood], AverageDamageLerpK);
        AverageDeadCost[ResourceType.Crystal] = Mathf.Lerp(AverageDeadCost[ResourceType.Crystal], DeadMonsterCostAccumulator[ResourceType.Crystal], AverageDamageLerpK);
        DeadMonsterCostAccumulator = new GameResources();
    }

    public void OnDie(GameResources buyCost) {
            DeadMonsterCostAccumulator.Increase(buyCost);
    }

    /// <summary>
    /// Human and computer players are owners; network players are not.
    /// </summary>
    public bool IsOwner {
            get { return Control == PlayerControl.Human || Control == PlayerControl.Computer; }
    }

    /// <summary>
    /// A median field share below 0.4 counts as losing; the other Losing checks compare with Enemy.
    /// </summary>
    public bool LosingField { get { return MedianOwnedField < 0.4f; } }
    public bool LosingArmyPower { get { return AverageArmyPower < Enemy.AverageArmyPower; } }
    public bool LosingTakenDamage { get {
                    return AverageTakenDamage > Enemy.AverageTakenDamage;
            }
    }
    public bool LosingDeadCost { get { return NormResource(AverageDeadCost) > NormResource(Enemy.AverageDeadCost); } }
    public bool LosingEconomics { get { return AverageEconomics < Enemy.AverageEconomics; } }

    public static float NormResource(ResourceSpeed r) { return NormResource(r[ResourceType.Wood], r[ResourceType.Crystal]); }
    public static float NormResource(GameResources r) { return NormResource(r[ResourceType.Wood], r[ResourceType.Crystal]); }
    /// <summary>
    /// Crystal counts double: 100 wood and 30 crystal give 160.
    /// </summary>
    public static float NormResource(float wood, float crystals) { return wood + crystals * 2; }

    public void Surrender() {
        // Ends the level once: a surrender by the local player is a loss, by any other player a
        // win.
        if (!The.gameLogic.GameEnded) {
            The.ui.messages.Add(Localization.Get("ComputerSurrendered"), MessageKind.SubCentred, string.Empty, 3f);
            Session.FinishLevel(this == The.Players.Local ? FinishState.Loose : FinishState.Win);
        }
    }

    public void OnBuildingDie(Building building, bool sold = false) {
    }

    /// <summary>
    /// Unlocks every tier spell and monster of the session race at level 1, keeping any higher
    /// level already set.
    /// </summary>
    internal void UnlockAll() {
        foreach (var x in TiersSetup.Spells[sessionPlayer.Race])
            foreach (var y in x.Value)
                UnlockSpellForScene(y, 1);

        foreach (var x in TiersSetup.Monsters[sessionPlayer.Race])
            foreach (var y in x.Value)
                UnlockMonsterForScene(y, 1);
    }

    /// <summary>
    /// Builds a match profile from a clone of the player's default, moved to the local session's
    /// campaign group. A progress entry is added when that group has none, and initial progress for
    /// this player is merged in when given.
    /// </summary>
    public static SessionPlayer AutoMerge(Player player, Dictionary<Player, SessionPlayer> defaultPlayers, Dictionary<Player, InitialProgress> players) {
        var newPlayer = defaultPlayers[player].Clone();
        newPlayer.CurrentCampaignGroup = Session.sessionPlayer.CurrentCampaignGroup;
        if (!newPlayer.SessionProgress.ContainsKey(newPlayer.CurrentCampaignGroup)) newPlayer.SessionProgress.Add(newPlayer.CurrentCampaignGroup, new SessionProgress());
        InitialProgress p;
        if (players.TryGetValue(player, out p)) {
            newPlayer.Merge(p);
        }
        return newPlayer;
    }

    /// <summary>
    /// Rebuilds each hero spell config from its current level so skill and artifact changes take
    /// effect; each spell needs a scene level.
    /// </summary>
    public void ApplySpellConfigs() {
        foreach (var spell in heroSpells.allSpells) {
            spell.config = GetHeroSpellLevelConfig(spell.spellKind, HeroSpellLevel[spell.spellKind], GetHeroLevelSpecial());
        }
    }

    /// <summary>
    /// The hero level is passed into spell configs only for the local player with campaign
    /// progress; null otherwise.
    /// </summary>
    private int? GetHeroLevelSpecial() {
        if (GameLogic.UseCampaignProgress && The.Players.Local == this) return sessionPlayer.CurrentHeroLevel;
        return null;
    }

    /// <summary>
    /// Collects every player whose slot is marked enemy, then syncs unlocks from the session
    /// profile through UpdateUnlocked.
    /// </summary>
    public void FillEnemies() {
            var l = new List<PlayerClass>();
            foreach(var p in The.Players.players) {
                    if (IsEnemy(p.Value))
                            l.Add(p.Value);
            }
            Enemies = l.ToArray();
            UpdateUnlocked();
    }
private bool[] enemies;
private bool[] friends;

    public override string ToString() {
            return player.ToString();
    }

    public float LoadingProgress;

    /// <summary>
    /// A spell can be unlocked when it has a prefab; outside a campaign it must also be in the
    /// race's multiplayer allowed list.
    /// </summary>
    public bool IsCanUnlock(SpellKind spellKind) {
        if (PrefabLibrary.GetSpellPrefabConfig(spellKind, false) != null) {
            if (Session.GameType == GameType.Campaign) return true;
            return MultiplayerSetup.AllowedSpells[Race].ContainsKey(spellKind);
        }
        return false;
    }

    public bool IsCanUnlock(MonsterKind monsterKind) {
        return PrefabLibrary.GetMonsterPrefabConfig(monsterKind, false) != null;
    }

    #region Multiplayer

    public bool NetworkPlayerSet;

    #endregion

    /// <summary>
    /// Destroys only the hero spells; the build and special spell containers are left as they are.
    /// </summary>
    public void Clear() {
        heroSpells.DestroyAll();
    }

    /// <summary>
    /// Changes the race here and in the session profile; tier lookups use the new Race afterwards.
    /// </summary>
    public void SetNetworkRace(Race race) {
        Race = race;
        sessionPlayer.SetSkirmishOrMultiplayerRace(race, false);
    }

    public void SetNetworkPlayer(NetworkPlayer nplayer) {
        Debug.Log(">>>>>>>>>>>>>>>>>>>>>> SetNetworkPlayer " + player + " " + nplayer);
        // Stores the peer and marks it as set.
        NetworkPlayer = nplayer;
        NetworkPlayerSet = true;
    }

    public int Rank;

    public string Photo;
    public void SetInfo(string newName, int newRank, string photo) {
        Name = newName;
        Rank = newRank;
        Photo = photo;
    }

    #region Multiplayer

    internal NetworkPlayer NetworkPlayer {get; private set;}

        #endregion
        /// <summary>
        /// Z offset index behind GetBestOffset.
        /// </summary>
        private ZOffsetIndex zindex = new ZOffsetIndex();

    /// <summary>
    /// Main building, whose level is the player's tier.
    /// </summary>
    public Building Main { get; private set; }

    /// <summary>
    /// Passes the time to every hero spell's Speedup.
    /// </summary>
    public void SpeedupSpells(float time) {
        foreach (var s in heroSpells.allSpells) {
            s.Speedup(time);
        }
    }

    /// <summary>
    /// Shortcut to the session profile's per-match statistics.
    /// </summary>
    public GameInfo gameInfo {
        get { return sessionPlayer.gameInfo; }
    }

    private bool movedManually;

    public int MonsterCount;
}
