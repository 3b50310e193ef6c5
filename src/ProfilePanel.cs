/*
 * Builds one block of text from the session player and the integration service and writes it to
 * the popup's Name and Stats labels.
 */
using System.Text;

/// <summary>
/// The player's profile: name, hero level, gold, stars, rubies, lives and premium state.
/// </summary>
public class ProfilePanel : IngamePopup
{
	public void UpdateData()
	{
		SessionPlayer player = Session.GetPlayer();
		IntegrationService service = Session.IntegrationService;
		FriendInfo me = service.GetMyInfo();
		StringBuilder text = new StringBuilder();
		// Hero level, gold and stars need a session player; without one, the stats show only
		// rubies, lives and the premium line.
		if (player != null)
		{
			text.AppendLine(string.Format(Localization.Get("HeroLevel"), player.CurrentHeroLevel));
			text.AppendLine(player.CurrentGold + " [gold]");
			text.AppendLine(player.GetTotalStarsEarnedAndBought(player.CurrentCampaign) + " [star]");
		}
		text.AppendLine(service.Get(WealthType.RUBIES) + " [ruby]");
		text.AppendLine(service.Get(WealthType.LIVES) + " [life]");
		if (service.IsPremiumAccount())
			text.AppendLine(Localization.Get("PremiumAccount"));
		SetLabel("Name", me != null ? me.GetFullName() : string.Empty);
		SetLabel("Stats", text.ToString());
	}
}
