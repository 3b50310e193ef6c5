/// <summary>
/// Sells an artifact for its price in gold; the artifact is destroyed.
/// </summary>
public class SellPopup : IngamePopup
{
	public void SetArtifact(Artifact artifact)
	{
		SetLabel("Description", artifact.GetDescription());
		SetButton("Sell", string.Format(Localization.Get("SellFor"), artifact.GetSellPrice() + " [gold]"), () => {
			if (artifact.CanSell(currentPlayer))
			{
				currentPlayer.AddGold(artifact.GetSellPrice());
				currentPlayer.RemoveArtifact(artifact.Serial);
				artifact.Destroy();
				Session.SoftSave();
				GuiBase.UpdateResourceListeners();
			}
			Close();
		});
	}
}
