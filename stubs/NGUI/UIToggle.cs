// Stand-in for NGUI's UIToggle (NGUI 3.x UI toolkit, not available here): a check box; a click flips
// its value and runs onChange with UIToggle.current set.
using System.Collections.Generic;

public class UIToggle : UIWidgetContainer
{
	public static UIToggle current;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool mValue;

	public bool value
	{
		get { return mValue; }
		set
		{
			if (mValue == value) return;
			mValue = value;
			UIToggle before = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = before;
		}
	}

	public void OnClick()
	{
		if (enabled) value = !value;
	}
}
