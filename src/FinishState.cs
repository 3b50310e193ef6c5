public enum FinishState
{
	Win,
	Lose,
	Disconnected,
	// Older spelling of Lose, still used by PlayerClass.
	Loose = Lose,
}
