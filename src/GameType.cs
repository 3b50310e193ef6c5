/// <summary>
/// Kind of the current game; None until a mode is chosen (Players.DetectGameType makes it Dev for
/// a scene started directly).
/// </summary>
public enum GameType
{
	None,
	Campaign,
	Skirmish,
	Network,
	AfterNetwork,
	Dev,
}
