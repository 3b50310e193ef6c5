/// <summary>
/// Holds one kind set by the chosen constructor; the other two fields keep their enum default
/// values.
/// </summary>
public class SomeKind
{
	public readonly BuildingKind buildingKind;
	public readonly SpellKind spellKind;
	public readonly MonsterKind monsterKind;

	public SomeKind(BuildingKind buildingKind) { this.buildingKind = buildingKind; }
	public SomeKind(SpellKind spellKind) { this.spellKind = spellKind; }
	public SomeKind(MonsterKind monsterKind) { this.monsterKind = monsterKind; }
}
