/// <summary>
/// Every building the game knows; cast to and from int for RPCs.
/// </summary>
public enum BuildingKind
{
	None,
	AntiGroundSingle,
	AntiAir,
	Barracks,
	Rocket,
	AntiGroundSplash,
	ChristmasTree,
	Chest,
	Pillar,
	HealingStream,
	MonstersMenagerie,
}
