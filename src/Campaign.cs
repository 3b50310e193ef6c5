/// <summary>
/// Campaigns in play order: a campaign declared later counts as further along (WorldMap and
/// WorldMapLogic compare the values), and None, the default, means no campaign. Save files and
/// servers use EnumHelper's fixed ids instead of these values.
/// </summary>
public enum Campaign
{
	None,
	HumanCampaign,
	NatureCampaign,
	AliensCampaign,
	DemoCampaign,
	Update,
	Unknown,
	// The offer table names its campaigns by number; no other table is keyed by these.
	CampaignOne,
	CampaignTwo,
	CampaignThree,
	CampaignFour,
	// The gold tables key the human campaign as Campaign1 and are read with the level's campaign.
	Campaign1 = HumanCampaign,
	// DifficultyLevelsSetup lists the demo campaign as Demo beside the other campaigns.
	Demo = DemoCampaign,
}
