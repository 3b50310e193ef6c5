using UnityEngine;

/// <summary>
/// Floating text over the level (damage, experience, gathered resources): placed over a world
/// point, it rises or pops, fades and removes itself.
/// </summary>
public class TextAnimation : MonoBehaviour
{
	public float lifeTime = 1f;

	internal float endTime;
	private UILabel label;

	private UILabel Label
	{
		get
		{
			if (label == null)
				label = GetComponent<UILabel>();
			if (label == null)
				label = GuiWidgets.Child<UILabel>(transform, "Text");
			return label;
		}
	}

	/// <summary>
	/// The world point is taken to the screen and then to the centre panel's units.
	/// </summary>
	public void SetPosition(Vector3 worldPosition)
	{
		if (Camera.main == null)
			return;
		Vector3 screen = Camera.main.WorldToScreenPoint(worldPosition);
		transform.localPosition = new Vector3((screen.x - GuiBase.ScreenWidthDiv2Float) / GuiBase.resizeKoef, (screen.y - GuiBase.ScreenHeightDiv2Float) / GuiBase.resizeKoef, 0);
	}

	public void SetText(string text)
	{
		SetText(text, false);
	}

	/// <summary>
	/// An accented text pops from a larger size.
	/// </summary>
	public void SetText(string text, bool accent)
	{
		Label.text = text;
		if (accent)
			TweenScale.Begin(gameObject, 0.3f, Vector3.one).from = Vector3.one * 1.5f;
	}

	/// <summary>
	/// Rising text drifts up 60 units over its life; either way it fades out at the end.
	/// </summary>
	public void StartAnimation(bool rise)
	{
		endTime = Time.time + lifeTime;
		if (rise)
			TweenPosition.Begin(gameObject, lifeTime, transform.localPosition + new Vector3(0, 60, 0));
	}

	private void Update()
	{
		if (Time.time >= endTime)
			Destroy(gameObject);
		else if (endTime - Time.time < 0.3f)
			Label.alpha = (endTime - Time.time) / 0.3f;
	}
}
