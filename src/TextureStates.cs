using UnityEngine;

/// <summary>
/// A widget with a normal and an active look, e.g. a day tile of the daily bonus: the active one
/// is brighter and larger.
/// </summary>
public class TextureStates : MonoBehaviour
{

	public void SetState(WidgetState newState, bool instant)
	{
		float k = newState == WidgetState.Active ? 1.15f : 1f;
		Color color = newState == WidgetState.Active ? Color.white : new Color(0.7f, 0.7f, 0.7f, 1f);
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
			widget.color = color;
		if (instant)
			transform.localScale = Vector3.one * k;
		else
			TweenScale.Begin(gameObject, 0.2f, Vector3.one * k);
	}
}
