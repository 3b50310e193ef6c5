// Stand-in for NGUI's UIInput (NGUI 3.x UI toolkit, not available here): a text field. The host types
// into UIInput.selection's value; Return submits it (onSubmit) while the field is selected.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public static UIInput selection;
	public static UIInput current;

	public UILabel label;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	string mValue = "";
	string mDefaultText;
	int mSelectedFrame;

	public string value
	{
		get { return mValue; }
		set
		{
			if (value == null) value = "";
			if (mValue == value) return;
			mValue = value;
			UpdateLabel();
			UIInput before = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = before;
		}
	}

	public bool isSelected
	{
		get { return selection == this; }
		set
		{
			if (value == isSelected) return;
			if (value)
			{
				selection = this;
				mSelectedFrame = Time.frameCount;
			}
			else selection = null;
			UpdateLabel();
		}
	}

	// The label shows the value, or the hint text it held before while the field is empty and not selected.
	void UpdateLabel()
	{
		if (label == null) return;
		if (mDefaultText == null) mDefaultText = label.text;
		label.text = (mValue.Length == 0 && !isSelected) ? mDefaultText : mValue;
	}

	public void Submit()
	{
		UIInput before = current;
		current = this;
		EventDelegate.Execute(onSubmit);
		current = before;
	}

	protected void Update()
	{
		// The Return that selected the field in this frame does not submit it.
		if (isSelected && mSelectedFrame != Time.frameCount && Input.GetKeyDown(KeyCode.Return)) Submit();
	}

	protected void OnDisable()
	{
		if (isSelected) selection = null;
	}
}
