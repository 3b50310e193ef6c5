/*
 * Plays legacy Animation clips for mob states on the network animator. Attack and cast clips come
 * from the spell's prefab config, picked at random when it lists any. Otherwise the monster's own
 * config supplies the clip through a callback that gets the clip name. CurrentState always reports
 * 0.
 */
using System;
using UnityEngine;

class MobAnimatorNetworkDefault : MobAnimatorNetwork
{
	private bool running;

	public override int CurrentState
	{
		get
		{
			return 0;
		}
	}

	public override void Casting(SpellKind spell, bool isShooting)
	{
		base.Casting(spell, isShooting);
		if (isShooting)
		{
			SpellPrefabConfig spellPrefabConfig = PrefabLibrary.GetSpellPrefabConfig(spell, true);
			if (spellPrefabConfig.CastAnimations.Count > 0)
			{
				// Random.Range with int bounds excludes the upper bound, so the index runs from 0
				// to Count - 1.
				base.animation.Play(spellPrefabConfig.CastAnimations[global::UnityEngine.Random.Range(0, spellPrefabConfig.CastAnimations.Count)]);
			}
			else if (this.monster != null)
			{
				this.monster.InternalPrefabConfig.CastAnimation.Play(delegate(string x)
				{
					// A cast clip that is already playing is stopped first, so the crossfade
					// starts it over.
					if (base.animation.IsPlaying(x))
					{
						base.animation.Stop();
					}
					base.animation.CrossFade(x, 0.1f);
				});
			}
		}
	}

	public override void Shooting(SpellKind spell, bool isShooting, Attackable target)
	{
		base.Shooting(spell, isShooting, target);
		if (isShooting)
		{
			SpellPrefabConfig spellPrefabConfig = PrefabLibrary.GetSpellPrefabConfig(spell, true);
			if (spellPrefabConfig.AttackAnimations.Count > 0)
			{
				base.animation.Play(spellPrefabConfig.AttackAnimations[global::UnityEngine.Random.Range(0, spellPrefabConfig.AttackAnimations.Count)]);
			}
			else if (this.monster != null)
			{
				this.monster.InternalPrefabConfig.FightAnimation.Play(delegate(string x)
				{
					// The fallback attack clip is likewise stopped if it is running, then played
					// at once without blending.
					if (base.animation.IsPlaying(x))
					{
						base.animation.Stop();
					}
					base.animation.Play(x);
				});
			}
		}
	}

	public override bool Walking
	{
		set
		{
			base.Walking = value;
			if (value)
			{
				// Running picks the sprint clip and walking the run clip. Each crossfades only if
				// it is not already playing, so setting the same state again does not restart it.
				if (this.running)
				{
					if (this.monster != null)
					{
						this.monster.InternalPrefabConfig.SprintAnimation.Play(delegate(string x)
						{
							if (!base.animation.IsPlaying(x))
							{
								base.animation.CrossFade(x, 0.1f);
							}
						});
					}
				}
				else if (this.monster != null)
				{
					this.monster.InternalPrefabConfig.RunAnimation.Play(delegate(string x)
					{
						if (!base.animation.IsPlaying(x))
						{
							base.animation.CrossFade(x, 0.1f);
						}
					});
				}
			}
		}
	}

	public override bool Running
	{
		set
		{
			base.Running = value;
			// The flag must be set before Walking is forced on, since Walking reads it to choose
			// sprint. Turning running off changes no clip.
			this.running = value;
			if (this.running)
			{
				this.Walking = true;
			}
		}
	}

	public override bool Idle
	{
		set
		{
			base.Idle = value;
			if (value && this.monster != null)
			{
				this.monster.InternalPrefabConfig.IdleAnimation.Play(delegate(string x)
				{
					// Idle crossfades only when the clip is not already playing.
					if (!base.animation.IsPlaying(x))
					{
						base.animation.CrossFade(x);
					}
				});
			}
		}
	}

	public override bool Death
	{
		set
		{
			base.Death = value;
			if (value && this.monster != null)
			{
				this.monster.InternalPrefabConfig.DieAnimation.Play(delegate(string x)
				{
					base.animation.CrossFade(x);
				});
			}
		}
	}

	public override void ManualStart(Monster monster, Attackable attackable, MobAnimator parent)
	{
		base.ManualStart(monster, attackable, parent);
		// The base call has already stored the monster, and this repeats it.
		this.monster = monster;
	}
}
