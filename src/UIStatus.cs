/// <summary>
/// What the level's touch input is doing right now; UI notifies the build buttons on each change.
/// </summary>
public enum UIStatus
{
	Normal,
	BuildingMode,
	WaitForSpellTarget,
	SetRallyPoint,
	Popup,
	RemovedGameGui,
}
