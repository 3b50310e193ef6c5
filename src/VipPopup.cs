/// <summary>
/// Offers the premium account (unlimited lives), or says it is active.
/// </summary>
public class VipPopup : IngamePopup
{
	public void SetText()
	{
		bool premium = Session.IntegrationService.IsPremiumAccount();
		SetLabel("Header", Localization.Get("Vip"));
		SetLabel("Text", Localization.Get(premium ? "VipActiveDescr" : "VipDescr"));
		if (!premium)
			SetButton("Buy", Localization.Get("BuyVip"), () => {
				Session.IntegrationService.PaymentService.Purchase(ItemType.premium_account);
				Close();
			});
	}
}
