/// <summary>
/// Who drives a PlayerClass.
/// </summary>
public enum PlayerControl
{
	None,
	Human,
	Computer,
	Network,
}
