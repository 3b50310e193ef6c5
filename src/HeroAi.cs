/*
 * Runs a hero's automatic combat loop as a coroutine until the unit dies. Each tick waits up to
 * 0.2 s, or less if the next attack is due sooner. It skips ticks while moving or casting and
 * fires every automatic spell that can be cast. It then keeps its target or picks the nearest
 * targetable enemy in vision range, optionally claims it, and casts the default spell when in
 * range. RunAI starts the loop at most once through AiRunning.
 */
using System.Linq;
using System.Collections;

using System.Collections.Generic;
using UnityEngine;


class HeroAi : AbstractAI
{
    /// <summary>
    /// Longest pause between AI ticks in seconds.
    /// </summary>
    const float
        ReactionTime = 0.2f;

    /// <summary>
    /// Kept across ticks until it dies or falls out of the default spell's reach.
    /// </summary>
    private Attackable target;

    internal GraphPosition spawnPosition;

    /// <summary>
    /// When set, the hero marks a lockable target as attacked by itself.
    /// </summary>
    public bool lockMonster = false;

    public override void ManualStart(bool isIdle)
    {
        RunAI();
    }

    public override void RunAI()
    {
        // Guards against starting a second loop. The coroutine is started by its method name.
        if (!AiRunning)
        {
            AiRunning = true;
            StartCoroutine("AI");
        }
    }
    
    IEnumerator AI()
    {
        // A unit without a default spell never runs the loop.
        if (SpellContainer.DefaultSpell == null) yield break;

        Spell spell = SpellContainer.DefaultSpell;

        // Waits one frame before the first tick.
        yield return null;

        while (IsAlive())
        {
            yield return new WaitForSeconds(Mathf.Min(ReactionTime, SpellContainer.GetDelayTillNextAttack()));


            // Leaves an ongoing move uninterrupted.
            if (monster.graphTraveler.IsMoving())
            {
                continue;
            }

            if (SpellContainer.IsCasting())
            {
                continue;
            }

            foreach (Spell aspell in SpellContainer.allSpells)
            {
                if (aspell.config.Automatic && aspell.CanCast(true))
                {
                    // Automatic spells are cast without a target.
                    aspell.Cast(null, true, false);
                }
            }

            if (target != null && !target.IsAlive())
            {
                target = null;
            }

            if (target == null)
            {

                float minDist = float.PositiveInfinity;
                // Each candidate's straight-line distance is checked again against VisionRange.
                foreach (Attackable otherMob in The.Cells.GetAttackablesInRange(attackable.player.Enemy.player, attackable.transform.position, attackable.config.VisionRange))
                {
                    float distance = Vector3.Distance(attackable.Position, otherMob.Position);
                    if (spell.CanBeTargeted(otherMob) && distance < attackable.config.VisionRange)
                    {
                        if ((target == null || distance < minDist))
                        {
                            // A melee hero also requires the graph path to be within vision range,
                            // so an enemy that is close in a line but far along the graph is
                            // skipped.
                            if (spell.config.SpellRange == SpellRange.Melee)
                            {
                                // using full distance way
                                float graphDistance = attackable.graphTraveler.graph.GetDistance(
                                   attackable.graphTraveler.graphPosition,
                                   otherMob.graphTraveler.graphPosition);
                                if (graphDistance < attackable.config.VisionRange)
                                {
                                    target = otherMob;
                                    minDist = distance;
                                }
                            }
                            else
                            {
                                target = otherMob;
                                minDist = distance;
                            }
                        }
                    }
                }
            }
            
            if (target == null)
                continue;

            if (lockMonster && target != null && target.lockable)
            {
                // Claims the target only if no living unit holds it and the hero is within the
                // target's AggroRangeBack along the graph.
                if (target.attackedBy == null || !target.attackedBy.IsAlive())
                {
                    if (monster.graphTraveler.graph.GetDistance(monster.graphTraveler.graphPosition, target.graphTraveler.graphPosition) <
                        target.config.AggroRangeBack)
                    {
                        target.attackedBy = attackable;
                    }
                }
            }

            if (spell.CanBeTargeted(target) && spell.IsInRange(target, 0f, 1f))
            {
                if (monster != null)
                {
                    monster.graphTraveler.StopMove();

                    if (monster != null)
                    {
                        monster.StartLookAtTarget(target);
                    }
                }
                spell.Cast(target, true, false);
            }
            else
            {
                // Out of reach, so the target is dropped and a new one is picked on the next tick.
                target = null;
            }
        }
    }

    void AutoMove()
    {
        // Moves toward the default target only when movement is allowed and such a target exists.
        if (monster != null && AllowMove && monster.defaultTarget != null)
        {
            monster.MoveToDefaultTarget();
        }
    }
}
