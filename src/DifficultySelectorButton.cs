using UnityEngine;

/// <summary>
/// One difficulty choice in the difficulty popup; its check mark shows the difficulty is done.
/// </summary>
public class DifficultySelectorButton : MonoBehaviour
{
	public DifficultyLevel difficulty;
	public UISprite check;

	private void Awake()
	{
		if (check == null)
			check = GuiWidgets.Sprite(transform, "Check", "difficulty-check");
	}

	/// <summary>
	/// The button of the selected difficulty is highlighted, the others dimmed.
	/// </summary>
	public void SetState(DifficultyLevel selected)
	{
		UIButton button = GetComponent<UIButton>();
		Color color = selected == difficulty ? Color.white : new Color(0.6f, 0.6f, 0.6f, 1f);
		if (button != null)
			button.defaultColor = color;
		transform.localScale = selected == difficulty ? Vector3.one * 1.1f : Vector3.one;
	}
}
