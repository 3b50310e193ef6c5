/*
 * Drives the Animation component from spell and monster prefab configs. Casting and shooting play
 * a random clip from the spell's list, or fall back to the monster's cast or fight clip through
 * the config's Play callback. Walking crossfades to the sprint or run clip depending on the
 * running flag, and idle and death crossfade to their clips. Setters for sight, fight, level and
 * direction do nothing. ManualStart must set the monster first.
 */
using System;
using UnityEngine;

class MobAnimatorDefault : MobAnimator
{
    private Monster monster;

    /// <summary>
    /// Chooses the sprint clip over the run clip while walking.
    /// </summary>
    private bool running;

    public override int CurrentState
    {
        get { return 0; }
    }

    public override void Casting(SpellKind spell, bool isShooting)
    {
        // A Casting call with isShooting false changes nothing.
        if (isShooting)
        {
            SpellPrefabConfig config = PrefabLibrary.GetSpellPrefabConfig(spell, true);
            if(config.CastAnimations.Count>0)
            {
                // The integer Random.Range excludes its upper bound, so a list of 3 yields index
                // 0, 1 or 2.
                animation.Play(config.CastAnimations[UnityEngine.Random.Range(0, config.CastAnimations.Count)]);
            }
            else
            {
                monster.InternalPrefabConfig.CastAnimation.Play((x) =>
                    {
                        // A clip that is already playing is stopped so the crossfade starts it
                        // from the beginning.
                        if (animation.IsPlaying(x))
                        {
                            animation.Stop();
                        }
                        animation.CrossFade(x, 0.1f);
                    });
            }
            
        }
    }

    public override void Shooting(SpellKind spell, bool isShooting, Attackable target)
    {
        if (isShooting)
        {
            SpellPrefabConfig config = PrefabLibrary.GetSpellPrefabConfig(spell, true);
            if (config.AttackAnimations.Count > 0)
            {
                animation.Play(config.AttackAnimations[UnityEngine.Random.Range(0, config.AttackAnimations.Count)]);
            }
            else
            {
                monster.InternalPrefabConfig.FightAnimation.Play((x) =>
                    {
                        if (animation.IsPlaying(x))
                        {
                            animation.Stop();
                        }
                        // Unlike casting, the fight clip starts at once without a crossfade.
                        animation.Play(x);
                    });
            }
        }
    }

    public override void CurrentSpell(SpellKind spell)
    {
    }

    public override void WalkType(SpellKind spell)
    {
    }

    public override void UnderEffect(SpellKind effect, bool isUnderEffect)
    {
    }

    public override bool SeeTarget
    {
        set { }
    }

    public override bool Fight
    {
        set
        {
        }
    }

    public override bool Walking
    {
        set
        {
            if (value)
            {
                // A false value leaves the current clip playing.
                if (running)
                {
                    monster.InternalPrefabConfig.SprintAnimation.Play(
                        (x) =>
                        {
                            // Skips clips already playing, so repeated Walking calls don't restart
                            // the loop.
                            if (!animation.IsPlaying(x))
                            {
                                animation.CrossFade(x, 0.1f);
                            }
                        });
                }
                else
                {
                    monster.InternalPrefabConfig.RunAnimation.Play(
                        (x) =>
                        {
                            if (!animation.IsPlaying(x))
                            {
                                animation.CrossFade(x, 0.1f);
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
            running = value;
            // Setting running switches to the sprint clip right away. Clearing it doesn't switch
            // back to the run clip until Walking is set again.
            if (running)
            { // monster was like aiming on walking animation
                Walking = true;
            }
        }
    }

    public override bool Idle
    {
        set
        {
            if (value)
            {
                monster.InternalPrefabConfig.IdleAnimation.Play(
                     (x) =>
                     {
                         if (!animation.IsPlaying(x))
                         {
                             animation.CrossFade(x);
                         }
                     });
            }
        }
    }

    public override int Level
    {
        set
        {
        }
    }

    public override bool Death
    {
        set
        {
            if (value)
            {
                monster.InternalPrefabConfig.DieAnimation.Play(
                    (x) =>
                    {
                        // The death clip is crossfaded in even if it is already playing.
                        animation.CrossFade(x);
                    });
            }
        }
    }

    public override int Direction
    {
        set
        {
        }
    }

    public override void Reset()
    {
        // Does nothing until ManualStart has supplied the monster.
        if (monster != null)
        {
            monster.FinishReset();
        }
    }

    public override void ManualStart(Monster monster, Attackable attackable, MobAnimator parent)
    {
        base.ManualStart(monster, attackable, parent);
        this.monster = monster;
    }

    public override void AimAt(Vector3?target)
    {
    }

    public override bool FitsFloat(string paramName, float value)
    {
        return false;
    }
}
