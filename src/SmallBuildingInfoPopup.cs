/// <summary>
/// Facts about a building at a level: health, upgrade time and in-level upgrade cost.
/// </summary>
public class SmallBuildingInfoPopup : IngamePopup
{
	private SessionPlayer player;
	/// <summary>
	/// Only SetBuildingKind reads this, so SetLevel has to come before it; a later SetLevel does
	/// not redraw the popup. It stays 1 when never set.
	/// </summary>
	private int level = 1;

	public void SetPlayer(SessionPlayer sessionPlayer)
	{
		player = sessionPlayer;
	}

	public void SetLevel(int newLevel)
	{
		level = newLevel;
	}

	public void SetBuildingKind(BuildingKind buildingKind)
	{
		BuildingLevelConfig config = BuildingsSetup.GetBuildingLevelConfig(buildingKind, level);
		GuiWidgets.Sprite(transform, "Icon", SdUtils.GetSpriteName(buildingKind, "86x80", level));
		SetLabel("Header", Localization.Get(buildingKind.ToString()) + " " + level);
		SetLabel("Description", Localization.Get(buildingKind + "DescriptionSmall"));
		// The cost line reads only the Wood and Crystal entries of UpgradeIngameCost, so any other
		// resource in it is not shown.
		SetLabel("Stats", "[health] " + config.UnitLevelConfig.MaxHP
			+ "\n[time] " + config.UpgradeTime
			+ "\n[wood] " + config.UpgradeIngameCost[ResourceType.Wood]
			+ "  [crystal] " + config.UpgradeIngameCost[ResourceType.Crystal]);
	}
}
