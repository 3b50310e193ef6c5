// Stand-in for NGUI's TypewriterEffect (NGUI 3.x UI toolkit, not available here): reveals its label's
// text a few characters per (real) second. GetText, which returns the full text, is this game's addition.
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
	public int charsPerSecond = 20;

	UILabel mLabel;
	string mFullText;
	int mOffset;
	float mShown;
	float mLast;

	/// <summary>The whole text being typed (the label's text before the effect starts).</summary>
	public string GetText()
	{
		if (mFullText != null) return mFullText;
		UILabel label = GetComponent<UILabel>();
		return label != null ? label.text : string.Empty;
	}

	protected void Update()
	{
		if (mLabel == null)
		{
			mLabel = GetComponent<UILabel>();
			if (mLabel == null) { enabled = false; return; }
			mFullText = mLabel.text;
			mOffset = 0;
			mShown = 0f;
			mLast = Time.realtimeSinceStartup;
		}
		float now = Time.realtimeSinceStartup;
		mShown += (now - mLast) * charsPerSecond;
		mLast = now;

		while (mOffset < mFullText.Length && mShown >= 1f)
		{
			// Colour codes and other symbols appear at once.
			int symbol = NGUIText.SymbolLength(mFullText, mOffset);
			mOffset += symbol > 0 ? symbol : 1;
			if (symbol == 0) mShown -= 1f;
		}
		mLabel.text = mFullText.Substring(0, mOffset);
		if (mOffset >= mFullText.Length) enabled = false;
	}
}
