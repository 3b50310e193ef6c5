using System;
using UnityEngine;

class MobAnimatorGlobalLightning : MobAnimatorAbstractEffect
{
	public Transform Explosion;

	public LightningBolt LightningBolt;

	public float duration;

	/// <summary>
	/// Spawns a detached explosion and a bolt at the target; both are destroyed after duration
	/// seconds, independent of this animator.
	/// </summary>
	public override void Play(MobAnimator parent, Attackable target)
	{
		Transform transform = (Transform)UnityEngine.Object.Instantiate(this.Explosion, target.Position, Quaternion.identity);
		UnityEngine.Object.Destroy(transform.gameObject, this.duration);
		Transform transform2 = (Transform)UnityEngine.Object.Instantiate(this.LightningBolt.transform, target.Position, Quaternion.identity);
		LightningBolt component = transform2.GetComponent<LightningBolt>();
		// The bolt's start point is 20 units above the target.
		component.ManualStart(target.transform, new Vector3(0f, 20f, 0f));
		UnityEngine.Object.Destroy(transform2.gameObject, this.duration);
	}

	public override void Stop(MobAnimator parent, Attackable target)
	{
	}
}
