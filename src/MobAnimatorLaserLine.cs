/*
 * Draws a straight line from this object 100 units along its facing on Play, and clears it half a
 * second after Stop.
 */
using System.Collections;
using UnityEngine;

class MobAnimatorLaserLine : MobAnimatorAbstractEffect
{
	private LineRenderer lineRenderer;

	private void Start()
	{
		// The LineRenderer is cached once, so it must sit on this same object.
		this.lineRenderer = base.GetComponent<LineRenderer>();
	}

	public override void Play(MobAnimator parent, Attackable target)
	{
		this.lineRenderer.SetVertexCount(2);
		this.lineRenderer.SetPosition(0, base.transform.position);
		// Rotating Vector3.forward gives the local forward direction, so the end point lies
		// exactly 100 units ahead whatever the scale.
		Vector3 position = base.transform.position + (base.transform.rotation * Vector3.forward).normalized * 100f;
		this.lineRenderer.SetPosition(1, position);
	}

	public override void Stop(MobAnimator parent, Attackable target)
	{
		base.StartCoroutine(this.StopRenderer());
	}

	private IEnumerator StopRenderer()
	{
		yield return new WaitForSeconds(0.5f);
		this.lineRenderer.SetVertexCount(0);
		yield break;
	}
}
