/// <summary>
/// Spell parameters that artifacts raise (SpellLevelConfig.AddParam) and popups show.
/// </summary>
public enum SpellParamKind
{
	AttackDamage,
	AttackRange,
	CastTime,
	CooldownDelay,
	Duration,
	SplashAttackDamage,
	SplashAttackRadius
}
