/*
 * Inverts the usual effect: Play hides this object and Stop shows it again.
 */
using UnityEngine;

public class MobAnimatorHideObject : MobAnimatorAbstractEffect
{
	public override void Play(MobAnimator parent, Attackable target)
	{
		base.gameObject.SetActive(false);
	}

	public override void Stop(MobAnimator parent, Attackable target)
	{
		base.gameObject.SetActive(true);
	}
}
