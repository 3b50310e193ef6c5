// Stand-in for NGUI's UITextList (NGUI 3.x UI toolkit, not available here): keeps the last lines added
// and shows them in its label.
using System.Collections.Generic;
using UnityEngine;

public class UITextList : MonoBehaviour
{
	public UILabel textLabel;
	public int paragraphHistory = 50;

	List<string> mParagraphs = new List<string>();

	public void Add(string text)
	{
		mParagraphs.Add(text);
		if (mParagraphs.Count > paragraphHistory) mParagraphs.RemoveAt(0);
		UpdateLabel();
	}

	void UpdateLabel()
	{
		if (textLabel == null) textLabel = GetComponent<UILabel>();
		if (textLabel != null) textLabel.text = string.Join("\n", mParagraphs.ToArray());
	}
}
