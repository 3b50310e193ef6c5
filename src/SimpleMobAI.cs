/*
 * Runs one coroutine loop per mob while it lives. Each tick it fires any automatic spells that can
 * be cast, keeps or re-picks a target with the default spell, then casts at it, chases it or falls
 * back to default movement. The target field persists between ticks.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Simple mob AI.
/// will automove between all avaiable lanes
/// will attack enemies in range given by its vision range until death
/// </summary>
class SimpleMobAI : AbstractAI {
	const float ReactionTime = 0.2f;
	private Attackable target;
	public bool lockMonster = false;
	public override void ManualStart(bool isIdle){
		RunAI ();
	}
	/// <summary>
	/// AiRunning is set before the coroutine starts, so repeated calls don't start a second loop.
	/// </summary>
	public override void RunAI() {
		if (!AiRunning) {
			AiRunning = true;
			base.StartCoroutine ("AI");
		}
	}
	private IEnumerator AI(){
		// Without a default spell the coroutine ends at once.
		if (SpellContainer.DefaultSpell == null) yield break;
		var spell = SpellContainer.DefaultSpell;
		yield return null;
		while(IsAlive()){
			// Waits the shorter of 0.2 s and the delay until the next attack; for example, if the
			// next attack is due in 0.05 s, it waits 0.05 s.
			yield return new WaitForSeconds(Mathf.Min(ReactionTime, SpellContainer.GetDelayTillNextAttack()));
			if (SpellContainer.IsCasting()) continue;
			foreach(var aspell in SpellContainer.allSpells){
				if (aspell.config.Automatic && aspell.CanCast(true)){
					aspell.Cast (null, true);
				}
			}

			if (target != null && !target.IsAlive()){
				target = null;
			}
			if (target == null){
				float minDist = Mathf.Infinity;
				// Friendly spells search the own player's units, others search the enemy's.
				foreach(var otherMob in spell.config.Kind==SpellTarget.OnFriend?The.Cells.GetAttackablesInRange(attackable.player.player, attackable.transform.position, attackable.config.VisionRange):The.Cells.GetAttackablesInRange(attackable.player.Enemy.player, attackable.transform.position, attackable.config.VisionRange)){
					var distance = Vector3.Distance(attackable.Position, otherMob.Position);
					if (spell.CanBeTargeted(otherMob) && distance < attackable.config.VisionRange){
						// The first valid candidate is always taken, and later ones only if
						// nearer.
						if (target == null || distance < minDist){
							if (spell.config.SpellRange == SpellRange.Melee){
								// Melee also needs the path distance within vision range, so a
								// unit near in a straight line but far by path is skipped.
								float graphDistance = attackable.graphTraveler.graph.GetDistance(attackable.graphTraveler.graphPosition, otherMob.graphTraveler.graphPosition);
								if (graphDistance < attackable.config.VisionRange){
									target = otherMob;
									minDist = distance;
								}
							} else {
								target = otherMob;
								minDist = distance;
							}
						}
					}
				}
			}
			if (target == null){
				AutoMove();
			} else {
				//Lock Monster to Attacker when used for Skillshot Pointer
				if (lockMonster && target != null && target.lockable == true){
					//Lock Monster if not attacked by someone
					if (target.attackedBy == null || !target.attackedBy.IsAlive() ){
						target.attackedBy = attackable;
					}
				}
				//if unit is within attack range cast
				if (spell.CanBeTargeted(target) && spell.IsInRange(target, 0.0f, 1)){
					if (monster != null) {
						monster.graphTraveler.StopMove ();
						if(monster != null) {
							monster.StartLookAtTarget (target);
						}
					}
					spell.Cast(target, true);
				}else if (monster == null || spell.config.Kind == SpellTarget.OnFriend){
					target = null;
					//else chase unit
				}else if (attackable.graphTraveler.graph.Own(target.graphTraveler.graphPosition.Edge)){
					float graphDistance = attackable.graphTraveler.graph.GetDistance(attackable.graphTraveler.graphPosition, target.graphTraveler.graphPosition);
					if (graphDistance > attackable.config.AggroRangeFront){
						target = null;
					} else {
						monster.graphTraveler.StartMove(target.graphTraveler.graphPosition);
					}
				} else {
					AutoMove();
				}
			}
		}
	}

	private void AutoMove(){
		if (monster != null && AllowMove && monster.defaultTarget != null) monster.MoveToDefaultTarget();
	}
}
