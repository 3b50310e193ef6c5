/// <summary>
/// Why the new-items popup opens; its header text is keyed by the value.
/// </summary>
public enum PopupEventType
{
	LevelWin,
	LevelUp,
}
