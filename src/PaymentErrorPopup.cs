/// <summary>
/// Tells the player a payment failed.
/// </summary>
public class PaymentErrorPopup : IngamePopup
{
	protected override void ManualAwake()
	{
		SetLabel("Text", Localization.Get("PaymentError"));
	}
}
