/*
 * Shows this object for the span of an effect, with an optional start delay and an optional
 * timeout that hides it again. Start hides it first, so it appears only through Play.
 */
using System.Collections;
using UnityEngine;

class MobAnimatorEnableObject : MobAnimatorAbstractEffect
{
	public float timeout;

	public float startDelay;

	private void Start()
	{
		base.gameObject.SetActive(false);
	}

	public override void Play(MobAnimator parent, Attackable target)
	{
		// Coroutines cannot start on an inactive object, so while this object is hidden the parent
		// runs the delayed start.
		if (this.startDelay > 0.0001f)
		{
			if (base.gameObject.activeInHierarchy)
			{
				base.StartCoroutine(this.StartDelayed());
			}
			else
			{
				parent.StartCoroutine(this.StartDelayed());
			}
		}
		else
		{
			this.PlayNow();
		}
	}

	private IEnumerator StartDelayed()
	{
		if (this.startDelay > 0f)
		{
			yield return new WaitForSeconds(this.startDelay);
		}
		this.PlayNow();
		yield break;
	}

	private void PlayNow()
	{
		base.gameObject.SetActive(true);
		// A timeout leaves hiding to StopDelayed, and that coroutine can run only if the object is
		// now active in the hierarchy.
		if (this.timeout > 0.0001f && base.gameObject.activeInHierarchy)
		{
			base.StartCoroutine(this.StopDelayed());
		}
	}

	private IEnumerator StopDelayed()
	{
		yield return new WaitForSeconds(this.timeout);
		base.gameObject.SetActive(false);
		yield break;
	}

	public override void Stop(MobAnimator parent, Attackable target)
	{
		// With a timeout set, Stop leaves the object visible until StopDelayed hides it.
		if (this.timeout <= 0.0001f)
		{
			base.gameObject.SetActive(false);
		}
	}
}
