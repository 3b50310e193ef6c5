/// <summary>
/// Hero skills; the session keeps a level per skill.
/// </summary>
public enum SkillKind
{
	MaxEnergy,
	ReloadSpeed,
	ShotPerMinute
}
