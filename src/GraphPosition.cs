using UnityEngine;

/// <summary>
/// A point on the graph: an edge walked from node a towards node b, and travel, the share of the
/// edge already walked (0 at a, 1 at b).
/// </summary>
public struct GraphPosition
{
	public Edge Edge;
	public Node a;
	public Node b;
	public float travel;

	public GraphPosition(Edge edge, Node from, float travel)
	{
		Edge = edge;
		a = from;
		b = edge != null ? edge.GetOther(from) : null;
		this.travel = travel;
	}

	/// <summary>
	/// The same point, walked the other way.
	/// </summary>
	public GraphPosition GetInversed()
	{
		return new GraphPosition(Edge, b, 1 - travel);
	}

	/// <summary>
	/// Travel measured from the given end of the edge.
	/// </summary>
	internal float TravelFrom(Node node)
	{
		return node == a ? travel : 1 - travel;
	}

	public Vector3 GetRealPosition()
	{
		if (b == null)
			return a != null ? a.position : Vector3.zero;
		return Vector3.Lerp(a.position, b.position, travel);
	}

	public Vector3 GetRealDirection()
	{
		if (b == null)
			return Vector3.zero;
		return (b.position - a.position).normalized;
	}

	/// <summary>
	/// Speed factor blended between the two nodes by travel.
	/// </summary>
	public float GetSpeedK()
	{
		if (b == null)
			return a != null ? a.SpeedK : 1;
		return Mathf.Lerp(a.SpeedK, b.SpeedK, travel);
	}

	public bool IsSameEdge(GraphPosition other)
	{
		return Edge != null && Edge == other.Edge;
	}

	public bool IsEqual(GraphPosition other)
	{
		return IsSameEdge(other) && Mathf.Abs(other.TravelFrom(a) - travel) < 0.0001f;
	}
}
