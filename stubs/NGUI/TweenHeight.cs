// Stand-in for NGUI's TweenHeight (NGUI 3.x UI toolkit, not available here): tweens a widget's height.
using UnityEngine;

public class TweenHeight : UITweener
{
	public int from = 100;
	public int to = 100;

	public int value
	{
		get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.height : to; }
		set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.height = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.RoundToInt(from * (1f - factor) + to * factor); }

	public static TweenHeight Begin(UIWidget widget, float duration, int height)
	{
		TweenHeight comp = Begin<TweenHeight>(widget.gameObject, duration);
		comp.from = widget.height;
		comp.to = height;
		FinishIfInstant(comp, duration);
		return comp;
	}
}
