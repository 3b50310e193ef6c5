/*
 * Keeps one lightning bolt, a child of this object, aimed at the current target. Each Play
 * restarts a short timer that destroys the bolt, and disabling destroys it at once.
 */
using System;
using System.Collections;
using UnityEngine;

public class MobAnimatorLighting : MobAnimatorAbstractEffect
{
	public LightningBolt LightningBolt;

	private LightningBolt boltScript;

	public float duration = 0.2f;

	public override void Play(MobAnimator parent, Attackable target = null)
	{
		// Without a target, or while inactive, no bolt is made, because the destroy coroutine
		// could not run.
		if (target == null || !base.gameObject.activeInHierarchy)
		{
			return;
		}
		if (this.boltScript == null)
		{
			// The bolt becomes a child of this transform so it follows the shooter, and it is
			// reused until DestroyAfter or OnDisable removes it.
			Transform boltTransform = (Transform)UnityEngine.Object.Instantiate(this.LightningBolt.transform, base.transform.position, Quaternion.identity);
			boltTransform.parent = base.transform;
			this.boltScript = boltTransform.GetComponent<LightningBolt>();
		}
		// The 20-unit upward offset is used only when the target is the parent's own attackable.
		this.boltScript.ManualStart(target.hitTarget.transform, (!(target == parent.GetAttackable())) ? Vector3.zero : new Vector3(0f, 20f, 0f));
		// Both calls use the string form, which StopCoroutine needs to find the running copy, so
		// each Play pushes destruction back by duration.
		base.StopCoroutine("DestroyAfter");
		base.StartCoroutine("DestroyAfter");
	}

	public override void Stop(MobAnimator parent, Attackable target = null)
	{
	}

	private IEnumerator DestroyAfter()
	{
		yield return new WaitForSeconds(this.duration);
		// Two extra frames pass after the wait before the bolt is removed.
		yield return null;
		yield return null;
		if (this.boltScript != null)
		{
			UnityEngine.Object.Destroy(this.boltScript.gameObject);
			// Clearing the reference makes the next Play create a new bolt.
			this.boltScript = null;
		}
		yield break;
	}

	private void OnDisable()
	{
		if (this.boltScript != null)
		{
			UnityEngine.Object.Destroy(this.boltScript.gameObject);
			this.boltScript = null;
		}
	}
}
