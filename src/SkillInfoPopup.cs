using System;
using System.Text;

/// <summary>
/// Lists the hero's skills with their levels and the free skill points.
/// </summary>
public class SkillInfoPopup : IngamePopup
{
	public void SetSessionPlayer(SessionPlayer player)
	{
		StringBuilder text = new StringBuilder();
		foreach (SkillKind kind in Enum.GetValues(typeof(SkillKind)))
			text.AppendLine(Localization.Get(kind.ToString()) + " " + SkillInfoScreen.GetSkillLevel(player, kind));
		text.AppendLine(string.Format(Localization.Get("SkillPointsLeft"), player.CurrentSkillPoints));
		SetLabel("Skills", text.ToString());
	}
}
