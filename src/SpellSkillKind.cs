/// <summary>
/// Values of SpellConfig.CooldownFromSkill beyond the skills themselves.
/// </summary>
public static class SpellSkillKind
{
	/// <summary>The cooldown comes from the config, not from a skill.</summary>
	public const SkillKind None = (SkillKind)(-1);
}
