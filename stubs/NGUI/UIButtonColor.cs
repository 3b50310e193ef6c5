// Stand-in for NGUI's UIButtonColor (NGUI 3.x UI toolkit, not available here): the colours a button gives its target widget.
using UnityEngine;

public class UIButtonColor : UIWidgetContainer
{
	public GameObject tweenTarget;
	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = Color.grey;

	bool mInitDone;
	Color mDefaultColor;

	/// <summary>The target widget's colour in the normal state; setting it recolours the target.</summary>
	public Color defaultColor
	{
		get { Init(); return mDefaultColor; }
		set { Init(); mDefaultColor = value; UpdateColor(); }
	}

	protected void Awake()
	{
		if (tweenTarget == null) tweenTarget = gameObject;
	}

	protected UIWidget TargetWidget
	{
		get
		{
			if (tweenTarget == null) tweenTarget = gameObject;
			return tweenTarget.GetComponent<UIWidget>();
		}
	}

	void Init()
	{
		if (mInitDone) return;
		mInitDone = true;
		UIWidget widget = TargetWidget;
		mDefaultColor = widget != null ? widget.color : Color.white;
	}

	protected virtual bool IsNormal { get { return enabled; } }

	protected void UpdateColor()
	{
		UIWidget widget = TargetWidget;
		if (widget != null) widget.color = IsNormal ? mDefaultColor : disabledColor;
	}
}
