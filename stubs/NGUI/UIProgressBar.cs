// Stand-in for NGUI's UIProgressBar (NGUI 3.x UI toolkit, not available here): a 0..1 value that runs
// onChange with UIProgressBar.current set when it changes.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
	public static UIProgressBar current;

	public List<EventDelegate> onChange = new List<EventDelegate>();
	public int numberOfSteps;

	float mValue = 1f;

	public float value
	{
		get
		{
			if (numberOfSteps > 1) return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
			return mValue;
		}
		set
		{
			float before = this.value;
			mValue = Mathf.Clamp01(value);
			if (before == this.value) return;
			UIProgressBar was = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = was;
		}
	}
}
