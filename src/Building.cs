/*
 * Runs one placed structure through its life: ConfigureBuilding wires the sibling components and
 * configs, then StartBuilding fills HP over the construction time or ImmediateBuild fills it at
 * once, and both end in OnReady, which switches to Working and enables the AI. StartUpgrade
 * charges the player and runs a timed coroutine that raises max HP and swaps level configs; a
 * single Timer, upgradeProcess, serves construction and upgrades, with constructionProcess telling
 * them apart. Die notifies spawn, player, killer, buffs and listener, drops resources and destroys
 * the object.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class Building: Script
{
	public enum State
	{
		None,
		Construction,
		Upgrading,
		Working,
	}
	
	// State	
	internal State state
	{
		get
		{
			return _state;
		}
	
		// Every assignment, even of the same value, notifies the listener, so the GUI button
		// follows construction, upgrade and work phases.
		set
		{
			_state = value;
			
			if (listener != null)
				listener.OnBuildingStateChanged(_state);
		}
	}
	
	public GameObject ConstructionIndicator;
	public GameObject ProductionIndicator;
	
	// State members
	private State _state;
	
	internal BuildingKind buildingKind;
	internal BuildingRole buildingRole;
	internal BuildingConfig config;
	internal BuildingLevelConfig levelConfig; 
	
	
	public BuildingPanel BarracksBuildingPanelPrefab; 
	protected BuildingPanel BuildingPanelInstance;

	internal Attackable attackable;

	internal BuildingSpawn Spawn;
	internal GraphTraveler graphTraveler;
	internal HealthBar healthBar;
	internal AbstractAI ai;
	
	private SpriteRenderer buildingSpriteRenderer;
	
	internal int level;
	/// <summary>
	/// Comes from the spawn slot for this player in RecalculateMaxLevel, not from config.MaxLevel.
	/// </summary>
	public int MaxLevel { get; private set; }
	
	/// <summary>
	/// Shared by construction and upgrades; ManualStart must create it before Update, which reads
	/// it every frame.
	/// </summary>
	internal Timer upgradeProcess;
	/// <summary>
	/// Splits a running upgradeProcess into IsConstructing versus IsUpgrading.
	/// </summary>
	private bool constructionProcess;
	internal MobAnimator animator;
	
	internal SpellContainer SpellContainer;
	
	/// <summary>
	/// Generation rate at MaxLevel, not at the current level.
	/// </summary>
	public GameResources MaxIncome
	{
		get
		{
			return BuildingsSetup.GetBuildingLevelConfig(buildingKind, MaxLevel).ResourceGenerationSpeed;
		}
	}
	
	internal IBuildingStateListener listener;
	internal Renderer childRenderer;
	
	private bool selected;
	
	public bool Selected
	{
		get
		{
			return selected;
		}
		
		set
		{
			selected = value;
			
			if (rangeIndicator != null)
			{
				// AttackRange is in world units, so it is divided by the parent's x scale: range 6
				// under a parent scaled 2 gives local scale 3. Deselecting leaves 0, which hides
				// the indicator.
				float rangeScale = 0;			
				if (value)
				{
					BuildingConfig config = BuildingsSetup.GetBuildingConfig(buildingKind);
					rangeScale = config.SpellConfig[0].MakeLevel(level).AttackRange / rangeIndicator.transform.parent.localScale.x;
				}
				
				rangeIndicator.transform.localScale = Vector3.one * rangeScale;
				rangeIndicator.SetActive(rangeScale > 0);
			}
			
			
			if (value)
			{
				// At most one panel per building; selecting again keeps the existing one.
				if (BuildingPanelInstance == null)
				{
					BuildingPanelInstance = Instantiate(BarracksBuildingPanelPrefab, transform.position, transform.rotation) as BuildingPanel;
					BuildingPanelInstance.SetPanelPositionAndSize();
					BuildingPanelInstance.ManualStart(this);
				}
			}
			else
			{
				if (BuildingPanelInstance != null)
				{
					Destroy(BuildingPanelInstance.gameObject);
					BuildingPanelInstance = null;
				}
			}
		}
	}
	
	public GameObject rangeIndicator;

	void Awake ()
	{
		// Hidden at start so it shows only while selected or through ShowRange.
		if (rangeIndicator != null)
		{
			rangeIndicator.SetActive(false);
		}
	}
	
	void Start()
	{
		childRenderer = GetComponentInChildren<MeshRenderer>();
		// May stay null, in which case UpdatePicture does nothing.
		buildingSpriteRenderer = GetComponentInChildren<SpriteRenderer>();
	}

	internal void ManualStart ()
	{
		// HP starts just above zero; construction then adds the rest in step with its timer.
		attackable.HP = 0.0001f;
		
		state = State.None;
		// A default timer so Update and the Is* queries have something to read before any
		// construction or upgrade.
		upgradeProcess = new Timer();
	}

	IEnumerator ConstructionProcess ()
	{
		if (ConstructionIndicator != null)
			ConstructionIndicator.SetActive(true);
		
		upgradeProcess = new Timer(config.ConstructionTime);
		constructionProcess = true;
		
		float lastProgress = 0;
		while (!upgradeProcess.IsEnded())
		{
			float completePercent = upgradeProcess.GetCompletePercent();
			
			// Adds only the progress gained since the last frame: going from 40% to 55% adds 15%
			// of MaxHP. Damage taken meanwhile is not restored.
			attackable.AddHP((completePercent - lastProgress) * attackable.MaxHP);
			lastProgress = completePercent;

			yield return null;
		}
		
		if (ConstructionIndicator != null)
			ConstructionIndicator.SetActive(false);
		
		// Records the build in game info before OnReady; ImmediateBuild reaches OnReady without
		// this step.
		OnFinishConstructing();
		
		OnReady();
	}

	private void OnFinishConstructing ()
	{
		attackable.player.gameInfo.BuildingBuilt(this);
	}

	public void StartBuilding ()
	{
		// State changes before the coroutine starts so listeners see Construction right away.
		state = State.Construction;
		
		StartCoroutine(ConstructionProcess());
	}
	
	public void ImmediateBuild ()
	{
		// Fills HP in one step and passes false so OnReady skips the statistics record.
		attackable.AddHP(attackable.MaxHP);
		
		OnReady(false);
	}

	void Update ()
	{
		// Only the owner triggers death here; other copies die through DieRPC sent from Die.
		if (attackable.IsOwner && attackable.IsAlmostDead())
		{
			Die();
		}
		
		UpdateButtonPercent();
	}
	
	private void UpdateButtonPercent ()
	{
		if (listener != null)
		{
			if (!upgradeProcess.IsEnded())
			{
				// Shown as the remaining fraction: 30% complete shows 0.7.
				listener.UpdateCooldownPercent(1 - upgradeProcess.GetCompletePercent());	
			}
			
			// Also inverted, so it reports the missing fraction of HP.
			listener.UpdateHealthPercent(1 - attackable.HpPercent);	
		}
	}
	 
	[RPC]
	public void DieRPC (float generatedWood, float generatedCrystals)
	{
		Spawn.SetResourceGenerated(ResourceType.Wood, generatedWood);
		Spawn.SetResourceGenerated(ResourceType.Crystal, generatedCrystals);
			
		Die(false);
	} 

	public void DestroyOwnBuilding()
	{
		Die(selfDestroy: true);
	}

	internal void Die(bool selfDestroy = false)
	{
		if (attackable.IsNetworkOwner)
		{
			// Sends the spawn's generated totals so remote copies match before they die too.
			networkView.RPC ("DieRPC", RPCMode.Others, Spawn.ResourceGenerated[ResourceType.Wood], Spawn.ResourceGenerated[ResourceType.Crystal]);
		}
		
		// The spawn slot and player are told first, before killer credit and game-info counts.
		OnDie(selfDestroy);
		
		
		if (attackable.killer != null)
		{
			attackable.killer.OnKill(this);
		}
		
		// A building of any other player counts as killed for the local player; a local one counts
		// as lost, sold or not.
		if (attackable.player != The.Players.Local)
		{
			The.Players.Local.gameInfo.BuildingKilled(this);
		}
		else
		{
			The.Players.Local.gameInfo.BuildingLost(this);
		}
		
		if (SpellContainer != null)
		{
			SpellContainer.RemoveAll();
		}
		
		// Destroy comes last because the calls before it still use this object's components and
		// config.
		attackable.Die();
		attackable.buffs.Died();
		graphTraveler.Die();
		TerminateBuildingbutton(selfDestroy);
		Explosion();
		attackable.TryDropResources(config.ConstructionCost);
		Destroy(gameObject);
	}

	private void Explosion()
	{
		if (attackable.BuildingPrefabConfig.Explosion != null)
		{
			Instantiate(attackable.BuildingPrefabConfig.Explosion, transform.position, Quaternion.identity);
		}
	}

	private void TerminateBuildingbutton(bool sold)
	{
		if (listener != null)
		{
			listener.OnDestroyBuilding(sold);
		}
	}

	/// <summary>
	/// Shared end of the timed build and ImmediateBuild. manually is true on the timed path, which
	/// alone logs to StatisticCollector; the AI only starts here, since ConfigureBuilding left
	/// AllowNextSpell false.
	/// </summary>
	public virtual void OnReady(bool manually = true)
	{
		state = State.Working;
		attackable.AutoHealEnabled = true;
		
		if (ai != null)
		{	
			ai.SpellContainer.AllowNextSpell = true;
			ai.enabled = true;	
			ai.ManualStart(false);
		}
			
		if (listener != null)
		{
			listener.OnBuildingReady(manually);
		}
		
		
		if (manually)
			StatisticCollector.BuildingBuilt(buildingKind, level, transform.position.x, this);
		
		attackable.player.OnBuildingConstructionDone(this);
	
		if (ProductionIndicator != null)
			ProductionIndicator.SetActive(true);
	}
	
	public bool StartUpgrade ()
	{
		if (!IsAllowedToUpgrade())
		{
			return false;
		}
		
		GameResources newLevelCost = GetIngameUpgradeCost();
		
		// When Consume returns false nothing has started and the caller gets false.
		if (!attackable.player.Consume(newLevelCost))
		{
			// Failed
			return false;
		}
		
		// The timer is set here so IsConstructionOrUpgrading is true at once; the coroutine
		// replaces upgradeProcess after waiting one frame.
		upgradeProcess = new Timer(BuildingsSetup.GetBuildingLevelConfig(buildingKind, level + 1).UpgradeTime);
		constructionProcess = false;
		StartCoroutine(Upgrade(level + 1));
	
		OnUpgradeStart();

		// Set after OnUpgradeStart, so the listener's upgrade-start hook runs before the Upgrading
		// state notice.
		state = State.Upgrading;

		return true;
	}
	
	public GameResources GetIngameUpgradeCost()
	{
		// Cost of the level being reached: at level 2 it reads level 3's UpgradeIngameCost.
		int nextLevelNumber = level + 1;
		BuildingLevelConfig nextLevelConfig = BuildingsSetup.GetBuildingLevelConfig(buildingKind, nextLevelNumber);
		return nextLevelConfig.UpgradeIngameCost;
	}
	
	protected IEnumerator Upgrade (int newLevel)
	{
		yield return null;
		BuildingLevelConfig nextLevelConfig = BuildingsSetup.GetBuildingLevelConfig(buildingKind, newLevel);
		
		upgradeProcess = new Timer(nextLevelConfig.UpgradeTime);
		constructionProcess = false;
		
		// The HP gain is the rise in max HP, taken before SetMaxHP: max 500 to 800 adds 300, so a
		// building at 450 ends at 750.
		float addHp = nextLevelConfig.UnitLevelConfig.MaxHP - attackable.MaxHP;
		
		while (!upgradeProcess.IsEnded())
		{
			yield return null;
		}
		
		attackable.SetMaxHP(nextLevelConfig.UnitLevelConfig.MaxHP);
		
		attackable.AddHP(addHp);
		// level changes only when the timer ends, so ranges and costs use the old level during the
		// upgrade.
		level = newLevel;
		
		if (animator != null)
			animator.Level = level;
		
		UpdatePicture();
		
		// SetConfig reads level, so it must follow the assignment above.
		SetConfig(nextLevelConfig);
		
		state = State.Working;
		OnUpgrade();
		attackable.player.OnBuildingUpgradeDone(this);
		
		// Only the network owner broadcasts the new level; SetLevelRPC applies it on other copies
		// without the timer or HP change.
		if (NetworkLogic.IsNetworkGame() && attackable.isNetworkOwner)
		{
			networkView.RPC("SetLevelRPC", RPCMode.Others, newLevel);
		}
		
		Debug.Log("Upgraded to level " + level);
		
		yield return null;
	}

	private void UpdatePicture()
	{
		if(buildingSpriteRenderer == null)
			return;
		
		// Sprites are listed from level 1: level 3 with 5 sprites uses index 2, level 6 with 5
		// sprites uses the last one.
		if(attackable.BuildingPrefabConfig.BuildingLevels.Count >= level)
		{
			buildingSpriteRenderer.sprite = attackable.BuildingPrefabConfig.BuildingLevels[level-1];
			return;
		}
		if(attackable.BuildingPrefabConfig.BuildingLevels.Count > 0)
		{
			buildingSpriteRenderer.sprite = attackable.BuildingPrefabConfig.BuildingLevels[attackable.BuildingPrefabConfig.BuildingLevels.Count-1];		
			return;
		}
	}

	[RPC]
	private void SetLevelRPC (int newLevel)
	{
		level = newLevel;
		
		if (animator != null)
			animator.Level = level;
		
		BuildingLevelConfig nextLevelConfig = BuildingsSetup.GetBuildingLevelConfig(buildingKind, newLevel);
		SetConfig(nextLevelConfig);
	}
	
	/// <summary>
	/// Spell stats are rebuilt from the kind's template at the current level, and each configured
	/// spell is looked up in SpellContainer by kind.
	/// </summary>
	protected virtual void SetConfig(BuildingLevelConfig newConfig)
	{
		levelConfig = newConfig;
		attackable.SetConfig(newConfig.UnitLevelConfig);
		graphTraveler.SetConfig(newConfig.UnitLevelConfig);
		
		foreach (SpellConfig spell in config.SpellConfig)
		{
			SpellContainer.Get(spell.SpellKind).config = spell.MakeLevel(level);
		}
	}
	
	private void OnUpgradeStart()
	{
		if (listener != null)
		{
			listener.OnUpgradeStart();
		}
	}
	
	internal void OnUpgrade()
	{
		if (listener != null)
		{
			listener.OnUpgradeFinish();
		}
	}

	public virtual void OnDie (bool sold = false)
	{
		// The spawn slot is told first, then the player along with whether it was sold.
		Spawn.OnBuildingDie();
		
		attackable.player.OnBuildingDie(this, sold);
	}
	
	/// <summary>
	/// Remote entry point: rebuilds the configs locally from the kind number and resolves the
	/// player and node by ID before the shared setup.
	/// </summary>
	[RPC]
	public void ConfigureBuildingRPC(NetworkPlayer player, string newName, int newBuildingKind, Vector3 offset, int nodeId, bool immediate, int startLevel = 1)
	{
		BuildingPrefabConfig prefabConfig = PrefabLibrary.GetBuildingPrefabConfig((BuildingKind)newBuildingKind);
		BuildingConfig buildingConfig = BuildingsSetup.GetBuildingConfig((BuildingKind)newBuildingKind);
		BuildingLevelConfig buildingLevelConfig = BuildingsSetup.GetBuildingLevelConfig((BuildingKind)newBuildingKind, startLevel);
		
		// Passes startLevel so remote buildings start at the same level as their level config.
		ConfigureBuilding(The.Players.GetPlayer (player), newName, prefabConfig, buildingConfig, buildingLevelConfig, offset, The.Graph.GetNode(nodeId), immediate, startLevel);
	}
	
	public void ConfigureBuilding(PlayerClass player, string newName, BuildingPrefabConfig buildingPrefabConfig, BuildingConfig buildingConfig, BuildingLevelConfig buildingLevelConfig, Vector3 offset, Node node, bool immediate, int startLevel = 1)
	{
		// Order matters: each component gets ManualAwake and its config before its ManualStart,
		// and Building.ManualStart runs only after attackable is set and MaxHP assigned.
		level = startLevel;
		name = newName;
		
		// True only for the local player in a network game; passed on to attackable.ManualStart.
		bool isLocalNetworkPlayer = player == The.Players.Local && NetworkLogic.IsNetworkGame();
		
		Spawn = node.slot.buildingSpawn;
		
		graphTraveler = GetComponent<GraphTraveler>();
		graphTraveler.ManualAwake();
		attackable = GetComponent<Attackable>();
		attackable.ManualAwake();
		healthBar = GetComponent<HealthBar>();
		attackable.ai = ai = GetComponent<AbstractAI>();
		if (ai != null)
		{
			ai.ManualAwake();
		}
		animator = GetComponent<MobAnimator>();
		
		graphTraveler.player = player;
		graphTraveler.config = buildingLevelConfig.UnitLevelConfig;
		
		attackable.player = player;
		attackable.config = buildingLevelConfig.UnitLevelConfig;
		attackable.graphTraveler = graphTraveler;
		attackable.MaxHP = buildingLevelConfig.UnitLevelConfig.MaxHP;
		
		config = buildingConfig;
		levelConfig = buildingLevelConfig;
		buildingKind = buildingPrefabConfig.BuildingKind;
		buildingRole = buildingLevelConfig.BuildingRole;
		
		if (animator != null)
		{	
			animator.ManualStart(null, attackable, null);
		}
		
		graphTraveler.ManualStart (player.MobGraph, node, offset, VolumeKind.Sprite);
		attackable.ManualStart(isLocalNetworkPlayer);
		healthBar.ManualStart();
		
		if (ai != null)
		{
			ai.attackable = attackable;
			
			// The building and its AI share one container; AllowNextSpell stays false until
			// OnReady.
			ai.SpellContainer = SpellContainer = new SpellContainer(attackable, animator, player);
			ai.attackable = attackable;
			ai.SpellContainer.Player = player;
			
			ai.SpellContainer.AddSpells(buildingConfig.SpellConfig, MonsterKind.None, level, true, level);
			ai.SpellContainer.AllowNextSpell = false;
		}
		
		// Resets HP to just above zero after MaxHP is set and creates the idle timer.
		ManualStart();
		
		graphTraveler.enabled = true;
		attackable.enabled = true;
		healthBar.enabled = false;
		enabled = true;
		
		node.slot.buildingSpawn.building = this;
		
		RecalculateMaxLevel(player);
		
		// Only the local player's buildings get a GUI listener; others keep it null, which every
		// listener call checks.
		if (attackable.player == The.Players.Local)
		{
			listener = The.gameLogic.gui.CreateBuildingButtonListener(buildingKind, Spawn, this);
		}
		
		if (animator != null)
		{
			animator.Level = level;
		}
	}
	
	public void RecalculateMaxLevel (PlayerClass player)
	{
		MaxLevel = Spawn.GetMaxLevel(buildingKind, player);
	}

	public bool IsMaxLevel ()
	{
		// A pending upgrade counts: at level 2 upgrading toward MaxLevel 3 this already reports
		// max, so no second upgrade is allowed.
		return level >= MaxLevel || (IsConstructionOrUpgrading() && 1 + level == MaxLevel);
	}

	public bool IsAllowedToUpgrade ()
	{
		return !IsMaxLevel() && !IsConstructionOrUpgrading();
	}

	
	public bool IsUpgrading()
	{
		return !upgradeProcess.IsEnded() && !constructionProcess;
	}
	
	/// <summary>
	/// True for construction or an upgrade alike; IsUpgrading and IsConstructing split it by
	/// constructionProcess.
	/// </summary>
	public bool IsConstructionOrUpgrading()
	{
		return !upgradeProcess.IsEnded();
	}
	
	public bool IsConstructing()
	{
		return !upgradeProcess.IsEnded() && constructionProcess;
	}
	
	/// <summary>
	/// Lazily yields one amount per resource in the current level's rates: deltaTime × rate /
	/// period × HP fraction, so 6 per 60 s over 1 s at 50% HP gives 0.05. The slot's remaining
	/// limit then caps it, and negative results are logged and skipped.
	/// </summary>
	public IEnumerable<KeyValuePair<ResourceType, float>> GetResourcesGenerationAmount (float deltaTime)
	{
		if (config.ResourceGenerationSpeed != null)
		{
			foreach (var r in levelConfig.ResourceGenerationSpeed)
			{
				float amount = ((deltaTime * r.Value) / config.ResourceGenerationPeriod) * attackable.HpPercent;
				if (Spawn.resourceLimitMap.ContainsKey(r.Key))
				{
					amount = Mathf.Min(Spawn.resourceLimitMap[r.Key] - Spawn.ResourceGenerated[r.Key], amount);
				}
				if (amount < 0)
				{
					Debug.Log("Negative " + r.Key + " at " + Spawn.name + ". delta time = " + deltaTime);
				}
				else
				{
					yield return new KeyValuePair <ResourceType, float>(r.Key, amount);
				}
			}
		}   
	}
	
	
	public void GenerateResources (float deltaTime)
	{
		// Generation runs while Working and also while Upgrading, but not during construction.
		if (state != State.Working && state != State.Upgrading) {
			return;
		}
		
		if (config.ResourceGenerationSpeed != null)
		{
			foreach (KeyValuePair<ResourceType, float> r in GetResourcesGenerationAmount(deltaTime))
			{
				// Each amount goes to the player's per-frame tally and to the slot's running
				// total, which the limit cap in GetResourcesGenerationAmount reads.
				attackable.player.ResourceGeneratedLastFrame[r.Key] += r.Value;
				Spawn.AddResourceGenerated(r.Key, r.Value);
			}
		}   
	}

	public static bool IsAlive (Building building)
	{
		// The null check comes first, so a null building counts as dead.
		return building != null && building.attackable.IsAlive();
	}
	
	public void OnHit (float damage)
	{
		if (listener != null)
		{
			listener.OnHit(buildingKind, damage);
		}
	}

	public void OnPress (bool isDown)
	{
		// A press hides any open panel; the release selects this building.
		if (isDown)
		{
			The.gameLogic.gui.HideVisiblePanel();
		}
		else
		{
			The.gameLogic.gui.SetSelectedBuilding(this);
		}
	}

	public void ShowRange (float value)
	{
		if (rangeIndicator == null)
		{
			return;
		}

		// value is used directly as local scale, unlike the Selected setter, which divides by the
		// parent scale.
		rangeIndicator.transform.localScale = Vector3.one * value;
		rangeIndicator.SetActive(value > 0);
	}

	/// <summary>
	/// Shows the first spell's range at the current level.
	/// </summary>
	internal void ShowCurrentRage ()
	{
		BuildingConfig config = BuildingsSetup.GetBuildingConfig(buildingKind);
		ShowRange(config.SpellConfig[0].MakeLevel(level).AttackRange);
	}

	/// <summary>
	/// Shows the first spell's range at the next level, for previewing an upgrade.
	/// </summary>
	internal void ShowUpgradeRage ()
	{
		BuildingConfig config = BuildingsSetup.GetBuildingConfig(buildingKind);
		ShowRange(config.SpellConfig[0].MakeLevel(level + 1).AttackRange);
	}
}
