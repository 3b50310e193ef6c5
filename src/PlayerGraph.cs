using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The edges one player's units may walk (or all edges, for The.AllGraph), with the shortest
/// distances and next hops between every pair of nodes, worked out once when built.
/// </summary>
public class PlayerGraph
{
	List<Node> nodes = new List<Node>();
	Dictionary<Node, int> nodeIndex = new Dictionary<Node, int>();
	HashSet<Edge> owned = new HashSet<Edge>();
	float[,] distance;
	int[,] nextHop;

	public void BuildAllGraph(Graph graph)
	{
		Build(graph, null);
	}

	/// <summary>
	/// An edge belongs to the player when both its nodes are open to the player's side.
	/// </summary>
	internal void BuildPlayerGraph(Graph graph, PlayerClass player)
	{
		Build(graph, player);
	}

	void Build(Graph graph, PlayerClass player)
	{
		nodes = new List<Node>(graph.nodes);
		nodeIndex.Clear();
		owned.Clear();
		for (int i = 0; i < nodes.Count; i++)
			nodeIndex[nodes[i]] = i;

		int n = nodes.Count;
		distance = new float[n, n];
		nextHop = new int[n, n];
		for (int i = 0; i < n; i++)
		{
			for (int j = 0; j < n; j++)
			{
				distance[i, j] = i == j ? 0 : float.PositiveInfinity;
				nextHop[i, j] = i == j ? j : -1;
			}
		}
		foreach (var edge in graph.edges)
		{
			if (player != null && (edge.a.GetAccess(player) != NodeAccess.All || edge.b.GetAccess(player) != NodeAccess.All))
				continue;
			owned.Add(edge);
			int ia = nodeIndex[edge.a], ib = nodeIndex[edge.b];
			if (edge.length < distance[ia, ib])
			{
				distance[ia, ib] = distance[ib, ia] = edge.length;
				nextHop[ia, ib] = ib;
				nextHop[ib, ia] = ia;
			}
		}
		// Floyd-Warshall; levels have few enough nodes for the cubic cost at load time.
		for (int k = 0; k < n; k++)
			for (int i = 0; i < n; i++)
			{
				if (float.IsPositiveInfinity(distance[i, k]))
					continue;
				for (int j = 0; j < n; j++)
				{
					float d = distance[i, k] + distance[k, j];
					if (d < distance[i, j])
					{
						distance[i, j] = d;
						nextHop[i, j] = nextHop[i, k];
					}
				}
			}
	}

	public bool Own(Edge edge)
	{
		return edge != null && owned.Contains(edge);
	}

	float NodeDistance(Node from, Node to)
	{
		int i, j;
		if (from == null || to == null || !nodeIndex.TryGetValue(from, out i) || !nodeIndex.TryGetValue(to, out j))
			return float.PositiveInfinity;
		return distance[i, j];
	}

	/// <summary>
	/// The node to walk to next on the shortest way from one node to another: the target itself
	/// when they are neighbours or the same node, null when there is no way.
	/// </summary>
	public Node GetNearestPath(Node from, Node to)
	{
		int i, j;
		if (from == null || to == null || !nodeIndex.TryGetValue(from, out i) || !nodeIndex.TryGetValue(to, out j) || nextHop[i, j] < 0)
			return null;
		return nodes[nextHop[i, j]];
	}

	/// <summary>
	/// Shortest way from a node to a point on an edge, entering the edge at either end.
	/// </summary>
	float DistanceFromNode(Node node, GraphPosition position)
	{
		if (position.b == null)
			return NodeDistance(node, position.a);
		float length = position.Edge.length;
		return Mathf.Min(NodeDistance(node, position.a) + position.travel * length,
			NodeDistance(node, position.b) + (1 - position.travel) * length);
	}

	/// <summary>
	/// Shortest way between two points, leaving the first edge at either end; infinity when the
	/// points are not connected.
	/// </summary>
	public float GetDistance(GraphPosition from, GraphPosition to)
	{
		if (from.Edge == null || to.Edge == null)
			return float.PositiveInfinity;
		if (from.IsSameEdge(to))
			return Mathf.Abs(to.TravelFrom(from.a) - from.travel) * from.Edge.length;
		return Mathf.Min(GetWay(from, to, true), GetWay(from, to, false));
	}

	/// <summary>
	/// Way to the target when first walking on towards b; NaN when there is no way.
	/// </summary>
	public float GetDistanceToTargetGoindForward(GraphPosition from, GraphPosition target)
	{
		float way = GetWay(from, target, true);
		return float.IsPositiveInfinity(way) ? float.NaN : way;
	}

	/// <summary>
	/// Way to the target when first turning back towards a; NaN when there is no way.
	/// </summary>
	public float GetDistanceToTargetGoingBack(GraphPosition from, GraphPosition target)
	{
		float way = GetWay(from, target, false);
		return float.IsPositiveInfinity(way) ? float.NaN : way;
	}

	float GetWay(GraphPosition from, GraphPosition target, bool forward)
	{
		if (from.Edge == null || target.Edge == null)
			return float.PositiveInfinity;
		float length = from.Edge.length;
		if (from.IsSameEdge(target))
		{
			float targetTravel = target.TravelFrom(from.a);
			// A target ahead in the chosen direction is reached without leaving the edge.
			if (forward ? targetTravel >= from.travel : targetTravel <= from.travel)
				return Mathf.Abs(targetTravel - from.travel) * length;
		}
		return forward
			? (1 - from.travel) * length + DistanceFromNode(from.b, target)
			: from.travel * length + DistanceFromNode(from.a, target);
	}

	/// <summary>
	/// Walks shift along the graph from position, in its a-to-b direction. At a node it takes the
	/// shortest way to target, or without a target the node's next owned outgoing link. reached is
	/// set when the target is reached or the walk cannot go on.
	/// </summary>
	public GraphPosition GetShiftedPosition(GraphPosition position, float shift, GraphPosition? target, out bool reached)
	{
		reached = false;
		if (position.Edge == null)
		{
			reached = true;
			return position;
		}
		var current = position;
		float left = shift;
		// Each pass either finishes or moves to another edge; the bound stops endless turning on
		// zero-length edges.
		for (int pass = 0; pass <= 2 * owned.Count + 2; pass++)
		{
			float length = Mathf.Max(current.Edge.length, 0.0001f);
			if (target.HasValue && target.Value.IsSameEdge(current))
			{
				float targetTravel = target.Value.TravelFrom(current.a);
				if (targetTravel < current.travel)
				{
					current = current.GetInversed();
					continue;
				}
				if ((targetTravel - current.travel) * length <= left)
				{
					current.travel = targetTravel;
					reached = true;
					return current;
				}
				current.travel += left / length;
				return current;
			}

			float toEnd = (1 - current.travel) * length;
			if (left < toEnd)
			{
				current.travel += left / length;
				return current;
			}
			left -= toEnd;
			var edge = GetNextEdge(current.b, current.Edge, target);
			if (edge == null)
			{
				current.travel = 1;
				reached = true;
				return current;
			}
			current = new GraphPosition(edge, current.b, 0);
		}
		reached = true;
		return current;
	}

	Edge GetNextEdge(Node node, Edge cameBy, GraphPosition? target)
	{
		if (target.HasValue && target.Value.Edge != null)
		{
			var t = target.Value;
			if (node == t.a || node == t.b)
				return t.Edge;
			float length = t.Edge.length;
			Node end = NodeDistance(node, t.a) + t.travel * length <= NodeDistance(node, t.b) + (1 - t.travel) * length ? t.a : t.b;
			Node hop = GetNearestPath(node, end);
			return hop != null && hop != node ? node.GetEdge(hop) : null;
		}
		foreach (var edge in node.Links)
		{
			if (edge != cameBy && owned.Contains(edge))
				return edge;
		}
		return null;
	}

	/// <summary>
	/// The point of the owned edges nearest to a world position.
	/// </summary>
	public GraphPosition GetNearestPosition(Vector3 point)
	{
		var best = new GraphPosition();
		float bestDistance = float.PositiveInfinity;
		foreach (var edge in owned)
		{
			Vector3 a = edge.a.position;
			Vector3 ab = edge.b.position - a;
			float t = ab.sqrMagnitude > 0 ? Mathf.Clamp01(Vector3.Dot(point - a, ab) / ab.sqrMagnitude) : 0;
			float d = Vector3.Distance(a + ab * t, point);
			if (d < bestDistance)
			{
				bestDistance = d;
				best = new GraphPosition(edge, edge.a, t);
			}
		}
		return best;
	}

	/// <summary>
	/// For each owned edge, the point nearest to the ray among the points within range of
	/// center, with its distance to the ray; nearest first.
	/// </summary>
	public List<KeyValuePair<GraphPosition, float>> GetNearesetPositionToRay(Ray ray, Vector3 center, float range)
	{
		var result = new List<KeyValuePair<GraphPosition, float>>();
		Vector3 direction = ray.direction.normalized;
		foreach (var edge in owned)
		{
			Vector3 a = edge.a.position;
			Vector3 ab = edge.b.position - a;
			float from = 0, to = 1;
			if (!float.IsPositiveInfinity(range) && !ClipToSphere(a, ab, center, range, ref from, ref to))
				continue;

			// Closest point of the edge's line to the ray's line, kept inside the allowed part;
			// the distance to the ray is convex along the edge, so clamping keeps it the nearest.
			Vector3 w = a - ray.origin;
			float uu = Vector3.Dot(ab, ab), uv = Vector3.Dot(ab, direction);
			float denominator = uu - uv * uv;
			float t = denominator > 0.000001f ? (uv * Vector3.Dot(direction, w) - Vector3.Dot(ab, w)) / denominator : 0;
			t = Mathf.Clamp(t, from, to);

			Vector3 p = a + ab * t;
			float d = Vector3.Cross(p - ray.origin, direction).magnitude;
			result.Add(new KeyValuePair<GraphPosition, float>(new GraphPosition(edge, edge.a, t), d));
		}
		result.Sort((x, y) => x.Value.CompareTo(y.Value));
		return result;
	}

	/// <summary>
	/// Narrows [from, to] to the part of segment a + ab*t inside the sphere; false when none is.
	/// </summary>
	static bool ClipToSphere(Vector3 a, Vector3 ab, Vector3 center, float radius, ref float from, ref float to)
	{
		Vector3 m = a - center;
		float qa = Vector3.Dot(ab, ab);
		float qb = 2 * Vector3.Dot(ab, m);
		float qc = Vector3.Dot(m, m) - radius * radius;
		if (qa < 0.000001f)
			return qc <= 0;
		float discriminant = qb * qb - 4 * qa * qc;
		if (discriminant < 0)
			return false;
		float root = Mathf.Sqrt(discriminant);
		from = Mathf.Max(from, (-qb - root) / (2 * qa));
		to = Mathf.Min(to, (-qb + root) / (2 * qa));
		return from <= to;
	}
}
