using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Configs of the player's own spells, and lookups that also find the spells configured on units
/// (MonstersSetup) and buildings (BuildingsSetup).
/// </summary>
public static class SpellsSetup
{
	static readonly Dictionary<SpellKind, SpellConfig> Spells = new Dictionary<SpellKind, SpellConfig>();
	static bool unitSpellsAdded;

	static SpellsSetup()
	{
		var list = new List<SpellConfig>
		{
			new SpellConfig
			{
				// The spell stays busy while the hero lives and cools down after its death.
				SpellKind = SpellKind.SpawnHero,
				Race = Race.Human,
				Kind = SpellTarget.OnFriend,
				ShowInUI = true,
				MaxLevel = 1,
				CooldownDelay = 10
			},
			new SpellConfig
			{
				SpellKind = SpellKind.TeleportHero,
				Race = Race.Human,
				Kind = SpellTarget.OnFriend,
				ShowInUI = true,
				MaxLevel = 5,
				CooldownDelay = new lfloat(30, -3)
			},
			new SpellConfig
			{
				SpellKind = SpellKind.Reinforce,
				Race = Race.Human,
				Kind = SpellTarget.OnFriend,
				ShowInUI = true,
				MaxLevel = 5,
				CooldownDelay = new lfloat(45, -4)
			},
			new SpellConfig
			{
				// Special1 eruptions; each hits ground units within AttackRange of the crater and
				// sets them burning for EffectPower damage a second.
				SpellKind = SpellKind.VolcanoEruption,
				Race = Race.Human,
				ShowInUI = true,
				MaxLevel = 5,
				DamageEffects = DamageEffect.Fire,
				AttackDamage = 150,
				AttackRange = 3,
				AttackRange2 = 6,
				Special1 = new lfloat(3, 1),
				EffectPower = new lfloat(20, 10),
				EffectDuration = 3,
				CooldownDelay = 40,
				IncludeCategory = new List<UnitCategory> { UnitCategory.Ground }
			},
			new SpellConfig
			{
				SpellKind = SpellKind.CallTheBomb,
				Race = Race.Human,
				ShowInUI = true,
				MaxLevel = 5,
				DamageEffects = DamageEffect.AnyDamage,
				RangeKind = RangeKind.Center,
				SplashAttackDamage = 500,
				SplashAttackRadius = 4,
				CastTime = 1,
				CooldownDelay = new lfloat(60, -5),
				IncludeCategory = new List<UnitCategory> { UnitCategory.Ground }
			}
		};
		foreach (var config in list) {
			Spells.Add(config.SpellKind, config);
		}
	}

	/// <summary>
	/// The first config of a kind found on a unit or building counts, unless the kind has its own
	/// entry above.
	/// </summary>
	static void AddUnitSpells()
	{
		unitSpellsAdded = true;
		foreach (MonsterKind monsterKind in Enum.GetValues(typeof(MonsterKind))) {
			var monster = MonstersSetup.GetMonsterConfig(monsterKind, false);
			if (monster != null) {
				AddIfMissing(monster.SpellConfig);
				AddIfMissing(new[] { monster.DeathSpell });
			}
		}
		foreach (BuildingKind buildingKind in Enum.GetValues(typeof(BuildingKind))) {
			if (buildingKind == BuildingKind.None) continue;
			var building = BuildingsSetup.GetBuildingConfig(buildingKind);
			if (building != null) {
				AddIfMissing(building.SpellConfig);
			}
		}
	}

	static void AddIfMissing(IEnumerable<SpellConfig> configs)
	{
		if (configs == null) return;
		foreach (var config in configs) {
			if (config != null && !Spells.ContainsKey(config.SpellKind)) {
				Spells.Add(config.SpellKind, config);
			}
		}
	}

	public static SpellConfig GetSpellConfig(SpellKind spellKind)
	{
		SpellConfig result;
		if (!Spells.TryGetValue(spellKind, out result) && !unitSpellsAdded) {
			AddUnitSpells();
			Spells.TryGetValue(spellKind, out result);
		}
		if (result == null) {
			Debug.LogError("No spell config for " + spellKind);
		}
		return result;
	}

	public static int GetMaxLevel(SpellKind spellKind)
	{
		var config = GetSpellConfig(spellKind);
		return config != null ? config.MaxLevel : 1;
	}

	public static SpellLevelConfig GetSpellLevelConfig(SpellKind spellKind, MonsterKind monsterKind, SpellConfig config, int level)
	{
		return config.MakeLevel(level);
	}

	/// <summary>
	/// A spell the unit configures itself (such as the hero's gun) is read from the unit's config;
	/// other spells from the table.
	/// </summary>
	public static SpellLevelConfig GetSpellLevelConfig(SpellKind spellKind, MonsterKind monsterKind, int level, int monsterLevel)
	{
		SpellConfig config = null;
		var monster = MonstersSetup.GetMonsterConfig(monsterKind, false);
		if (monster != null) {
			config = monster.SpellConfig.Find(x => x.SpellKind == spellKind);
		}
		if (config == null) {
			config = GetSpellConfig(spellKind);
		}
		return config.MakeLevel(level, monsterLevel);
	}

	/// <summary>
	/// The plain hand-to-hand attack of a unit; set fields override these defaults.
	/// </summary>
	public class DefaultMeleeAttack : SpellConfig
	{
		public DefaultMeleeAttack()
		{
			SpellKind = SpellKind.DefaultMeleeAttack;
			SpellRange = SpellRange.Melee;
			DefaultAttack = true;
			MaxFireAngle = 90;
			DamageEffects = DamageEffect.AnyBulletDamage;
			AttackRange = 0.5f;
			CastTime = 0.5f;
			CooldownDelay = 1.5f;
		}
	}

	/// <summary>
	/// The plain shot of a unit; set fields override these defaults.
	/// </summary>
	public class DefaultRangedAttack : SpellConfig
	{
		public DefaultRangedAttack()
		{
			SpellKind = SpellKind.DefaultRangedAttack;
			SpellRange = SpellRange.Ranged;
			DefaultAttack = true;
			MaxFireAngle = 90;
			DamageEffects = DamageEffect.AnyBulletDamage;
			AttackRange = 6;
			CastTime = 0.2f;
			CooldownDelay = 1.5f;
		}
	}
}
