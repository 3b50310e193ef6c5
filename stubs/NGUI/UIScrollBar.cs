// Stand-in for NGUI's UIScrollBar (NGUI 3.x UI toolkit, not available here): a slider with a bar size.
using UnityEngine;

public class UIScrollBar : UISlider
{
	float mSize = 1f;

	public float barSize { get { return mSize; } set { mSize = Mathf.Clamp01(value); } }
}
