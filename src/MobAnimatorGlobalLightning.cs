/*
 * Spawns a one-off explosion and a lightning bolt at the target's position and destroys both after
 * duration seconds, so Stop has nothing to clean up.
 */
using System;
using UnityEngine;

class MobAnimatorGlobalLightning : MobAnimatorAbstractEffect
{
	public Transform Explosion;

	public LightningBolt LightningBolt;

	public float duration;

	public override void Play(MobAnimator parent, Attackable target)
	{
		Transform explosion = (Transform)UnityEngine.Object.Instantiate(this.Explosion, target.Position, Quaternion.identity);
		UnityEngine.Object.Destroy(explosion.gameObject, this.duration);
		Transform boltTransform = (Transform)UnityEngine.Object.Instantiate(this.LightningBolt.transform, target.Position, Quaternion.identity);
		LightningBolt bolt = boltTransform.GetComponent<LightningBolt>();
		// The bolt aims at the target with a fixed offset of 20 units on the Y axis.
		bolt.ManualStart(target.transform, new Vector3(0f, 20f, 0f));
		UnityEngine.Object.Destroy(boltTransform.gameObject, this.duration);
	}

	public override void Stop(MobAnimator parent, Attackable target)
	{
	}
}
