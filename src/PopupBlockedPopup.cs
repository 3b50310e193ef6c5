/// <summary>
/// Tells the player the browser blocked the share window and asks to allow popups.
/// </summary>
public class PopupBlockedPopup : IngamePopup
{
	protected override void ManualAwake()
	{
		SetLabel("Text", Localization.Get("PopupBlocked"));
	}
}
