using UnityEngine;

/// <summary>
/// A player's spell that places its MassAttackPrefab (such as the VolcanoEruptionScript) at the
/// aimed point, where the script hits the enemies around it.
/// </summary>
public class MassAttackSpell : AimSpell
{
	public MassAttackScript MassAttackPrefab;

	protected override void OnCast(GraphPosition graphPosition)
	{
		var script = (MassAttackScript)Instantiate(MassAttackPrefab, graphPosition.GetRealPosition(), Quaternion.identity);
		script.ManualStart(config, player);
	}
}
