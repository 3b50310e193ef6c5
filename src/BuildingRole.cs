/// <summary>
/// What a building does on the map; each race maps a role to its own BuildingKind. Null marks a
/// role that no button may be drawn for.
/// </summary>
public enum BuildingRole
{
	None,
	Main,
	GroundSingle,
	Air,
	Barracks,
	Rocket,
	GroundSplash,
	WoodGenerator,
	CrystalGenerator,
	Null,
}
