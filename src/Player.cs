/// <summary>
/// Sides of a match; PlayerClass indexes its 9-entry friend and enemy arrays with the value.
/// </summary>
public enum Player
{
	None,
	Human,
	Computer,
	HumanAlly,
	ComputerAlly,
	Neutral,
	AgainstAll,
	Network1,
	Network2,
}
