using UnityEngine;

/// <summary>
/// The plain attack of units and towers (the Spell of the DefaultMeleeAttack, DefaultRangedAttack
/// and tower shot prefabs): hits the target with GetDamage and, with a splash radius, up to
/// SplashMaxMonsterCount more enemies around it with SplashAttackDamage, which falls off toward
/// the edge but not below MinSplashDamage.
/// </summary>
public class AttackSpell : Spell
{
	public override bool WantsTarget {
		get { return true; }
	}

	public override bool RequiresCaster {
		get { return true; }
	}

	public override bool CanBeTargeted(Attackable victim)
	{
		return victim != caster && FitCategory(victim);
	}

	internal override bool IsBetterTarget(Attackable a, Attackable b)
	{
		if (DefaultIsBetterTarget(a, b)) {
			return true;
		}
		return !DefaultIsBetterTarget(b, a) && CompareByDistance(a, b);
	}

	protected internal override void Effect(Vector3 casterPosition, Vector3 targetPosition, Attackable theTarget)
	{
		if (Attackable.IsAlive(theTarget)) {
			theTarget.Hit(GetDamage(theTarget), config.DamageEffects, caster, player);
		}
		if (config.SplashAttackRadius <= 0 || config.SplashAttackDamage <= 0) {
			return;
		}
		int count = 0;
		foreach (var victim in The.Cells.GetAttackablesInRange(TargetPlayers.ToArray(), targetPosition, config.SplashAttackRadius)) {
			if (victim == theTarget || !FitCategory(victim)) continue;
			if (config.SplashMaxMonsterCount > 0 && count >= config.SplashMaxMonsterCount) break;
			float falloff = 1 - Mathf.Clamp01(Vector3.Distance(victim.Position, targetPosition) / config.SplashAttackRadius);
			float damage = Mathf.Max(config.MinSplashDamage, config.SplashAttackDamage * falloff) * config.DamageKoef.GetBonus(victim.Category, 1f) - victim.GetArmor();
			if (damage > 0) {
				victim.Hit(damage, config.DamageEffects, caster, player);
			}
			count++;
		}
	}
}
