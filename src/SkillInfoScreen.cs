using System;
using UnityEngine;

/// <summary>
/// The Skills tab of the upgrade screen: a button per hero skill with its level; a click spends
/// one free skill point on that skill.
/// </summary>
public class SkillInfoScreen : MonoBehaviour
{
	internal WindowPanelUnlock windowPanelUnlock;

	public void ResetButtons()
	{
		BuildSkillButtons(transform, Session.GetPlayer(), () => windowPanelUnlock.RefreshSkillPoints());
		RefreshSkillPoints();
	}

	public void RefreshSkillPoints()
	{
		SessionPlayer player = Session.GetPlayer();
		GuiWidgets.Label(transform, "SkillPoints", player != null ? string.Format(Localization.Get("SkillPointsLeft"), player.CurrentSkillPoints) : string.Empty);
	}

	internal static int GetSkillLevel(SessionPlayer player, SkillKind kind)
	{
		pint level;
		return player.CurrentHeroSkillLevel.TryGetValue(kind, out level) ? level.GetValue() : 0;
	}

	/// <summary>
	/// Buttons are named after the skill and stacked downwards; the label shows the level.
	/// </summary>
	internal static void BuildSkillButtons(Transform parent, SessionPlayer player, Action changed)
	{
		if (player == null)
			return;
		int row = 0;
		foreach (SkillKind kind in Enum.GetValues(typeof(SkillKind)))
		{
			SkillKind skill = kind;
			GameObject button = GuiWidgets.Button(parent, skill.ToString(), Localization.Get(skill.ToString()) + " " + GetSkillLevel(player, skill), () => {
				if (player.CurrentSkillPoints <= 0)
					return;
				player.SetCurrentHeroSkillLevel(skill, GetSkillLevel(player, skill) + 1);
				player.RecalculateSkills();
				Session.SoftSave();
				BuildSkillButtons(parent, player, changed);
				if (changed != null)
					changed();
			});
			button.transform.localPosition = new Vector3(0, 100 - 50 * row, 0);
			row++;
		}
	}
}
