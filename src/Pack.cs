/// <summary>
/// Scene packs of BuildSetup, each downloaded or embedded as a whole.
/// </summary>
public enum Pack
{
	Instant,
	MainMenu,
	MainMenuAdditive,
	level01comix,
	level01,
	level02,
	UpgradeScreen,
	level03,
	level04comix,
	level04,
	HumanCampaign,
	Network,
	DemoCampaign,
	NatureCampaign,
}
