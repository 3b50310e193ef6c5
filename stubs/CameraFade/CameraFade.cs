// Stand-in for CameraFade (the Unify-wiki screen fader script, not available here): a hidden object
// holding a full-screen overlay colour that it fades over frames, then calls the callback.
using System;
using UnityEngine;

public class CameraFade : MonoBehaviour
{
	static CameraFade mInstance;

	public Color currentScreenOverlayColor = new Color(0f, 0f, 0f, 0f);
	Color mTarget = new Color(0f, 0f, 0f, 0f);
	float mAlphaPerSecond;
	float mFadeStart;
	bool mFading;
	Action mOnFadeFinish;

	static CameraFade instance
	{
		get
		{
			if (mInstance == null) mInstance = new GameObject("CameraFade").AddComponent<CameraFade>();
			return mInstance;
		}
	}

	/// <summary>
	/// Fades in (from the colour to clear) or out (from clear to the colour) over fadeDuration
	/// seconds, starting after fadeDelay seconds, then calls onFadeFinish.
	/// </summary>
	public static void StartAlphaFade(Color newScreenOverlayColor, bool isFadeIn, float fadeDuration, float fadeDelay, Action onFadeFinish)
	{
		CameraFade fade = instance;
		Color clear = new Color(newScreenOverlayColor.r, newScreenOverlayColor.g, newScreenOverlayColor.b, 0f);
		fade.currentScreenOverlayColor = isFadeIn ? newScreenOverlayColor : clear;
		fade.mTarget = isFadeIn ? clear : newScreenOverlayColor;
		fade.mAlphaPerSecond = fadeDuration > 0f ? newScreenOverlayColor.a / fadeDuration : float.PositiveInfinity;
		fade.mFadeStart = Time.time + fadeDelay;
		fade.mOnFadeFinish = onFadeFinish;
		fade.mFading = true;
	}

	protected void Update()
	{
		if (!mFading || Time.time < mFadeStart) return;
		float step = float.IsPositiveInfinity(mAlphaPerSecond) ? mAlphaPerSecond : mAlphaPerSecond * Time.deltaTime;
		Color c = currentScreenOverlayColor;
		if (Mathf.Abs(mTarget.a - c.a) <= step)
		{
			currentScreenOverlayColor = mTarget;
			mFading = false;
			Action finish = mOnFadeFinish;
			mOnFadeFinish = null;
			if (finish != null) finish();
			// A cleared screen needs no fader any more.
			if (!mFading && currentScreenOverlayColor.a <= 0f)
			{
				mInstance = null;
				Destroy(gameObject);
			}
			return;
		}
		c.a += mTarget.a > c.a ? step : -step;
		currentScreenOverlayColor = c;
	}
}
