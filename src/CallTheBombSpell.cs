using UnityEngine;

/// <summary>
/// The bomb falls CastTime after the aim and hits every enemy of its categories within
/// SplashAttackRadius of the aimed point with SplashAttackDamage, less its armor.
/// </summary>
public class CallTheBombSpell : AimSpell
{
	protected override void OnCast(GraphPosition graphPosition)
	{
		foreach (var victim in The.Cells.GetAttackablesInRange(player.Enemies, graphPosition.GetRealPosition(), config.SplashAttackRadius)) {
			if (FitCategory(victim)) {
				victim.Hit(config.SplashAttackDamage - victim.GetArmor(), config.DamageEffects, null, player);
			}
		}
	}
}
