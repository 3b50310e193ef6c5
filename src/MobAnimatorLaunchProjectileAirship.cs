/*
 * Lets only every second Play launch, so two launchers can alternate shots.
 */
using UnityEngine;

public class MobAnimatorLaunchProjectileAirship : MobAnimatorLaunchProjectile
{
	public bool even;

	private int shot;

	public override void Play(MobAnimator parent, Attackable target)
	{
		this.shot++;
		// With even false, shots 1, 3, 5 fire; with even true, shots 2, 4, 6 fire. The counter
		// also advances while the object is inactive.
		if (this.shot % 2 == ((!this.even) ? 1 : 0) && base.gameObject.activeInHierarchy)
		{
			base.Play(parent, target);
		}
	}
}
