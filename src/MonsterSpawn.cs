using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lets unit-build spells place units on this slot's node.
/// </summary>
public class MonsterSpawn : MonoBehaviour
{
	/// <summary>
	/// Kinds that may be placed here; empty allows every kind.
	/// </summary>
	public List<MonsterKind> AllowedMonsters = new List<MonsterKind>();

	internal Slot slot;

	public bool CanBuild(MonsterKind monsterKind)
	{
		return AllowedMonsters.Count == 0 || AllowedMonsters.Contains(monsterKind);
	}

	/// <summary>
	/// Null when the game refuses the spawn.
	/// </summary>
	public Monster AddMonster(MonsterKind monsterKind, PlayerClass player)
	{
		return The.gameLogic.AddMonster(player, monsterKind, slot.Node);
	}
}
