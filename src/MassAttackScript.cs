using UnityEngine;

/// <summary>
/// Base of area spells placed on the map (a volcano, a bomb run): they hit the enemies around
/// their position in shots, InitialDelay after the start and DelayBetweenShots apart.
/// </summary>
public abstract class MassAttackScript : MonoBehaviour
{
	public float InitialDelay;
	public float DelayBetweenShots = 1;

	public abstract void ManualStart(SpellLevelConfig config, PlayerClass player);

	/// <summary>
	/// Within AttackRange of center, measured to the victim's edge unless the spell measures
	/// between centres.
	/// </summary>
	protected bool InRange(SpellLevelConfig config, Attackable victim, Vector3 center)
	{
		float distance = Vector3.Distance(victim.Position, center);
		if (config.RangeKind == SpellRangeKind.CenterToEdge && victim.config != null) {
			distance -= victim.config.HalfWidth;
		}
		return distance <= config.AttackRange;
	}
}
