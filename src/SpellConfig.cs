/*
 * Holds the setup of one spell, with defaults for any field a spell leaves unset. MakeLevel turns
 * it into a SpellLevelConfig for one level: plain fields are carried over, lfloat fields are read
 * at the spell level, and the damage is read at the caster level. Research cost and time, Reqs,
 * CooldownFromSkill, DisableAggro and the punch values are not carried into the level. ToPopup
 * builds the requirements and cast cost lines.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Setup data of a spell; MakeLevel turns it into the values of one level. Fields of type lfloat
/// may change with the level.
/// </summary>
public class SpellConfig
{
	public SpellKind SpellKind;
	public Race Race;
	public SpellTarget Kind = SpellTarget.Enemy;
	public SpellRange SpellRange = SpellRange.Ranged;
	public RangeKind RangeKind = RangeKind.CenterToEdge;
	public int MaxLevel = 20;

	public bool ShowInUI;
	public bool DefaultAttack;
	public bool Automatic;
	public bool CanCancelCast;
	public bool CanWalkAndCast;
	public bool DisableAggro;
	public bool DisablePrediction;
	public bool UsePrediction;
	public bool FriendlyFire;
	public TouchPhase RequiredTouchPhase = TouchPhase.Began;

	/// <summary>
	/// MakeLevel gives each level a new GameResources made from this one.
	/// </summary>
	public GameResources CastCost = new GameResources();
	public GameResources ResearchCost = new GameResources();
	public float ResearchTime;
	public Requirements Reqs = new Requirements();

	public lfloat AttackDamage = 0;
	/// <summary>Damage added per caster level, as a part of the level 1 damage (lfloat.ApplyKoef).</summary>
	public float AttackDamageKoef = 0.05f;
	public lfloat AttackRange = 0;
	public float AttackRange2;
	public float MinAttackRange;
	public float MinDamage;
	public float MaxFireAngle = 180;
	public lfloat CastTime = 0;
	public lfloat CooldownDelay = 0;
	public float GlobalCooldown;
	/// <summary>
	/// Spells of one group share one cooldown entry in SpellContainer.
	/// </summary>
	public SpellCooldownGroup ColldownGroup = SpellCooldownGroup.None;
	/// <summary>
	/// When this is not None, SpellContainer.AddSpells overwrites the level's cooldown with the
	/// player's skill value through SetShotPerMinute.
	/// </summary>
	public SkillKind CooldownFromSkill = SpellSkillKind.None;
	public int AmmoCount;

	public DamageEffect DamageEffects;
	public DamageBonus DamageKoef = new DamageBonus();
	public List<UnitCategory> IncludeCategory = new List<UnitCategory>();
	public List<UnitCategory> ExcludeCategory = new List<UnitCategory>();

	public float Duration;
	public float EffectDuration;
	public lfloat EffectPower = 0;
	public lfloat Special1 = 0;
	public float SplashAttackDamage;
	public float SplashAttackRadius;
	public lfloat SplashMaxMonsterCount = 0;
	public float MinSplashDamage;
	public float PunchSpeed;
	public Vector3 PunchOffset;

	/// <summary>
	/// monsterLevel is the caster's level (the hero level for hero spells): the damage grows with it
	/// by AttackDamageKoef, while the other values follow the spell level. Without it the damage
	/// follows the spell level too.
	/// </summary>
	public SpellLevelConfig MakeLevel(int level, int? monsterLevel = null)
	{
		// Example: MakeLevel(3, 10) takes the damage at level 10 and the range, cast time,
		// cooldown, effect power and Special1 at level 3, while MakeLevel(3) takes all of them at
		// level 3. RangeKind becomes SpellRangeKind by numeric value, so both enums must keep
		// their members in the same order. The ?? fallbacks keep DamageKoef and the category lists
		// non-null, which FitCategory needs because it walks the lists. DamageBonus starts empty
		// at every level.
		return new SpellLevelConfig
		{
			SpellKind = SpellKind,
			Level = level,
			Kind = Kind,
			SpellRange = SpellRange,
			RangeKind = (SpellRangeKind)RangeKind,
			ShowInUI = ShowInUI,
			DefaultAttack = DefaultAttack,
			Automatic = Automatic,
			CanCancelCast = CanCancelCast,
			CanWalkAndCast = CanWalkAndCast,
			DisablePrediction = DisablePrediction,
			UsePrediction = UsePrediction,
			FriendlyFire = FriendlyFire,
			RequiredTouchPhase = RequiredTouchPhase,
			CastCost = new GameResources(CastCost),
			AttackDamage = lfloat.ApplyKoef(AttackDamage, AttackDamageKoef, monsterLevel ?? level, MaxLevel),
			AttackRange = lfloat.GetValue(AttackRange, level),
			AttackRange2 = AttackRange2,
			MinAttackRange = MinAttackRange,
			MinDamage = MinDamage,
			MaxFireAngle = MaxFireAngle,
			CastTime = lfloat.GetValue(CastTime, level),
			CooldownDelay = lfloat.GetValue(CooldownDelay, level),
			GlobalCooldown = GlobalCooldown,
			ColldownGroup = ColldownGroup,
			AmmoCount = AmmoCount,
			DamageEffects = DamageEffects,
			DamageKoef = DamageKoef ?? new DamageBonus(),
			DamageBonus = new DamageBonus(),
			IncludeCategory = IncludeCategory ?? new List<UnitCategory>(),
			ExcludeCategory = ExcludeCategory ?? new List<UnitCategory>(),
			Duration = Duration,
			EffectDuration = EffectDuration,
			EffectPower = lfloat.GetValue(EffectPower, level),
			Special1 = lfloat.GetValue(Special1, level),
			SplashAttackDamage = SplashAttackDamage,
			SplashAttackRadius = SplashAttackRadius,
			SplashMaxMonsterCount = lfloat.GetIntValue(SplashMaxMonsterCount, level),
			MinSplashDamage = MinSplashDamage
		};
	}

	public string ToPopup(SessionPlayer player)
	{
		var b = new StringBuilder(256);
		// Each part ends with a newline. With no requirements and no cast cost the result is an
		// empty string.
		if (Reqs != null && Reqs.Count > 0) {
			b.Append(string.Format(Localization.Get("Requirements"), Reqs.ToString(player))).Append("\n");
		}
		if (CastCost != null && !CastCost.IsEmpty()) {
			// The format gets an empty string as its first argument and the cost as its second.
			b.Append(string.Format(Localization.Get("CastCost"), "", CastCost)).Append("\n");
		}
		return b.ToString();
	}
}
