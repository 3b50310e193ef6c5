/*
 * Drives a barracks unit through a loop that waits ReactionTime seconds, or less when the next
 * attack is due, and then refreshes the rally point, center and range from its barracks. It then
 * keeps or picks the nearest valid enemy near the rally point and either attacks, chases or
 * returns. BarracksSpawn sets the barracks reference when the monster is created. A unit may also
 * record itself in a lockable target's attackedBy field when no live attacker holds it.
 */
using System.Collections;

using UnityEngine;

class BarracksMobAI : AbstractAI
{
    private const float ReactionTime = .2f; // Seconds between decisions of AI
    internal Barracks barracks;
    internal Vector3 center;
    private Attackable target;

    internal float range;

    internal GraphPosition RallyPoint;

    public bool lockMonster = true;

    public override void ManualStart(bool isIdle)
    {
        RunAI();
    }

    public override void RunAI()
    {
        // The flag stops a second AI coroutine when RunAI is called while one runs.
        if (!AiRunning)
        {
            AiRunning = true;
            // Started by name, which Unity also allows stopping by name.
            StartCoroutine("AI");
        }
    }

    private IEnumerator AI()
    {
        if (SpellContainer.DefaultSpell == null)
        {
            yield break;
        }

        Spell spell = SpellContainer.DefaultSpell;

        yield return null;

        while (IsAlive())
        {
            // The shorter wait wins, e.g. 0.2 seconds when the next attack is 0.5 away, 0.1 when
            // it is 0.1 away.
            yield return new WaitForSeconds(Mathf.Min(ReactionTime, SpellContainer.GetDelayTillNextAttack()));

            // Without a barracks, the last known rally point, center and range are kept.
            if (barracks != null)
            {
                RallyPoint = barracks.RallyPoint;
                center = barracks.RallyPoint.GetRealPosition();
                range = barracks.Range;
            }

            if (SpellContainer.IsCasting())
            {
                continue;
            }

            if (target != null && !target.IsAlive())
            {
                target = null;
            }

            if (target != null)
            {
                // A target is dropped once it is out of range of the rally point, not of the unit.
                if (Vector3.Distance(target.Position, center) > range)
                {
                    target = null;
                }
            }

            if (target == null)
            {
                float minDist = float.PositiveInfinity;

                // Enemies come from around the rally point but must also be within range of the
                // unit both in straight line and along the graph; the straight-line nearest one
                // passing both wins.
                foreach (Attackable otherMob in The.Cells.GetAttackablesInRange(attackable.player.Enemy.player, center, range))
                {
                    if (spell.CanBeTargeted(otherMob))
                    {
                        var distance = Vector3.Distance(attackable.Position, otherMob.Position);
                        if (distance < range)
                        {
                            if (target == null || distance < minDist)
                            {
                                float graphDistance = attackable.graphTraveler.graph.GetDistance(attackable.graphTraveler.graphPosition, otherMob.graphTraveler.graphPosition);
                                if (graphDistance < range)
                                {
                                    target = otherMob;
                                    minDist = distance;
                                }
                            }
                        }
                    }
                }
            }

            if (target == null)
            {
                // With no target, the unit walks back unless already at the rally point, and the
                // turn ends.
                if (!monster.graphTraveler.graphPosition.IsEqual(RallyPoint))
                {
                    monster.graphTraveler.StartMove(RallyPoint);
                }

                continue;
            }

            if (lockMonster && target != null && target.lockable)
            {
                if (target.attackedBy == null || !target.attackedBy.IsAlive())
                {
                    // Claims the target only when this unit is closer along the graph than the
                    // target's AggroRangeBack.
                    if (monster.graphTraveler.graph.GetDistance(monster.graphTraveler.graphPosition,
                                                              target.graphTraveler.graphPosition) < target.config.AggroRangeBack)
                    {
                        target.attackedBy = attackable;
                    }
                }
            }

            if (spell.IsInRange(target))
            {
                if (monster != null)
                {
                    // Stops and faces the target before casting.
                    monster.graphTraveler.StopMove();
                    if (monster != null)
                    {
                        monster.StartLookAtTarget(target);
                    }
                }

                spell.Cast(target);
            }
            else if (attackable.graphTraveler.graph.Own(target.graphTraveler.graphPosition.Edge))
            {
                monster.graphTraveler.StartMove(target.graphTraveler.graphPosition);
            }
            else
            {
                monster.graphTraveler.StartMove(RallyPoint);
            }
        }
    }
}
