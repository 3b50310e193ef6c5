/// <summary>
/// Kinds of level; Campaign is the only one the enum declares.
/// </summary>
public enum LevelKind
{
	Campaign,
}
