/// <summary>
/// Which side may walk through a node: All, or None to close the node to that side's graphs.
/// </summary>
public enum NodeAccess
{
	All,
	None,
}
