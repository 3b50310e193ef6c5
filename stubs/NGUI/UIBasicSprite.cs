// Stand-in for NGUI's UIBasicSprite (NGUI 3.x UI toolkit, not available here): fill amount of sprites and textures.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
	float mFillAmount = 1f;

	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}
