// Stand-in for NGUI's TweenColor (NGUI 3.x UI toolkit, not available here): tweens the colour of the
// object's widget (or the first one below it).
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	UIWidget mWidget;

	UIWidget Widget
	{
		get
		{
			if (mWidget == null) mWidget = GetComponent<UIWidget>();
			if (mWidget == null) mWidget = GetComponentInChildren<UIWidget>();
			return mWidget;
		}
	}

	public Color value
	{
		get { return Widget != null ? Widget.color : to; }
		set { if (Widget != null) Widget.color = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = Color.Lerp(from, to, factor); }

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = Begin<TweenColor>(go, duration);
		comp.from = comp.value;
		comp.to = color;
		FinishIfInstant(comp, duration);
		return comp;
	}
}
