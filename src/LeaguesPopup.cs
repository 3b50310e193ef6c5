/// <summary>
/// Explains the multiplayer leagues and shows the rank icons of the player's race.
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
	}
}
