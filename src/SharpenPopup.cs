/*
 * Sells one chance to raise an artifact's level. SetArtifact must run first: it fills the labels
 * and binds the sharpen button. Each press checks eligibility, takes gold, rolls against the
 * upgrade probability, saves and shows the result.
 */
using System;
using UnityEngine;

/// <summary>
/// Sharpens an artifact for gold: it gains a level with the artifact's upgrade probability. The
/// action runs once the player is done.
/// </summary>
public class SharpenPopup : IngamePopup
{
	private Artifact artifact;

	public void SetAction(Action onProcessDone)
	{
		onClose = onProcessDone;
	}

	public void SetArtifact(Artifact art)
	{
		artifact = art;
		Refresh(string.Empty);
		SetButton("Sharpen", string.Format(Localization.Get("SharpenFor"), artifact.GetUpgradeCost() + " [gold]"), Sharpen);
	}

	private void Refresh(string result)
	{
		SetLabel("Description", artifact.GetDescription() + "\n" + string.Format(Localization.Get("SharpenChance"), Mathf.RoundToInt(artifact.GetUpgradeProbability() * 100)));
		SetLabel("Result", result);
	}

	private void Sharpen()
	{
		if (!artifact.CanUpgrade(currentPlayer))
		{
			Close();
			return;
		}
		int cost = artifact.GetUpgradeCost();
		if (!currentPlayer.ConsumeGold(cost))
		{
			// Sharpen is passed as the follow-up, so the attempt can be retried after paying.
			GuiBase.OpenGoldPaymentWindow(cost, "YouNeedMoreGoldDescr2", null, Sharpen);
			return;
		}
		// Gold is spent whether or not the roll succeeds; with probability 0.25, a roll of 0.2
		// succeeds.
		bool success = UnityEngine.Random.value < artifact.GetUpgradeProbability();
		if (success)
			artifact.IncreaseLevel();
		Session.SoftSave();
		ArtifactItemSlots.UpdateArtifactNewItemKind(artifact);
		GuiBase.UpdateResourceListeners();
		Refresh(Localization.Get(success ? "SharpenSuccess" : "SharpenFail"));
	}
}
