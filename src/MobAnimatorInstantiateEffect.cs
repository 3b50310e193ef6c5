/*
 * Spawns a copy of effectPrefab at the target's position on each Play and destroys it after
 * duration seconds.
 */
using System;
using UnityEngine;

public class MobAnimatorInstantiateEffect : MobAnimatorAbstractEffect
{
	public Transform effectPrefab;

	public float duration;

	public override void Play(MobAnimator parent, Attackable target)
	{
		// The clone is placed after creation, so it keeps the prefab's rotation.
		Transform effect = (Transform)UnityEngine.Object.Instantiate(this.effectPrefab);
		effect.position = target.transform.position;
		UnityEngine.Object.Destroy(effect.gameObject, this.duration);
	}

	public override void Stop(MobAnimator parent, Attackable target)
	{
	}
}
