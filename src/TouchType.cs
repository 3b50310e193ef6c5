/// <summary>
/// Source of a touch: a finger (None) or the left mouse button.
/// </summary>
public enum TouchType
{
	None,
	MouseLeft,
}
