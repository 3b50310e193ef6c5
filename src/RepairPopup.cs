using System;

/// <summary>
/// Repairs an artifact to full durability for gold; short of gold, the gold window opens and
/// repairing again is its retry.
/// </summary>
public class RepairPopup : IngamePopup
{
	public Action onRepairSuccess;
	private Artifact artifact;

	public void SetArtifact(Artifact art)
	{
		artifact = art;
		SetLabel("Description", artifact.GetDescription());
		SetLabel("Durability", string.Format(Localization.Get("Durability"), (int)(artifact.Durability * 100)));
		SetButton("Repair", string.Format(Localization.Get("RepairFor"), artifact.GetRepairPriceGold() + " [gold]"), Repair);
	}

	private void Repair()
	{
		int price = artifact.GetRepairPriceGold();
		if (!artifact.CanRepair(currentPlayer))
			return;
		if (!currentPlayer.ConsumeGold(price))
		{
			GuiBase.OpenGoldPaymentWindow(price, "YouNeedMoreGoldDescr2", null, Repair);
			return;
		}
		artifact.Durability = 1f;
		artifact.DurabilityChecked();
		Session.SoftSave();
		ArtifactItemSlots.UpdateArtifactNewItemKind(artifact);
		Close();
		if (onRepairSuccess != null)
			onRepairSuccess();
	}
}
