/*
 * Drives this object's particle system from shot events: a burst or playback on shooting, a stop
 * otherwise.
 */
using UnityEngine;

class MobAnimatorEmitOnShot : MobAnimatorEmpty
{
	public int spellMatch;

	public int countOfEmits = 1;

	public override void Shooting(SpellKind spell, bool isShooting, Attackable target)
	{
		base.Shooting(spell, isShooting, target);
		// A spellMatch of 0 accepts any spell, and any other value accepts only the SpellKind with
		// that integer value.
		if (spellMatch == 0 || spellMatch == (int)spell)
		{
			if (isShooting)
			{
				if (this.countOfEmits != 0)
				{
					this.particleSystem.Emit(this.countOfEmits);
				}
				else
				{
					this.particleSystem.Play(true);
				}
			}
			else
			{
				this.particleSystem.Stop(true);
			}
		}
	}
}
