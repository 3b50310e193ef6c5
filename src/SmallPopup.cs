using UnityEngine;

/// <summary>
/// A small message popup (header, icon, text) with up to two SmallPopupButtons, or a Close
/// button of its own. CallSmallPopup opens it next to the caller.
/// </summary>
public class SmallPopup : IngamePopup
{
	internal int buttonSize = 100;

	/// <summary>
	/// The buttons close the popup before their action. Without buttons it closes with its Close
	/// button, or with a click anywhere on it when closeButton is false.
	/// </summary>
	public static SmallPopup CallSmallPopup(Transform caller, string header, string spriteName, string level, string text,
		SmallPopupButton button1 = null, SmallPopupButton button2 = null, bool closeButton = true)
	{
		IngamePopup prefab = PrefabLibrary.GetPopup(typeof(SmallPopup));
		SmallPopup popup = NGUITools.AddChild(GuiBase.PopupPanelNoResize, prefab.gameObject).GetComponent<SmallPopup>();
		popup.name = "SmallPopup";
		popup.transform.position = caller.position;
		popup.SetLabel("Header", header);
		GuiWidgets.Sprite(popup.transform, "Icon", spriteName);
		popup.SetLabel("Level", level);
		popup.SetLabel("Text", text);
		int index = 0;
		foreach (SmallPopupButton button in new[] { button1, button2 })
			if (button != null)
				button.SetParent(popup.transform, index++, popup);
		popup.StartAnimation();
		if (index > 0 || !closeButton)
			GuiWidgets.Show(popup.transform, "Close", false);
		if (index == 0 && !closeButton)
		{
			if (popup.GetComponent<BoxCollider>() == null)
				popup.gameObject.AddComponent<BoxCollider>().size = new Vector3(400, 200, 1);
			UIEventListener.Get(popup.gameObject).onClick = clicked => popup.Close();
		}
		return popup;
	}
}
