/// <summary>
/// Kinds of buff; Burning is the only one listed here.
/// </summary>
public enum BuffType
{
	Burning
}
