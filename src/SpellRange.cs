/// <summary>
/// Whether a spell strikes from a distance or hand to hand.
/// </summary>
public enum SpellRange
{
	Ranged,
	Melee
}
