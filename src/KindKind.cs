/// <summary>
/// What a research entry of PlayerClass is about.
/// </summary>
public enum KindKind
{
	Monster,
	Spell
}
