/// <summary>
/// Told by a SpellContainer when spells join or leave it (the bottom panel's ability buttons).
/// </summary>
public interface ISpellContainerListener
{
	void SpellAdded(Spell spell);
	void SpellRemoved(Spell spell);
}
