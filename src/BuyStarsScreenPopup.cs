using System;
using UnityEngine;

/// <summary>
/// Buys stars with rubies at RubySetup.StarToRubyRatio; a success closes it and runs onConvert,
/// a lack of rubies opens the ruby shop.
/// </summary>
public class BuyStarsScreenPopup : IngamePopup
{
	public Action onConvert;

	protected override void ManualAwake()
	{
		int row = 0;
		foreach (int stars in new[] { 1, 5, 10 })
		{
			int rubies = stars * RubySetup.StarToRubyRatio;
			SetButton("Stars" + stars, stars + " [star] = " + rubies + " [ruby]", () => {
				if (!Session.IntegrationService.ConvertRubiesToStars(rubies))
				{
					GuiBase.OpenPaymentWindow();
					return;
				}
				Action converted = onConvert;
				onClose = null;
				Close();
				if (converted != null)
					converted();
			}).transform.localPosition = new Vector3(0, 60 - 50 * row, 0);
			row++;
		}
	}
}
