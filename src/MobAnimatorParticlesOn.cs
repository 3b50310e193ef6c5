/*
 * Same as the particle effect, but Stop leaves the particles running.
 */
using UnityEngine;

public class MobAnimatorParticlesOn : MobAnimatorParticles
{
	public override void Stop(MobAnimator parent, Attackable target)
	{
	}
}
