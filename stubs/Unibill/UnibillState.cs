// Stand-in for Unibill's UnibillState (Unibill billing package, not available here).
public enum UnibillState
{
	SUCCESS
}
