/// <summary>
/// Shows an artifact the player just got and how (bought, dropped, gift).
/// </summary>
public class CollectArtifactPopup : IngamePopup
{
	public void SetArtifact(Artifact artifact, ArtifactCollectType collectType)
	{
		GuiWidgets.Sprite(transform, "Icon", artifact.ArtifactKind.ToString());
		SetLabel("Header", Localization.Get("Collected" + collectType));
		SetLabel("Description", artifact.GetDescription());
	}
}
