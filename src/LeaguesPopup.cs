/// <summary>
/// Explains the multiplayer leagues, shows the rank icons of the player's race and the player's
/// own rating, league and division as the server's player info gives them.
/// </summary>
public class LeaguesPopup : IngamePopup
{
	protected override void ManualAwake()
	{
		SetLabel("Header", Localization.Get("Leagues"));
		SetLabel("Text", Localization.Get("LeaguesDescr"));
		SessionPlayer player = Session.GetPlayer();
		Race race = player != null ? player.Race : Race.Human;
		for (int league = 0; league < 4; league++)
			GuiWidgets.Child<UITexture>(transform, "League" + league).mainTexture = PrefabLibrary.GetRankIcon(race, league * 4 + 1);
		if (Session.IntegrationServiceExists())
			Session.IntegrationService.GetPlayerInfo(ShowPlayerInfo);
	}

	void ShowPlayerInfo(PlayerInfoResponse info)
	{
		if (this == null || info == null)
			return;
		SetLabel("Rating", Localization.Get("Rating") + ": " + info.rating);
		SetLabel("League", Localization.Get("League") + ": " + info.leagueId);
		SetLabel("Division", Localization.Get("Division") + ": " + info.division);
	}
}
