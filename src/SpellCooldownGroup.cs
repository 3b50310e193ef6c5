/// <summary>
/// Spells of one group share their cooldown inside a SpellContainer; Global bounds every spell.
/// </summary>
public enum SpellCooldownGroup
{
	None,
	Global,
	Hand2,
	Steam,
	Barrel,
	MagicSpell,
	AntAttack
}
