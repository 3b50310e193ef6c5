/// <summary>
/// Phase a spell is in: idle, casting, cooling down or researching.
/// </summary>
public enum SpellState
{
	Idle,
	Casting,
	Cooldown,
	Researching
}
