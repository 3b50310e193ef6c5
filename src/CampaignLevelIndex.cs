/// <summary>
/// A level of a campaign, as the world map addresses it.
/// </summary>
public class CampaignLevelIndex
{
	/// <summary>
	/// Levels per campaign in the player-facing numbering.
	/// </summary>
	public const int LevelsPerCampaign = 25;

	public Campaign campaign;
	public int levelIndex;

	public CampaignLevelIndex(Campaign campaign, int levelIndex)
	{
		this.campaign = campaign;
		this.levelIndex = levelIndex;
	}

	/// <summary>
	/// The number shown to the player: levels count on across campaigns in EnumHelper's id order,
	/// so level 3 of the second campaign is 28. A campaign without an id keeps its own index.
	/// </summary>
	public static int GetLevelNumber(Campaign campaign, int levelIndex)
	{
		int id = EnumHelper.CampaignToInt(campaign);
		return id > 0 ? (id - 1) * LevelsPerCampaign + levelIndex : levelIndex;
	}

	public override string ToString()
	{
		return campaign + ":" + levelIndex;
	}
}
