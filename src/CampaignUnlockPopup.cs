/*
 * Reads the campaign's CampaignConfig and writes one localized line for each requirement that
 * config sets into the Requirements label, beneath a header naming the campaign.
 */
using System.Text;

/// <summary>
/// Says what a locked campaign needs (earlier campaigns, stars, rubies, friends, premium).
/// Closing it lets the caller check again.
/// </summary>
public class CampaignUnlockPopup : IngamePopup
{
	public void SetCampaign(Campaign campaign)
	{
		CampaignConfig config = CampaignSetup.Campaigns[campaign];
		SessionPlayer player = Session.GetPlayer();
		StringBuilder text = new StringBuilder();
		// A config without a requirements list adds no campaign lines.
		if (config.Requirements != null)
			foreach (Campaign required in config.Requirements)
				text.AppendLine(string.Format(Localization.Get("NeedCampaign"), Localization.Get(required.ToString())));
		// The stars line pairs the need for level 0 with the stars the player has earned and
		// bought in their current campaign, which need not be the one shown.
		if (config.NeededStars != null)
			text.AppendLine(string.Format(Localization.Get("NeedStars"), config.GetNeededStartForLevel(0), player.GetTotalStarsEarnedAndBought(player.CurrentCampaign)));
		if (config.NeededRuby > 0)
			text.AppendLine(string.Format(Localization.Get("NeedRubies"), config.NeededRuby));
		if (config.NeededFriends > 0)
			text.AppendLine(string.Format(Localization.Get("NeedFriends"), config.NeededFriends));
		if (config.NeededVip)
			text.AppendLine(Localization.Get("NeedVip"));
		SetLabel("Header", string.Format(Localization.Get("CampaignLocked"), Localization.Get(campaign.ToString())));
		SetLabel("Requirements", text.ToString());
	}
}
