// Stand-in for NGUI's UIEventListener (NGUI 3.x UI toolkit, not available here): forwards the
// messages the host sends to an object (OnClick, OnPress, OnScroll) to delegates.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void FloatDelegate(GameObject go, float delta);

	public VoidDelegate onClick;
	public BoolDelegate onPress;
	public FloatDelegate onScroll;

	// A disabled button has no live collider in NGUI, so no event reaches the object.
	bool Blocked()
	{
		UIButton button = GetComponent<UIButton>();
		return button != null && !button.isEnabled;
	}

	public void OnClick() { if (onClick != null && !Blocked()) onClick(gameObject); }
	public void OnPress(bool isPressed) { if (onPress != null && !Blocked()) onPress(gameObject, isPressed); }
	public void OnScroll(float delta) { if (onScroll != null && !Blocked()) onScroll(gameObject, delta); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}
