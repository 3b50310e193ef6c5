/*
 * Emits a fixed particle count per hit, ignoring target and hp.
 */
using UnityEngine;

class SimpleDamageEffects : DamageEffectPrefab
{
	public int count;

	public override void Make (Transform position, float hp)
	{
		particleSystem.Emit(count);
	}
}
