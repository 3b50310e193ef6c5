using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A unit on the map: ties together its Attackable body, GraphTraveler movement, MobAnimator, AI
/// and spells. Enemy units walk from the gate to the finish, where they cost the base HP; other
/// units walk toward the gate. A path given through the AI is walked node by node first.
/// </summary>
public class Monster : MonoBehaviour
{
	const float CorpseTime = 2f;

	internal MonsterKind MonsterKind;
	internal int level;
	internal bool IsHero;
	internal MonsterLevelConfig config;
	internal Attackable attackable;
	internal GraphTraveler graphTraveler;
	internal MobAnimator animator;
	internal HealthBar healthBar;
	internal AbstractAI ai;
	internal SpellContainer SpellContainer;
	internal SpellContainer DeathSpellContainer;
	internal Attackable currentTarget;
	internal Node defaultTarget;
	internal int ammoCount;
	internal MonsterState state;

	Queue<Node> waypoints;
	bool movingToDefaultTarget;
	bool dead;

	public static bool IsAlive(Monster monster)
	{
		return monster != null && monster.IsAlive();
	}

	public bool IsAlive()
	{
		return !dead && Attackable.IsAlive(attackable);
	}

	/// <summary>
	/// The prefab's own settings (animations, icon, drawing).
	/// </summary>
	internal UnitPrefabConfig InternalPrefabConfig {
		get { return GetComponent<UnitPrefabConfig>(); }
	}

	/// <summary>
	/// Sets up a new (or pooled) unit of the player at spawn; without a spawn node, enemies of the
	/// local player start at the first gate and the others at the finish.
	/// </summary>
	public void ConfigureComponents(PlayerClass player, MonsterKind monsterKind, MonsterLevelConfig monsterConfig, string unitName, int unitLevel, bool hero, Node spawn, bool idle)
	{
		name = unitName;
		MonsterKind = monsterKind;
		level = unitLevel;
		IsHero = hero;
		config = monsterConfig;
		dead = false;
		ai = null;
		currentTarget = null;
		waypoints = null;
		movingToDefaultTarget = false;
		state = MonsterState.Idle;

		attackable = GetComponent<Attackable>();
		graphTraveler = GetComponent<GraphTraveler>();
		animator = GetComponent<MobAnimator>();
		healthBar = GetComponent<HealthBar>();
		graphTraveler.ManualAwake();
		attackable.ManualAwake();

		UnitLevelConfig unit = monsterConfig.UnitLevelConfig;
		attackable.player = player;
		attackable.monster = this;
		attackable.config = unit;
		attackable.graphTraveler = graphTraveler;
		attackable.healthBar = healthBar;
		attackable.MaxHP = unit.MaxHP;
		attackable.ShowBullets = monsterConfig.ShowBullets;
		ammoCount = unit.MaxAmmo;

		graphTraveler.player = player;
		graphTraveler.config = unit;
		graphTraveler.AllowRotation = true;
		bool enemyOfLocal = IsEnemyOfLocal(player);
		var graphInfo = The.gameLogic.GraphInfo;
		if (spawn == null && graphInfo != null) {
			spawn = enemyOfLocal ? graphInfo.Gates[0] : graphInfo.Finish;
		}
		if (graphInfo != null) {
			defaultTarget = enemyOfLocal ? graphInfo.Finish : graphInfo.Gates[0];
		}
		var offset = unit.PositionOffset + new Vector3(0, 0, player.GetBestOffset(unit.MinZ, unit.MaxZ));
		var prefabConfig = InternalPrefabConfig;
		graphTraveler.ManualStart(hero && player.HeroGraph != null ? player.HeroGraph : player.MobGraph, spawn, offset, prefabConfig != null ? prefabConfig.VolumeKind : VolumeKind._3D);
		graphTraveler.OnStop = OnReachedTarget;
		graphTraveler.enabled = true;

		attackable.ManualStart(player == The.Players.Local && NetworkLogic.IsNetworkGame());
		attackable.AutoHealEnabled = unit.AutoHealSpeed > 0;
		attackable.enabled = true;
		DeathSpellContainer = new SpellContainer(attackable, animator, player);

		if (healthBar != null) {
			healthBar.ManualStart();
		}
		if (animator != null) {
			animator.ManualStart(this, attackable, null);
			animator.Level = level;
			animator.Reset();
		} else {
			FinishReset();
		}
		if (idle) {
			StopMove();
		}
	}

	static bool IsEnemyOfLocal(PlayerClass player)
	{
		return The.Players.Local != null && The.Players.Local.IsEnemy(player);
	}

	/// <summary>
	/// Called by the animator once it is back in its start state: the unit is ready to act.
	/// </summary>
	public void FinishReset()
	{
		dead = false;
		state = MonsterState.Idle;
		enabled = true;
	}

	public void SetConfig(MonsterLevelConfig monsterConfig)
	{
		config = monsterConfig;
		attackable.SetConfig(monsterConfig.UnitLevelConfig);
		graphTraveler.SetConfig(monsterConfig.UnitLevelConfig);
	}

	internal void SetPath(PathInfo path)
	{
		if (path == null || path.Path == null || path.Path.Count == 0) return;
		waypoints = new Queue<Node>(path.Path);
		defaultTarget = waypoints.Dequeue();
	}

	public void SetState(MonsterState newState)
	{
		state = newState;
	}

	public void StartMove(GraphPosition position)
	{
		movingToDefaultTarget = false;
		graphTraveler.StartMove(position);
		state = MonsterState.Walk;
	}

	public void MoveToDefaultTarget()
	{
		if (defaultTarget == null) return;
		graphTraveler.StartMove(defaultTarget.GetAnyGraphPosition());
		movingToDefaultTarget = true;
		state = MonsterState.Walk;
	}

	public void StopMove()
	{
		graphTraveler.StopMove();
		if (state == MonsterState.Walk) {
			state = MonsterState.Idle;
		}
	}

	public void StartLookAt(Vector3 position)
	{
		graphTraveler.LookAt(position);
	}

	public void StartLookAtTarget(Attackable target)
	{
		currentTarget = target;
		if (target != null) {
			StartLookAt(target.Position);
		}
	}

	/// <summary>
	/// Next waypoint, or at the finish an enemy of the local player costs base HP and leaves.
	/// </summary>
	bool OnReachedTarget(GraphTraveler traveler)
	{
		if (!movingToDefaultTarget || dead) {
			return true;
		}
		if (waypoints != null && waypoints.Count > 0) {
			defaultTarget = waypoints.Dequeue();
			MoveToDefaultTarget();
			return false;
		}
		var graphInfo = The.gameLogic.GraphInfo;
		if (graphInfo != null && defaultTarget == graphInfo.Finish && IsEnemyOfLocal(attackable.player)) {
			The.gameLogic.OnDamage(this);
		}
		state = MonsterState.Idle;
		return true;
	}

	void Update()
	{
		if (dead || attackable == null) return;
		if (attackable.IsOwner && attackable.IsAlmostDead()) {
			Kill();
			return;
		}
		// The AI also moves the traveler directly, so walking and idling follow the traveler; a
		// cast holds its state until it ends.
		if (state != MonsterState.Casting || SpellContainer == null || !SpellContainer.IsCasting()) {
			state = graphTraveler.IsMoving() ? MonsterState.Walk : MonsterState.Idle;
		}
	}

	/// <summary>
	/// Killed in a fight: the killer is credited, resources drop, death spells fire, then the
	/// corpse stays a moment.
	/// </summary>
	void Kill()
	{
		PlayerClass killer = attackable.killer;
		if (killer != null) {
			killer.OnKill(this, true);
		}
		attackable.TryDropResources(config.BuyCost);
		foreach (var spell in DeathSpellContainer.allSpells) {
			spell.Cast(null, false);
		}
		OnDie();
		StartCoroutine(DestroyLater());
	}

	IEnumerator DestroyLater()
	{
		yield return new WaitForSeconds(CorpseTime);
		Destroy();
	}

	/// <summary>
	/// Ends the unit's life (killed, or through at the finish): its player counts one unit less, the
	/// AI stops and the body leaves The.Cells.
	/// </summary>
	public void OnDie()
	{
		if (dead) return;
		dead = true;
		state = MonsterState.Dead;
		PlayerClass player = attackable.player;
		if (player != null) {
			if (!IsHero) {
				player.MonsterCount--;
			}
			player.OnDie(config.BuyCost);
		}
		if (ai != null) {
			ai.StopAllCoroutines();
			ai.AiRunning = false;
			ai.enabled = false;
		}
		attackable.Die();
		attackable.buffs.Died();
		graphTraveler.StopMove();
		graphTraveler.Die();
		if (healthBar != null) {
			healthBar.SetVisible(false);
		}
		if (animator != null) {
			animator.Death = true;
		}
	}

	/// <summary>
	/// The copy of a peer's unit, sent by AddMonster on the owner's side: set up as the owner set it
	/// up, it walks to its target; the owner decides its fights and its death.
	/// </summary>
	[RPC]
	void ConfigureMonsterRPC(NetworkPlayer owner, int monsterKind, int unitLevel, string unitName, Vector3 offset, bool hero)
	{
		PlayerClass player = The.Players.GetPlayer(owner);
		MonsterKind kind = (MonsterKind)monsterKind;
		Debug.Log("Configure remote " + unitName);
		ConfigureComponents(player, kind, MonstersSetup.GetMonsterLevelConfig(kind, unitLevel), unitName, unitLevel, hero, null, false);
		graphTraveler.SetOfffset(offset);
		if (hero) {
			player.Hero = this;
		}
		MoveToDefaultTarget();
	}

	/// <summary>
	/// Removes the unit with its spells; outside network games it is only hidden, so ObjectPool can
	/// hand it out again.
	/// </summary>
	public void Destroy()
	{
		if (SpellContainer != null) {
			SpellContainer.DestroyAll();
		}
		if (DeathSpellContainer != null) {
			DeathSpellContainer.DestroyAll();
		}
		if (Session.GameType == GameType.Network) {
			NetworkLogic.NetworkDestroy(gameObject);
		} else {
			gameObject.SetActive(false);
		}
	}
}
