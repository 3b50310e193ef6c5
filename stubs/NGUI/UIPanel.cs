// Stand-in for NGUI's UIPanel (NGUI 3.x UI toolkit, not available here): alpha, depth and clipping of a widget group.
using UnityEngine;

public class UIPanel : UIRect
{
	float mAlpha = 1f;

	public int depth;
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
	public Vector4 baseClipRegion;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
}
