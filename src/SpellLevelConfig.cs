using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Values of a spell at one level, made by SpellConfig.MakeLevel; artifacts and skills adjust them
/// afterwards (AddParam, SetShotPerMinute).
/// </summary>
public class SpellLevelConfig
{
	public SpellKind SpellKind;
	public int Level;
	public SpellTarget Kind;
	public SpellRange SpellRange;
	public SpellRangeKind RangeKind;

	public bool ShowInUI;
	public bool DefaultAttack;
	public bool Automatic;
	public bool CanCancelCast;
	public bool CanWalkAndCast;
	public bool DisablePrediction;
	public bool UsePrediction;
	public bool FriendlyFire;
	public TouchPhase RequiredTouchPhase;

	public GameResources CastCost;
	public float AttackDamage;
	public float AttackRange;
	public float AttackRange2;
	public float MinAttackRange;
	public float MinDamage;
	public float MaxFireAngle;
	public float CastTime;
	public float CooldownDelay;
	public float GlobalCooldown;
	public SpellCooldownGroup ColldownGroup;
	public int AmmoCount;

	public DamageEffect DamageEffects;
	/// <summary>Multiplies the damage per target category.</summary>
	public DamageBonus DamageKoef;
	/// <summary>Adds to the damage per target category.</summary>
	public DamageBonus DamageBonus;
	/// <summary>Targets of these categories win ties when choosing a target.</summary>
	public UnitCategory PrioritizedCategory;
	public List<UnitCategory> IncludeCategory;
	public List<UnitCategory> ExcludeCategory;

	public float Duration;
	public float EffectDuration;
	public float EffectPower;
	public float Special1;
	public float SplashAttackDamage;
	public float SplashAttackRadius;
	public int SplashMaxMonsterCount;
	public float MinSplashDamage;

	/// <summary>
	/// Whether the caster's player may hit the target: enemies for Enemy spells (everyone with
	/// FriendlyFire), friends for OnFriend spells; then the target must have all categories of one
	/// IncludeCategory entry (any, when the list is empty) and of no ExcludeCategory entry.
	/// Invulnerable units are hit only by spells that include them.
	/// </summary>
	public bool FitCategory(PlayerClass player, Attackable target)
	{
		if (!Attackable.IsAlive(target)) {
			return false;
		}
		if (player != null && target.player != null) {
			if (Kind == SpellTarget.Enemy && !FriendlyFire && !player.IsEnemy(target.player)) {
				return false;
			}
			if (Kind == SpellTarget.OnFriend && !player.IsFriend(target.player)) {
				return false;
			}
		}
		UnitCategory category = target.Category;
		bool included = IncludeCategory.Count == 0 && (category & UnitCategory.Invul) == 0;
		foreach (var include in IncludeCategory) {
			if ((category & include) == include) {
				included = true;
				break;
			}
		}
		if (!included) {
			return false;
		}
		foreach (var exclude in ExcludeCategory) {
			if (exclude != UnitCategory.None && (category & exclude) == exclude) {
				return false;
			}
		}
		return true;
	}

	public void AddParam(SpellParamKind param, float value)
	{
		switch (param) {
			case SpellParamKind.AttackDamage: AttackDamage += value; break;
			case SpellParamKind.AttackRange: AttackRange += value; break;
			case SpellParamKind.CastTime: CastTime = Mathf.Max(0, CastTime + value); break;
			case SpellParamKind.CooldownDelay: CooldownDelay = Mathf.Max(0, CooldownDelay + value); break;
			case SpellParamKind.Duration: Duration += value; break;
			case SpellParamKind.SplashAttackDamage: SplashAttackDamage += value; break;
			case SpellParamKind.SplashAttackRadius: SplashAttackRadius += value; break;
		}
	}

	/// <summary>
	/// Sets the cooldown so that cast time plus cooldown gives that many casts a minute, e.g. 120
	/// shots with a cast time of 0.1 s give a cooldown of 0.4 s.
	/// </summary>
	public void SetShotPerMinute(float shotsPerMinute)
	{
		if (shotsPerMinute > 0.0001f) {
			CooldownDelay = Mathf.Max(0, 60f / shotsPerMinute - CastTime);
		}
	}
}
