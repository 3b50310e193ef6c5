/// <summary>
/// What can be done with an owned artifact: equip, sharpen, repair or sell.
/// </summary>
public class ArtifactMenuPopup : IngamePopup
{
	public void SetArtifact(Artifact artifact)
	{
		SessionPlayer player = Session.GetPlayer();
		GuiWidgets.Sprite(transform, "Icon", artifact.ArtifactKind.ToString());
		SetLabel("Description", artifact.GetDescription() + "\n" + artifact.GetStatsDescription(player));
		SetLabel("Durability", string.Format(Localization.Get("Durability"), (int)(artifact.Durability * 100)));
		// Equip is hidden when the artifact cannot be equipped, and its action is set only when it
		// can.
		GuiWidgets.Show(transform, "Equip", artifact.CanBeEquipped(player));
		if (artifact.CanBeEquipped(player))
			SetButton("Equip", Localization.Get("Equip"), () => {
				// Equips into slot 0 and saves, then redraws the slots showing the artifact, which
				// empty themselves if the player no longer owns it.
				player.EquipArtifact(artifact, 0);
				Session.SoftSave();
				ArtifactItemSlots.UpdateArtifactNewItemKind(artifact);
				Close();
			});
		SetButton("Sharpen", Localization.Get("Sharpen"), () => {
			// Each of the other actions closes this menu before opening its own popup.
			Close();
			GuiBase.ShowSharpenPopup(artifact, null);
		});
		SetButton("Repair", Localization.Get("Repair"), () => {
			Close();
			GuiBase.OpenRepairPopup(artifact);
		});
		SetButton("Sell", Localization.Get("Sell"), () => {
			Close();
			GuiBase.OpenSellPopup(artifact, null);
		});
	}
}
