/// <summary>
/// Bonus popup whose icon and reward label use the "artifact" sprite.
/// </summary>
public class BonusPopupArtifact : BonusPopup
{
	protected override string Icon
	{
		get { return "artifact"; }
	}
}
