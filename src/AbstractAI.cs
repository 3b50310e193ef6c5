using UnityEngine;

/// <summary>
/// Base of the unit and building brains. The owner wires monster, attackable and SpellContainer,
/// then enables the component and calls ManualStart.
/// </summary>
public abstract class AbstractAI : MonoBehaviour
{
	/// <summary>Off for units that hold their place instead of walking their lane.</summary>
	public bool AllowMove = true;

	internal Monster monster;
	internal Attackable attackable;
	internal SpellContainer SpellContainer;
	internal bool AiRunning;

	public void ManualAwake()
	{
		StopAllCoroutines();
		AiRunning = false;
		monster = null;
		attackable = null;
		SpellContainer = null;
	}

	public abstract void ManualStart(bool isIdle);

	public abstract void RunAI();

	public bool IsAlive()
	{
		return Attackable.IsAlive(attackable);
	}

	public void SetPath(PathInfo path)
	{
		if (monster != null) {
			monster.SetPath(path);
		}
	}

	/// <summary>
	/// Best target for the spell within vision: targets in range first, then the spell's own
	/// preference, then the nearest.
	/// </summary>
	public Attackable SearchTarget(Spell spell)
	{
		Attackable best = null;
		bool bestInRange = false;
		float bestDistance = float.PositiveInfinity;
		foreach (var candidate in The.Cells.GetAttackablesInRange(spell.TargetPlayers.ToArray(), attackable.Position, attackable.config.VisionRange)) {
			if (!spell.CanBeTargeted(candidate)) continue;
			bool inRange = spell.IsInRange(candidate);
			float distance = Vector3.Distance(attackable.Position, candidate.Position);
			bool better;
			if (best == null || inRange != bestInRange) {
				better = best == null || inRange;
			} else if (spell.IsBetterTarget(candidate, best)) {
				better = true;
			} else {
				better = !spell.IsBetterTarget(best, candidate) && distance < bestDistance;
			}
			if (better) {
				best = candidate;
				bestInRange = inRange;
				bestDistance = distance;
			}
		}
		return best;
	}
}
