/*
 * Plays or emits this object's particle system on Play and stops it on Stop. A missing system is
 * logged instead of used.
 */
using UnityEngine;

public class MobAnimatorParticles : MobAnimatorAbstractEffect
{
	public int emits;

	public override void Play(MobAnimator parent, Attackable target)
	{
		// Unity's overloaded equality makes a destroyed component compare equal to null, so calls
		// that arrive after destruction are ignored.
		if (this == null)
		{
			return;
		}
		Attackable attackable = parent.GetAttackable();
		// Particles start only when the parent reports an attackable.
		if (attackable != null)
		{
			if (this.particleSystem != null)
			{
				// An emits of 0 means continuous playback; any other value emits that many
				// particles at once.
				if (this.emits != 0)
				{
					this.particleSystem.Emit(this.emits);
				}
				else
				{
					this.particleSystem.Play();
				}
			}
			else
			{
				global::UnityEngine.Debug.LogError("MobAnimatorParticles dobavlen na objekt na kotorom net particleSystem");
			}
		}
	}

	public override void Stop(MobAnimator parent, Attackable target)
	{
		if (this == null)
		{
			return;
		}
		if (this.particleSystem != null)
		{
			this.particleSystem.Stop();
		}
		else
		{
			global::UnityEngine.Debug.LogError("Pochemu-to particle system = null in " + base.name);
			// Every ancestor's name is logged so the broken object can be found in the hierarchy.
			Transform ancestor = base.transform.parent;
			while (ancestor != null)
			{
				global::UnityEngine.Debug.LogError("in " + ancestor.name);
				ancestor = ancestor.parent;
			}
		}
	}
}
