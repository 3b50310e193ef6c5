using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A link between two nodes, made by Graph.BuildGraph from a node's Next list. It knows the
/// travelers currently on it.
/// </summary>
public class Edge
{
	internal Node a;
	internal Node b;
	internal float length;
	internal List<GraphTraveler> travelers = new List<GraphTraveler>();

	public Edge(Node from, Node to)
	{
		a = from;
		b = to;
		length = Vector3.Distance(from.position, to.position);
	}

	/// <summary>
	/// Touch spells may target the edge only when both its nodes allow them.
	/// </summary>
	public bool AllowTouchSpells
	{
		get { return a.AllowTouchSpells && b.AllowTouchSpells; }
	}

	/// <summary>
	/// Null for a node that is not an end of this edge.
	/// </summary>
	public Node GetOther(Node node)
	{
		if (node == a) return b;
		if (node == b) return a;
		return null;
	}

	public void Add(GraphTraveler traveler)
	{
		travelers.Add(traveler);
	}

	public void Remove(GraphTraveler traveler)
	{
		travelers.Remove(traveler);
	}
}
