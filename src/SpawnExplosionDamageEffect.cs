/*
 * Spawns the explosion prefab unrotated at the target's position on each hit.
 */
using UnityEngine;

public class SpawnExplosionDamageEffect : DamageEffectPrefab
{
	public Transform explosion;

	public override void Make (Transform position, float hp)
	{
		Instantiate(explosion, position.position, Quaternion.identity);
	}
}
