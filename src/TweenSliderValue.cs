using UnityEngine;

/// <summary>
/// Tweens a slider or scroll bar value over time, used to scroll the map to a level. EaseOut
/// slows down towards the end; any other method is linear.
/// </summary>
public class TweenSliderValue : MonoBehaviour
{
	public UITweener.Method method;

	private UISlider slider;
	private float from;
	private float to;
	private float duration;
	private float startTime;

	public static TweenSliderValue Begin(GameObject go, float duration, float value)
	{
		TweenSliderValue tween = go.GetComponent<TweenSliderValue>();
		if (tween == null)
			tween = go.AddComponent<TweenSliderValue>();
		tween.slider = go.GetComponent<UISlider>();
		tween.from = tween.slider != null ? tween.slider.value : 0;
		tween.to = value;
		tween.duration = duration;
		tween.startTime = Time.time;
		tween.enabled = true;
		return tween;
	}

	private void Update()
	{
		float factor = duration > 0 ? Mathf.Clamp01((Time.time - startTime) / duration) : 1;
		if (method == UITweener.Method.EaseOut)
			factor = Mathf.Sin(factor * Mathf.PI * 0.5f);
		if (slider != null)
			slider.value = from + (to - from) * factor;
		if (factor >= 1)
			enabled = false;
	}
}
