using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hit points, armour, energy, buffs and death of a unit or a building. It is listed in The.Cells
/// while alive. Hits bring HP to zero; the owning Monster or Building then sees IsAlmostDead and
/// runs its death, which calls Die.
/// </summary>
public class Attackable : LivingCreature
{
	/// <summary>Whether one attacker may claim this unit (attackedBy) so others leave it alone.</summary>
	public bool lockable = true;
	/// <summary>Where hit effects sit, from the hit target.</summary>
	public Vector3 damageZoneOffset;

	internal UnitLevelConfig config;
	internal Monster monster;
	internal AbstractAI ai;
	internal BuffContainer buffs = new BuffContainer();
	internal Attackable attackedBy;
	/// <summary>The player who hit last; credited with the kill.</summary>
	internal PlayerClass killer;
	internal bool AutoHealEnabled;
	internal bool ShowBullets;
	internal bool isNetworkOwner;
	/// <summary>The child tagged GameLogic.TagHitTarget, or this object; shots aim here.</summary>
	internal GameObject hitTarget;

	bool alive;
	float hp;
	float maxHP;
	float energy;
	/// <summary>Damage not yet taken from HP: small hits (damage over time) gather here until they
	/// make up one hit point.</summary>
	float damageAccumulator;
	float lastHitTime;
	float lastEnergySpentTime;
	readonly Dictionary<DamageEffect, DamageEffectPrefab> damageEffects = new Dictionary<DamageEffect, DamageEffectPrefab>();

	static readonly DamageEffect[] SingleEffects = { DamageEffect.Blood, DamageEffect.Fire, DamageEffect.PoisonBlood, DamageEffect.Sparks, DamageEffect.WoodSparks, DamageEffect.StealUnitEffect };

	public static bool IsAlive(Attackable attackable)
	{
		return attackable != null && attackable.IsAlive();
	}

	public override bool IsNetworkOwner {
		get { return isNetworkOwner; }
		set { isNetworkOwner = value; }
	}

	internal float HP {
		get { return hp; }
		set { hp = value; }
	}

	internal float MaxHP {
		get { return maxHP; }
		set { maxHP = value; }
	}

	internal float HpWithAccumulator {
		get { return hp - damageAccumulator; }
	}

	internal float HpPercent {
		get { return maxHP > 0 ? Mathf.Clamp01(hp / maxHP) : 1; }
	}

	internal float Energy {
		get { return energy; }
	}

	internal float EnergyPercent {
		get { return config != null && config.MaxEnergy > 0 ? Mathf.Clamp01(energy / config.MaxEnergy) : 1; }
	}

	internal UnitCategory Category {
		get { return config != null ? config.Category : UnitCategory.None; }
	}

	internal BuildingPrefabConfig BuildingPrefabConfig {
		get { return GetComponent<BuildingPrefabConfig>(); }
	}

	/// <summary>
	/// True until Die, also at zero HP: the death itself (death spells included) still acts as the
	/// unit.
	/// </summary>
	public override bool IsAlive()
	{
		return alive;
	}

	/// <summary>
	/// Out of hit points but not yet through its death.
	/// </summary>
	public bool IsAlmostDead()
	{
		return alive && hp <= 0;
	}

	public override bool HasCategory(UnitCategory unitCategory)
	{
		return (Category & unitCategory) == unitCategory;
	}

	public bool IsHero()
	{
		return monster != null && monster.IsHero;
	}

	public bool IsCurrentPlayerHero()
	{
		return IsHero() && player != null && player == The.Players.Local && player.Hero == monster;
	}

	public float GetArmor()
	{
		return config != null ? config.Armor : 0;
	}

	/// <summary>
	/// Clears what a pooled object kept from its last life.
	/// </summary>
	public new void ManualAwake()
	{
		base.ManualAwake();
		config = null;
		monster = null;
		ai = null;
		buffs = new BuffContainer();
		attackedBy = null;
		killer = null;
		AutoHealEnabled = false;
		ShowBullets = false;
		isNetworkOwner = false;
		alive = false;
		hp = 0;
		maxHP = 0;
		energy = 0;
		damageAccumulator = 0;
		hitTarget = FindHitTarget();
	}

	/// <summary>
	/// Config, MaxHP and player must be set. Starts with full HP and the initial energy, and joins
	/// The.Cells.
	/// </summary>
	public void ManualStart(bool isNetworkOwner = false)
	{
		base.ManualStart();
		this.isNetworkOwner = isNetworkOwner;
		alive = true;
		hp = maxHP;
		damageAccumulator = 0;
		energy = config != null ? Mathf.Min(config.InitialEnergy, config.MaxEnergy) : 0;
		lastHitTime = float.NegativeInfinity;
		lastEnergySpentTime = float.NegativeInfinity;
		if (hitTarget == null) {
			hitTarget = FindHitTarget();
		}
		if (The.Cells != null) {
			The.Cells.Add(this);
		}
	}

	GameObject FindHitTarget()
	{
		foreach (Transform child in GetComponentsInChildren<Transform>()) {
			if (child.tag == GameLogic.TagHitTarget) {
				return child.gameObject;
			}
		}
		return gameObject;
	}

	/// <summary>
	/// Keeps the HP percentage when the level config changes.
	/// </summary>
	public void SetConfig(UnitLevelConfig unitConfig)
	{
		float percent = HpPercent;
		config = unitConfig;
		maxHP = unitConfig.MaxHP;
		hp = percent * maxHP;
		energy = Mathf.Min(energy, unitConfig.MaxEnergy);
	}

	public void SetMaxHP(float value)
	{
		maxHP = value;
		hp = Mathf.Min(hp, maxHP);
	}

	/// <summary>
	/// Sets max and current HP at once (cutscenes and cheats).
	/// </summary>
	public void SetMaxHpCinematic(int value)
	{
		maxHP = value;
		hp = value;
		damageAccumulator = 0;
		SendHP();
	}

	public void AddHP(float value)
	{
		if (!alive) return;
		hp = Mathf.Min(maxHP, hp + value);
		SendHP();
	}

	public void AddEnergy(float value)
	{
		float max = config != null ? config.MaxEnergy : 0;
		energy = Mathf.Clamp(energy + value, 0, max);
	}

	public void SetEnergy(float value)
	{
		energy = Mathf.Max(0, value);
	}

	public void ConsumeEnergy(float value)
	{
		energy = Mathf.Max(0, energy - value);
		lastEnergySpentTime = Time.time;
	}

	public void AddBuff(Buff buff)
	{
		buffs.Add(buff);
	}

	/// <summary>
	/// Damage of a spell's own hit: AttackDamage times the category multiplier plus the category
	/// bonus, less armour, at least MinDamage.
	/// </summary>
	public void HitWithConfig(SpellLevelConfig spellConfig, PlayerClass attacker)
	{
		float damage = spellConfig.AttackDamage * spellConfig.DamageKoef.GetBonus(Category, 1f) + spellConfig.DamageBonus.GetBonus(Category, 0f) - GetArmor();
		Hit(Mathf.Max(spellConfig.MinDamage, damage), spellConfig.DamageEffects, null, attacker);
	}

	/// <summary>
	/// Buffs may change the damage first. Only the owner of the unit takes hits; in network games it
	/// sends the resulting HP to the others.
	/// </summary>
	public void Hit(float damage, DamageEffect effects, Attackable attacker, PlayerClass attackerPlayer)
	{
		if (!IsAlive() || !IsOwner) return;
		damage = buffs.OnAttacked(damage);
		if (damage <= 0) return;
		lastHitTime = Time.time;
		if (attackerPlayer != null) {
			killer = attackerPlayer;
		}
		if (player != null) {
			player.OnHit(damage);
		}
		damageAccumulator += damage;
		if (damageAccumulator >= 1 || damageAccumulator >= hp) {
			hp = Mathf.Max(0, hp - damageAccumulator);
			damageAccumulator = 0;
			SendHP();
		}
		ShowDamageEffects(effects, damage);
	}

	void ShowDamageEffects(DamageEffect effects, float damage)
	{
		if (config == null || hitTarget == null) return;
		DamageEffect shown = config.DamageEffects & effects;
		if (shown == DamageEffect.None) return;
		foreach (var single in SingleEffects) {
			if ((shown & single) == 0) continue;
			DamageEffectPrefab effect;
			if (!damageEffects.TryGetValue(single, out effect)) {
				var prefab = PrefabLibrary.GetDamageEffectPrefab(single);
				if (prefab != null) {
					var instance = (Transform)Instantiate(prefab.transform);
					instance.parent = hitTarget.transform;
					instance.localPosition = damageZoneOffset;
					effect = instance.GetComponent<DamageEffectPrefab>();
				}
				damageEffects[single] = effect;
			}
			if (effect != null) {
				effect.Make(hitTarget.transform, damage);
			}
		}
	}

	void SendHP()
	{
		if (NetworkLogic.IsNetworkGame() && isNetworkOwner) {
			networkView.RPC("SetHPRPC", RPCMode.Others, hp);
		}
	}

	[RPC]
	void SetHPRPC(float newHp)
	{
		hp = newHp;
	}

	/// <summary>
	/// Drops what the kill gives to the local player: per resource, with DropChance, the cost paid
	/// for this unit times DropPercent plus DropAbsolute. Gold is capped by the level's limit.
	/// </summary>
	public void TryDropResources(Dictionary<ResourceType, int> cost)
	{
		PlayerClass receiver = killer ?? player;
		if (receiver == null || receiver != The.Players.Local || config == null || config.Drop == null) return;
		var drop = config.Drop;
		int dropIndex = 0;
		foreach (var chance in drop.DropChance) {
			if (Random.value >= lfloat.GetValue(chance.Value, config.Level)) continue;
			int paid;
			cost.TryGetValue(chance.Key, out paid);
			lfloat percent, absolute;
			drop.DropPercent.TryGetValue(chance.Key, out percent);
			drop.DropAbsolute.TryGetValue(chance.Key, out absolute);
			int amount = Mathf.RoundToInt(paid * lfloat.GetValue(percent, config.Level) + lfloat.GetValue(absolute, config.Level));
			if (amount <= 0) continue;
			if (chance.Key == ResourceType.Gold) {
				// DropGold counts what is left under the limit; only that much drops.
				int dropped = receiver.GoldDropped;
				if (!receiver.DropGold(amount)) continue;
				amount = receiver.GoldDropped - dropped;
			}
			The.gameLogic.DropResource(chance.Key, amount, graphTraveler != null ? graphTraveler.graphPosition : default(GraphPosition), dropIndex++);
		}
	}

	/// <summary>
	/// Leaves The.Cells; the caller plays the rest of the death.
	/// </summary>
	public void Die()
	{
		alive = false;
		hp = 0;
		AutoHealEnabled = false;
		attackedBy = null;
		if (The.Cells != null) {
			The.Cells.Remove(this);
		}
	}

	/// <summary>
	/// Runs buffs, heals AutoHealDelay seconds after the last hit and regenerates energy
	/// EnergyRegenDelay seconds after the last spending.
	/// </summary>
	void Update()
	{
		if (!IsAlive() || config == null) return;
		buffs.Update();
		if (AutoHealEnabled && config.AutoHealSpeed > 0 && hp < maxHP && Time.time >= lastHitTime + config.AutoHealDelay) {
			hp = Mathf.Min(maxHP, hp + config.AutoHealSpeed * Time.deltaTime);
		}
		if (config.EnergyRegenSpeed > 0 && energy < config.MaxEnergy && Time.time >= lastEnergySpentTime + config.EnergyRegenDelay) {
			energy = Mathf.Min(config.MaxEnergy, energy + config.EnergyRegenSpeed * Time.deltaTime);
		}
	}
}
