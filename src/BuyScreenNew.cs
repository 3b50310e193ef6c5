/*
 * Lists each ruby pack except the premium account as a purchase button and shows the ruby balance,
 * which stays current through the resource listener that is registered on awake and removed on
 * destroy.
 */
using System;
using UnityEngine;

/// <summary>
/// The ruby shop: the ruby balance and a button per ruby pack, which starts the store purchase.
/// </summary>
public class BuyScreenNew : IngamePopup, IResourcesListener
{
	protected override void ManualAwake()
	{
		GuiBase.AddResourceListener(this);
		int row = 0;
		foreach (ItemType item in Enum.GetValues(typeof(ItemType)))
		{
			if (item == ItemType.premium_account)
				continue;
			// Each button's lambda captures this per-pack copy.
			ItemType type = item;
			string caption = IntegrationService.GetItemValue(type) + " [ruby] " + Session.IntegrationService.PaymentService.GetItemPrice(type);
			// Buttons stack 50 units apart from y 60, so the third pack sits at -40.
			SetButton(type.ToString(), caption, () => {
				Session.IntegrationService.PaymentService.Purchase(type);
				GuiBase.ShowWaitingRubyPopup();
			}).transform.localPosition = new Vector3(0, 60 - 50 * row, 0);
			row++;
		}
		UpdateResources();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		GuiBase.RemoveResourceListener(this);
	}

	public void UpdateResources()
	{
		SetLabel("Rubies", Session.IntegrationService.Get(WealthType.RUBIES) + " [ruby]");
	}
}
