using UnityEngine;

/// <summary>
/// Shown when lives run short: how many lives there are and when the next one comes, with
/// premium (unlimited lives) for sale.
/// </summary>
public class LifePopup : IngamePopup
{
	private float nextRefresh;

	public void SetMissingLives()
	{
		int lives = Session.IntegrationService.Get(WealthType.LIVES);
		int seconds = Session.IntegrationService.GetNextWealthUpdateDelay(WealthType.LIVES);
		SetLabel("Lives", string.Format(Localization.Get("LivesLeft"), lives, RubySetup.MaxLives));
		SetLabel("NextLife", string.Format(Localization.Get("NextLifeIn"), seconds / 60, (seconds % 60).ToString("00")));
		SetButton("Buy", Localization.Get("BuyVip"), () => {
			Session.IntegrationService.PaymentService.Purchase(ItemType.premium_account);
			Close();
		});
	}

	/// <summary>
	/// The timer is redrawn every second of real time; a refilled life closes the popup.
	/// </summary>
	protected override void ManualUpdate()
	{
		if (Time.realtimeSinceStartup < nextRefresh)
			return;
		nextRefresh = Time.realtimeSinceStartup + 1;
		if (Session.IntegrationService.IsLivesOk())
			Close();
		else
			SetMissingLives();
	}
}
