/// <summary>
/// Two states, Normal (0) and Active (1); default(WidgetState) is Normal.
/// </summary>
public enum WidgetState
{
	Normal,
	Active,
}
