/// <summary>
/// Shown while the social network's share window is open.
/// </summary>
public class WaitingForSharePopup : IngamePopup
{
	protected override void ManualAwake()
	{
		SetLabel("Text", Localization.Get("WaitingForShare"));
	}
}
