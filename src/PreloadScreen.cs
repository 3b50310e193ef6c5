using System;
using UnityEngine;

/// <summary>
/// Full-screen cover shown while a scene or a long request loads. StartAnimation fades it in and
/// then calls onAnimationCompleted; SetEndTimeout fades it out after a real-time delay, calls
/// onAnimationFinishCompleted and removes it.
/// </summary>
public class PreloadScreen : MonoBehaviour
{
	public static PreloadScreen instance;

	public Action onAnimationCompleted;
	public Action onAnimationFinishCompleted;

	private const float FadeTime = 0.3f;
	private float shownAt = -1;
	private float endAt = -1;

	private void Awake()
	{
		instance = this;
		GuiWidgets.Label(transform, "Loading", Localization.Get("Loading"));
	}

	private void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	public void StartAnimation()
	{
		NGUITools.SetActive(gameObject, true);
		endAt = -1;
		shownAt = Time.realtimeSinceStartup + FadeTime;
		TweenAlpha.Begin(gameObject, FadeTime, 1f).from = 0;
	}

	public void SetEndTimeout(float seconds)
	{
		endAt = Time.realtimeSinceStartup + seconds;
	}

	/// <summary>
	/// Real time is used, since the game is often paused while the cover is up.
	/// </summary>
	private void Update()
	{
		if (shownAt >= 0 && Time.realtimeSinceStartup >= shownAt)
		{
			shownAt = -1;
			Action completed = onAnimationCompleted;
			onAnimationCompleted = null;
			if (completed != null)
				completed();
		}
		if (endAt >= 0 && Time.realtimeSinceStartup >= endAt)
		{
			endAt = -1;
			TweenAlpha.Begin(gameObject, FadeTime, 0f);
			Destroy(gameObject, FadeTime);
			instance = null;
			Action finished = onAnimationFinishCompleted;
			onAnimationFinishCompleted = null;
			if (finished != null)
				finished();
		}
	}
}
