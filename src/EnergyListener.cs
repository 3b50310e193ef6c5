using UnityEngine;

/// <summary>
/// The hero's energy bar in the level interface; it follows the local hero's HealthBar.
/// </summary>
public class EnergyListener : MonoBehaviour
{
	public UISprite bar;

	public void setHero()
	{
		Monster hero = The.Players.Local.Hero;
		if (hero != null && hero.GetComponent<HealthBar>() != null)
			hero.GetComponent<HealthBar>().SetEnergyListener(this);
	}

	public void updateEnergy(float percent)
	{
		if (bar == null)
			bar = GuiWidgets.Sprite(transform, "Bar", "energy-bar");
		bar.fillAmount = percent;
	}
}
