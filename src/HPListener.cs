using UnityEngine;

/// <summary>
/// The hero's health bar in the level interface; it follows the local hero's HealthBar.
/// </summary>
public class HPListener : MonoBehaviour
{
	public UISprite bar;

	public void setHero()
	{
		Monster hero = The.Players.Local.Hero;
		if (hero != null && hero.GetComponent<HealthBar>() != null)
			hero.GetComponent<HealthBar>().SetListener(this);
	}

	public void updateHp(float percent)
	{
		if (bar == null)
			bar = GuiWidgets.Sprite(transform, "Bar", "hp-bar");
		bar.fillAmount = percent;
	}
}
