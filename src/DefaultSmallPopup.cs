using UnityEngine;

/// <summary>
/// Base of the small unlock/upgrade popups (spell, unit, building): header with icon, name and
/// description, a stats text, and the gold and ruby buttons, each with a ButtonLabel and a
/// ButtonBg child as SmallPopupButton.SetButtonColor expects.
/// </summary>
public abstract class DefaultSmallPopup : IngamePopup
{
	internal SessionPlayer localPlayer;
	internal UnlockButtonState unlockButtonState;
	internal int currentLevel;
	internal int nextLevel;
	internal int maxLevel;
	internal int currentHeroLevel;
	internal int upgradeCost;
	internal string popupDescr = string.Empty;

	protected GameObject buttonUpgrade;
	protected GameObject buttonUpgradeRuby;
	protected UISprite HeaderIconObject;

	protected override void ManualAwake()
	{
		EnsureWidgets();
	}

	private void EnsureWidgets()
	{
		if (buttonUpgrade != null)
			return;
		HeaderIconObject = GuiWidgets.Child<UISprite>(transform, "HeaderIcon");
		buttonUpgrade = PurchaseButton("Buy", 0);
		buttonUpgradeRuby = PurchaseButton("BuyForRubies", 1);
	}

	private GameObject PurchaseButton(string name, int index)
	{
		GameObject button = GuiWidgets.Child<UIButton>(transform, name).gameObject;
		if (button.GetComponent<BoxCollider>() == null)
			button.AddComponent<BoxCollider>().size = new Vector3(200, 40, 1);
		GuiWidgets.Child<UILabel>(button.transform, "ButtonLabel");
		GuiWidgets.Child<UISprite>(button.transform, "ButtonBg");
		button.transform.localPosition = new Vector3(-100 + 220 * index, -150, 0);
		return button;
	}

	internal void SetPlayer(SessionPlayer player)
	{
		localPlayer = player;
		EnsureWidgets();
	}

	/// <summary>
	/// The columns are the stats texts, joined one after the other.
	/// </summary>
	protected void SetContents(string title, string iconSprite, string itemName, string description, string[] columns)
	{
		EnsureWidgets();
		SetLabel("Title", title);
		HeaderIconObject.spriteName = iconSprite;
		SetLabel("Name", itemName);
		SetLabel("Description", description);
		SetLabel("Stats", string.Join("\n", columns));
	}

	/// <summary>
	/// A short burst over the button that made the purchase.
	/// </summary>
	protected void RunSuccessParticles(GameObject button)
	{
		TweenScale.Begin(button, 0.3f, Vector3.one).from = Vector3.one * 1.3f;
	}
}
