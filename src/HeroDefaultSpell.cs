using UnityEngine;

/// <summary>
/// Base of a hero's own attack: it hits the chosen enemy with GetDamage.
/// </summary>
public abstract class HeroDefaultSpell : Spell
{
	/// <summary>
	/// How many casts it takes to kill the victim (shown when aiming).
	/// </summary>
	public abstract int GetNeededShotCountToKill(Attackable victim);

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
	}
}
