using System;
using UnityEngine;

/// <summary>
/// Spends free skill points: a button per hero skill, as on the Skills tab. Closing it ends it
/// with onTerminate.
/// </summary>
public class SkillPickPanel : IngamePopup
{
	public Action onTerminate;
	private SessionPlayer player;

	public void SetSessionPlayer(SessionPlayer sessionPlayer)
	{
		player = sessionPlayer;
		Refresh();
	}

	private void Refresh()
	{
		SetLabel("SkillPoints", string.Format(Localization.Get("SkillPointsLeft"), player.CurrentSkillPoints));
		SkillInfoScreen.BuildSkillButtons(transform, player, Refresh);
	}

	/// <summary>
	/// With particles the panel bursts in larger before settling.
	/// </summary>
	public void StartCustomAnimation(bool withParticles)
	{
		onClose = () => {
			if (onTerminate != null)
				onTerminate();
		};
		StartAnimation();
		if (withParticles)
			TweenScale.Begin(gameObject, 0.4f, transform.localScale).from = transform.localScale * 1.3f;
	}

	public void TerminatePopup()
	{
		Close();
	}
}
