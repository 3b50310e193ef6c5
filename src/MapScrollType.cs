/// <summary>
/// Axes along which a campaign map scrolls.
/// </summary>
public enum MapScrollType
{
	None,
	Horizontal,
	Vertical,
	Both,
}
