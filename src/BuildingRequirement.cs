/// <summary>
/// Unlock requirement: the building kind must be unlocked at the given level or higher.
/// </summary>
public class BuildingRequirement
{
	public BuildingKind BuildingKind;
	public int Level;

	public BuildingRequirement(BuildingKind buildingKind, int level)
	{
		BuildingKind = buildingKind;
		Level = level;
	}

	public bool Fits(SessionPlayer player)
	{
		return player.GetBuildingUnlockedLevel(BuildingKind) >= Level;
	}

	public override string ToString()
	{
		return Localization.Get(BuildingKind.ToString()) + " " + Level;
	}
}
