using UnityEngine;

/// <summary>
/// A building spot on a graph node. The spawns on the same object decide what may be built here.
/// </summary>
public class Slot : MonoBehaviour
{
	internal Node Node;
	internal BuildingSpawn buildingSpawn;
	internal MonsterSpawn monsterSpawn;

	/// <summary>
	/// Called from GameLogic.Awake, once the graph and the players exist.
	/// </summary>
	internal void ManualStart()
	{
		Node = GetComponent<Node>();
		Node.slot = this;
		buildingSpawn = GetComponent<BuildingSpawn>();
		monsterSpawn = GetComponent<MonsterSpawn>();
		if (buildingSpawn != null)
			buildingSpawn.ManualStart(this);
		if (monsterSpawn != null)
			monsterSpawn.slot = this;
	}

	/// <summary>
	/// Called from GameLogic.StartGame, after the players' listeners are set.
	/// </summary>
	internal void ManualStart2()
	{
		if (buildingSpawn != null)
			buildingSpawn.ManualStart2();
	}
}
