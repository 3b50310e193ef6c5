/// <summary>
/// What a spell takes from the touch that aims it (UI.ProcessTouchInput).
/// </summary>
public enum TouchInputKind
{
	None,
	AbsolutePosition,
	GraphPosition,
	Attackable,
}
