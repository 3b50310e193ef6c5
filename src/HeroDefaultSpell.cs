using UnityEngine;

/// <summary>
/// Base of a hero's own attack: a plain attack on the chosen enemy.
/// </summary>
public abstract class HeroDefaultSpell : AttackSpell
{
	/// <summary>
	/// How many casts it takes to kill the victim (shown when aiming).
	/// </summary>
	public abstract int GetNeededShotCountToKill(Attackable victim);
}
