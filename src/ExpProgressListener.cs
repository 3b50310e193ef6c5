using UnityEngine;

/// <summary>
/// The experience bar of the bottom panel: the fill shows progress to the next hero level and
/// the label the level. The session player updates it as experience comes in.
/// </summary>
public class ExpProgressListener : MonoBehaviour
{
	public UISprite bar;
	public UILabel levelLabel;

	internal void updateExp(float percent, int heroLevel)
	{
		if (bar == null)
			bar = GuiWidgets.Sprite(transform, "Bar", "exp-bar");
		if (levelLabel == null)
			levelLabel = GuiWidgets.Child<UILabel>(transform, "Level");
		bar.fillAmount = Mathf.Clamp01(percent);
		levelLabel.text = heroLevel.ToString();
	}
}
