// Stand-in for NGUI's UIPopupList (NGUI 3.x UI toolkit, not available here): a choice among items; a
// click picks the next item (standing in for the drop-down) and runs onChange with UIPopupList.current set.
using System.Collections.Generic;

public class UIPopupList : UIWidgetContainer
{
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	string mValue;

	public string value
	{
		get { return mValue; }
		set
		{
			if (mValue == value) return;
			mValue = value;
			UIPopupList before = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = before;
		}
	}

	public void OnClick()
	{
		if (!enabled || items.Count == 0) return;
		value = items[(items.IndexOf(mValue) + 1) % items.Count];
	}
}
