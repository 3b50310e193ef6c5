using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Exchanges rubies for gold: a button per gold pack. A successful exchange closes the window and
/// runs onConvert (the purchase that lacked gold tries again); without rubies the ruby shop opens.
/// </summary>
public class BuyGoldScreenNew : IngamePopup
{
	public Action onConvert;

	protected override void ManualAwake()
	{
		int row = 0;
		foreach (var pair in RubySetup.GoldExchangeRatesDict)
		{
			GoldPack pack = pair.Key;
			string caption = pair.Value.Gold + " [gold] = " + pair.Value.Ruby + " [ruby]";
			SetButton("Gold" + pair.Value.Gold, caption, () => Convert(pack)).transform.localPosition = new Vector3(0, 60 - 50 * row, 0);
			row++;
		}
	}

	public void SetGold(int gold)
	{
		SessionPlayer player = Session.GetPlayer();
		SetLabel("Gold", string.Format(Localization.Get("NeededGold"), gold, player != null ? player.CurrentGold : 0));
	}

	public void SetDescrKey(string descrKey)
	{
		SetLabel("Description", string.IsNullOrEmpty(descrKey) ? string.Empty : Localization.Get(descrKey));
	}

	private void Convert(GoldPack pack)
	{
		if (!Session.IntegrationService.ConvertRubiesToGold(pack))
		{
			GuiBase.OpenPaymentWindow();
			return;
		}
		GuiBase.UpdateResourceListeners();
		Action converted = onConvert;
		onClose = null;
		Close();
		if (converted != null)
			converted();
	}
}
