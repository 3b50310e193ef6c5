/// <summary>
/// Campaigns of one group share a SessionProgress in the save.
/// </summary>
public enum CampaignGroup
{
	SteamDefense,
}
