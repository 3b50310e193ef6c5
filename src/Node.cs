/*
 * A graph node component that holds its authored successors, per-side access, path data and
 * runtime edge lists, which Clear recreates. Ids come from a static counter on the calling side
 * and reach peers by RPC, and both sides register the node in The.Graph.index. Edge lookups scan
 * AllLinks.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class Node : Script {
	
	
	
	[SerializeField] public List<Node> Next;
	
	public NodeAccess HumanAccess;
	public NodeAccess ComputerAccess;
	public PathsInfo Path;
	
	internal Slot slot;
	public int depthModifier;
	
	internal int Id {get; private set;}
	internal List<Edge> Links;
	internal List<Edge> AllLinks;
	private static int indexer = 0;
	
	public bool AllowTouchSpells = true;
	public float SpeedK = 1;
	public float alpha = 1;
 	
	public Vector3 position {get {return transform.position;}}	
	void Awake() {
		slot = GetComponent<Slot>();
	}

	public void Clear() {
		AllLinks = new List<Edge>();
		Links = new List<Edge>();
	}
	

	public void SyncronizeId() {
		// The pre-increment makes the first id 1; the counter is shared by all nodes.
		Id = ++indexer;
		The.Graph.index.Add(Id, this);
		networkView.RPC("ReceiveId", RPCMode.Others, Id);
	}
	
	[RPC]
	private void ReceiveId(int id) {
		Id = id;
		The.Graph.index.Add(Id, this);

	} 


	public void CreateMinimapEdge(Vector3 a, Vector3 b) {
		new GameObject() {name = "Edge"}.transform.parent = transform;
	}
	/// <summary>
	/// Linear scan; returns null when no edge leads to toNode.
	/// </summary>
	public Edge GetEdge(Node toNode) {
		foreach(var edge in AllLinks) {
			if (edge.GetOther(this) == toNode) {
				return edge;
			}
		}
		return null;
	}

	public void AddEdge(Edge edge) {
		Links.Add(edge);
	}

	/// <summary>
	/// Each side maps to its own access field, Neutral and AgainstAll get All, and any other value
	/// throws.
	/// </summary>
	public NodeAccess GetAccess(PlayerClass player) {
		switch(player.player) {
		case Player.Human:
		case Player.Network1:
		case Player.HumanAlly:
		return HumanAccess;

		case Player.Computer:
		case Player.Network2:
		case Player.ComputerAlly:
		return ComputerAccess;

		case Player.Neutral:
		case Player.AgainstAll:
		return NodeAccess.All;

		default : throw new System.Exception("Unknown access for player " + player.player);
		}
	}


	/// <summary>
	/// Returns the first edge, or null for a node without links.
	/// </summary>
	public Edge GetAnyEdge() {
		if (AllLinks.Count > 0) {
			return AllLinks[0];
		} else {
			return null;
		}
	}

	/// <summary>
	/// Position at travel 0 on the first edge, starting from this node.
	/// </summary>
	public GraphPosition GetAnyGraphPosition() {
		return new GraphPosition(GetAnyEdge(), this, 0);

	}

	public void RemoveLink(Node node) {
		Next.Remove(node);
	}
}
