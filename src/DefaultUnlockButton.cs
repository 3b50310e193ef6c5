using UnityEngine;

/// <summary>
/// Base of the unlock buttons of the upgrade screen (buildings, spells, units). ManualAwake finds
/// the shared child widgets, creating any the prefab lacks, and makes a click call Activate.
/// Subclasses work out the state in GetNewState and draw it.
/// </summary>
public abstract class DefaultUnlockButton : MonoBehaviour
{
	internal UnlockButtonState unlockButtonState;
	internal bool initialized;
	internal int currentLevel;
	internal int nextLevel;
	internal int maxLevel;
	internal int currentHeroLevel;
	internal int upgradeCost;
	internal int tierNr;

	protected UISprite ButtonBackground;
	protected UILabel buttonName;
	protected UISprite icon;
	protected UISprite frame;
	protected UISprite frameBg;
	protected UISprite upgradeArrow;
	protected UILabel level;
	protected GameObject levelObject;
	protected UILabel labelGold;
	protected UILabel goldBuyLabel;
	protected UILabel reqsDescr;
	protected Transform price;
	protected Transform PriceBuy;

	protected void ManualAwake()
	{
		ButtonBackground = GuiWidgets.Child<UISprite>(transform, "Background");
		buttonName = GuiWidgets.Child<UILabel>(transform, "ButtonName");
		icon = GuiWidgets.Child<UISprite>(transform, "Icon");
		frame = GuiWidgets.Child<UISprite>(transform, "Frame");
		frameBg = GuiWidgets.Child<UISprite>(transform, "FrameBg");
		upgradeArrow = GuiWidgets.Child<UISprite>(transform, "UpgradeArrow");
		levelObject = GuiWidgets.Child<UISprite>(transform, "LevelObject").gameObject;
		level = GuiWidgets.Child<UILabel>(levelObject.transform, "Level");
		price = GuiWidgets.Child<UISprite>(transform, "Price").transform;
		labelGold = GuiWidgets.Child<UILabel>(price, "LabelGold");
		PriceBuy = GuiWidgets.Child<UISprite>(transform, "PriceBuy").transform;
		goldBuyLabel = GuiWidgets.Child<UILabel>(PriceBuy, "GoldBuyLabel");
		reqsDescr = GuiWidgets.Child<UILabel>(transform, "ReqsDescr");
		if (GetComponent<BoxCollider>() == null)
			gameObject.AddComponent<BoxCollider>().size = new Vector3(460, 160, 1);
		if (GetComponent<UIButtonScale>() == null)
			gameObject.AddComponent<UIButtonScale>();
		UIEventListener.Get(gameObject).onClick = Activate;
	}

	protected internal abstract void GetNewState();

	protected abstract void Activate(GameObject go);

	/// <summary>
	/// A purchase can meet other items' requirements, so every initialized unlock button and every
	/// open small popup is brought up to date, not only those of the kind bought.
	/// </summary>
	public static void UpdateDependenciesGeneric(SomeKind kind, int newLevel)
	{
		foreach (DefaultUnlockButton button in FindObjectsOfType(typeof(DefaultUnlockButton)))
			if (button.initialized)
				button.GetNewState();
		foreach (SmallBuildingPopup popup in FindObjectsOfType(typeof(SmallBuildingPopup)))
			popup.UpdatePopupContents();
		foreach (SmallSpellPopup popup in FindObjectsOfType(typeof(SmallSpellPopup)))
			popup.UpdatePopupContents();
		foreach (SmallUnitPopup popup in FindObjectsOfType(typeof(SmallUnitPopup)))
			popup.UpdatePopupContents();
		GuiBase.UpdateResourceListeners();
	}
}
