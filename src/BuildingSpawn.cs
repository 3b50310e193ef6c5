using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds, holds and loses the building of one slot, shows the local player's ring of build
/// buttons there, and keeps count of the resources its generators have taken from the slot's
/// deposit.
/// </summary>
public class BuildingSpawn : MonoBehaviour
{
	/// <summary>
	/// Deposit of a generator spot per resource; 0 means the resource is not limited here.
	/// </summary>
	[Serializable]
	public class ResourceLimit
	{
		public int Wood;
		public int Crystal;

		public GameResources Resources
		{
			get
			{
				var resources = new GameResources();
				if (Wood > 0)
					resources[ResourceType.Wood] = Wood;
				if (Crystal > 0)
					resources[ResourceType.Crystal] = Crystal;
				return resources;
			}
		}
	}

	/// <summary>
	/// The side that may build here.
	/// </summary>
	public Player Owner = Player.Human;
	/// <summary>
	/// Roles offered here; empty offers every role the owner's race has a building for.
	/// </summary>
	public List<BuildingRole> AllowedBuildings = new List<BuildingRole>();
	/// <summary>
	/// Building that stands here, finished, when the level starts; None leaves the spot empty.
	/// </summary>
	public BuildingRole InitialBuilding = BuildingRole.None;
	public int InitialLevel = 1;
	/// <summary>
	/// Where a barracks built here sends its units; the slot's own node when not set.
	/// </summary>
	public Node BarracksRallyNode;
	public ResourceLimit resourceLimit = new ResourceLimit();
	public SmallBuildPanel smallBuildPanelPrefab;

	internal Slot slot;
	internal Building building;
	/// <summary>
	/// The ring of build buttons; only the local player's spots have one.
	/// </summary>
	internal SmallBuildPanel listener;
	internal Dictionary<ResourceType, float> ResourceGenerated = new Dictionary<ResourceType, float>();
	internal Dictionary<ResourceType, float> resourceLimitMap = new Dictionary<ResourceType, float>();

	static int generationFrame = -1;

	internal void ManualStart(Slot ownSlot)
	{
		slot = ownSlot;
		foreach (ResourceType type in Enum.GetValues(typeof(ResourceType)))
			ResourceGenerated[type] = 0;
		resourceLimitMap.Clear();
		foreach (var limit in resourceLimit.Resources)
			resourceLimitMap[limit.Key] = limit.Value;
		if (BarracksRallyNode == null)
			BarracksRallyNode = slot.Node;
	}

	/// <summary>
	/// At game start: the local player's spots get their build buttons, and the initial building
	/// is put up by its owner (in network games the other side gets it by RPC).
	/// </summary>
	internal void ManualStart2()
	{
		if (listener == null && smallBuildPanelPrefab != null && IsAllowedToBuid(The.Players.Local))
		{
			listener = NGUITools.AddChild(gameObject, smallBuildPanelPrefab.gameObject).GetComponent<SmallBuildPanel>();
			listener.SetBuildingSpawn(this);
		}

		PlayerClass owner = GetOwner();
		if (InitialBuilding != BuildingRole.None && building == null && owner != null
			&& (!NetworkLogic.IsNetworkGame() || owner == The.Players.Local))
		{
			Build(InitialBuilding, owner, true, InitialLevel);
		}
	}

	PlayerClass GetOwner()
	{
		PlayerClass owner;
		The.Players.players.TryGetValue(Owner, out owner);
		return owner;
	}

	public bool IsAllowedToBuid(PlayerClass player)
	{
		return player != null && player.player == Owner;
	}

	public bool IsAllowedToBuidSometimes(BuildingRole role, PlayerClass player)
	{
		return IsAllowedToBuid(player) && GetAllowedBuildings().Contains(role);
	}

	/// <summary>
	/// Roles offered here for which the owner's race has a building.
	/// </summary>
	public List<BuildingRole> GetAllowedBuildings()
	{
		var result = new List<BuildingRole>();
		var owner = GetOwner();
		if (owner == null)
			return result;
		IEnumerable<BuildingRole> roles = AllowedBuildings.Count > 0 ? AllowedBuildings : (IEnumerable<BuildingRole>)Enum.GetValues(typeof(BuildingRole));
		foreach (var role in roles)
		{
			if (role != BuildingRole.None && role != BuildingRole.Null && !result.Contains(role) && owner.GetBuildingKind(role) != BuildingKind.None)
				result.Add(role);
		}
		return result;
	}

	public int GetMaxLevel(BuildingKind buildingKind, PlayerClass player)
	{
		return GameLogic.GetBuildingMaxLevelForMission(buildingKind, player);
	}

	/// <summary>
	/// Puts up the player's building for the role: pays its construction cost (an immediate build
	/// is free and finished at once), instantiates the player's prefab for it on the slot's node and
	/// starts construction.
	/// </summary>
	public void Build(BuildingRole role, PlayerClass player, bool immediate = false, int level = 1)
	{
		if (building != null || !IsAllowedToBuid(player))
			return;
		BuildingKind kind = player.GetBuildingKind(role);
		BuildingConfig config = BuildingsSetup.GetBuildingConfig(kind);
		BuildingPrefabConfig prefab = PrefabLibrary.GetBuildingPrefabConfig(kind);
		if (config == null || prefab == null)
			return;
		if (!immediate && !player.Consume(config.ConstructionCost))
			return;

		Node node = slot.Node;
		Transform instance = NetworkLogic.NetworkInstantiate(prefab.transform, node.position, Quaternion.identity);
		var newBuilding = instance.GetComponent<Building>();
		string newName = "" + kind + player.Name + name;
		newBuilding.ConfigureBuilding(player, newName, prefab, config, BuildingsSetup.GetBuildingLevelConfig(kind, level), Vector3.zero, node, immediate, level);
		if (NetworkLogic.IsNetworkGame())
		{
			newBuilding.networkView.RPC("ConfigureBuildingRPC", RPCMode.Others, Network.player, newName, (int)kind, Vector3.zero, node.Id, immediate, level);
		}

		if (immediate)
			newBuilding.ImmediateBuild();
		else
			newBuilding.StartBuilding();

		if (listener != null)
			listener.AddBuilding(kind);
	}

	internal void OnBuildingDie()
	{
		building = null;
	}

	/// <summary>
	/// A tap on the empty spot opens its ring of build buttons.
	/// </summary>
	void OnClick()
	{
		if (building == null && listener != null && The.gameLogic.GameStarted && !The.gameLogic.GameEnded)
		{
			The.gameLogic.gui.HideVisiblePanel();
			listener.EnableBuildButtons();
		}
	}

	/// <summary>
	/// Marks the button that a second tap will build, and shows its range; null clears both.
	/// </summary>
	public void SetSelectedButton(SmallBuildButton button)
	{
		if (listener == null)
			return;
		foreach (var b in listener.smallBuildButtons)
			b.Selected = b == button;
		listener.SetSelectedButton(button);
	}

	public float ResourceLeft(ResourceType type)
	{
		float limit;
		if (!resourceLimitMap.TryGetValue(type, out limit))
			return 0;
		return Mathf.Max(0, limit - ResourceGenerated[type]);
	}

	/// <summary>
	/// Share of the deposit still left; 1 for a resource that is not limited here.
	/// </summary>
	public float ResourceLeftKoef(ResourceType type)
	{
		float limit;
		if (!resourceLimitMap.TryGetValue(type, out limit) || limit <= 0)
			return 1;
		return ResourceLeft(type) / limit;
	}

	/// <summary>
	/// When a deposit runs out, the spot stops offering the generator that emptied it.
	/// </summary>
	public void AddResourceGenerated(ResourceType type, float amount)
	{
		bool hadLeft = ResourceLeft(type) > 0;
		ResourceGenerated[type] += amount;
		if (hadLeft && resourceLimitMap.ContainsKey(type) && ResourceLeft(type) <= 0 && listener != null && building != null)
			listener.DepletedResources(building.buildingRole);
	}

	public void SetResourceGenerated(ResourceType type, float amount)
	{
		ResourceGenerated[type] = amount;
	}

	void Update()
	{
		if (generationFrame != Time.frameCount)
		{
			generationFrame = Time.frameCount;
			GenerateResources(Time.deltaTime);
		}
	}

	/// <summary>
	/// Once a frame, for every spot: each player's buildings fill its generated-this-frame record,
	/// which the player then credits.
	/// </summary>
	static void GenerateResources(float deltaTime)
	{
		var logic = The.gameLogic;
		if (logic == null || !logic.AllowResourceGeneration || logic.GameEnded)
			return;
		foreach (var player in The.Players.players.Values)
			player.ClearResourceGenerationSpeed();
		foreach (var spawn in logic.buildingSpawns)
		{
			if (spawn.building != null)
				spawn.building.GenerateResources(deltaTime);
		}
		foreach (var player in The.Players.players.Values)
			player.GenerateResources(deltaTime);
	}
}
