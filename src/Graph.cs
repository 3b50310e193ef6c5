using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level's graph: every Node in the scene and the edges their Next lists make. Each player
/// gets a PlayerGraph of the edges its side may walk.
/// </summary>
public class Graph
{
	internal List<Node> nodes = new List<Node>();
	internal List<Edge> edges = new List<Edge>();
	/// <summary>
	/// Nodes by network Id, filled by Node.SyncronizeId and ReceiveId.
	/// </summary>
	internal Dictionary<int, Node> index = new Dictionary<int, Node>();

	/// <summary>
	/// Links each node to the nodes in its Next list. A pair listed both ways gets one edge; the
	/// edge is an outgoing link of the node that lists it first.
	/// </summary>
	public void BuildGraph()
	{
		nodes.Clear();
		edges.Clear();
		foreach (Node node in Object.FindObjectsOfType(typeof(Node)))
		{
			node.Clear();
			nodes.Add(node);
		}
		foreach (var node in nodes)
		{
			if (node.Next == null)
				continue;
			foreach (var next in node.Next)
			{
				if (next == null || next == node || !nodes.Contains(next) || node.GetEdge(next) != null)
					continue;
				var edge = new Edge(node, next);
				node.AddEdge(edge);
				node.AllLinks.Add(edge);
				next.AllLinks.Add(edge);
				edges.Add(edge);
			}
		}
	}

	public Node GetNode(int id)
	{
		return index[id];
	}

	/// <summary>
	/// Gives the player its walking graph; the hero walks the same edges as the player's units.
	/// </summary>
	public void AddPlayer(PlayerClass player)
	{
		player.MobGraph = new PlayerGraph();
		player.MobGraph.BuildPlayerGraph(this, player);
		player.HeroGraph = player.MobGraph;
	}
}
