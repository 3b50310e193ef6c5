/// <summary>
/// Buys a shop artifact for gold into the wanted slot; a bought artifact leaves the shop slot.
/// </summary>
public class ArtifactBuyPopup : IngamePopup
{
	private ArtifactInShop artifactInShop;
	private ArtifactShopItemSlot shopSlot;
	private ArtifactSlot slot;
	private int slotPos;

	public void SetArtifactInShop(ArtifactInShop art, ArtifactSlot artifactSlot, int artifactSlotPos)
	{
		artifactInShop = art;
		slot = artifactSlot;
		slotPos = artifactSlotPos;
		GuiWidgets.Sprite(transform, "Icon", art.ArtifactKind.ToString());
		SetLabel("Description", art.GetDescription() + "\n" + art.GetStatsDescription(currentPlayer));
		SetButton("Buy", string.Format(Localization.Get("BuyFor"), art.GetPrice() + " [gold]"), Buy);
	}

	public void SetArtifactInShopSlot(ArtifactShopItemSlot artifactShopItemSlot)
	{
		shopSlot = artifactShopItemSlot;
	}

	/// <summary>
	/// Short of gold, the gold window opens and buying again is its retry.
	/// </summary>
	private void Buy()
	{
		Artifact artifact = artifactInShop.ConvertToArtifact(currentPlayer, slot, slotPos, null, Buy);
		if (artifact == null)
			return;
		if (shopSlot != null)
			shopSlot.Sold();
		Session.SoftSave();
		GuiBase.UpdateResourceListeners();
		Close();
		GuiBase.ShowCollectArtifactPopup(artifact, ArtifactCollectType.Bought);
	}
}
