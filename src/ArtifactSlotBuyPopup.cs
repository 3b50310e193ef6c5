using System;

/// <summary>
/// Shown when the inventory has no room: how many artifacts the player holds, and, for an
/// artifact that does not fit, the offer to sell it (onSuccess runs after the sale).
/// </summary>
public class ArtifactSlotBuyPopup : IngamePopup
{
	private Artifact artifact;
	private Action onSuccess;

	public void SetArtifact(Artifact art, Action success)
	{
		artifact = art;
		onSuccess = success;
	}

	public void RefreshData()
	{
		SetLabel("Text", string.Format(Localization.Get("InventoryFull"), currentPlayer.Artifacts.Count));
		if (artifact != null)
			SetButton("Sell", Localization.Get("Sell"), () => {
				Close();
				GuiBase.OpenSellPopup(artifact, onSuccess);
			});
	}
}
