using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The full multi-campaign map of the NGUI world map: a prefab holding the campaigns' pictures
/// and their level buttons, scaled to the screen as a whole.
/// </summary>
public class CampaignMap : MonoBehaviour
{
	public MapScrollType mapScrollType = MapScrollType.Vertical;
	/// <summary>
	/// The map pictures, direct children of the map; together they make its extent.
	/// </summary>
	public List<UIWidget> Textures = new List<UIWidget>();

	float resizeKoef = 1;
	Bounds bounds;

	internal List<LevelButtonNew> GetLevelButtonList()
	{
		return new List<LevelButtonNew>(GetComponentsInChildren<LevelButtonNew>(true));
	}

	/// <summary>
	/// Fills the screen's width for a vertical map and its height for a horizontal one; a map
	/// scrolling both ways covers the screen, and a fixed one fits inside it.
	/// </summary>
	internal void ScaleMap()
	{
		SetBounds();
		if (bounds.size.x <= 0 || bounds.size.y <= 0)
			return;
		float w = GuiBase.screenWidth / GuiBase.resizeKoef;
		float h = GuiBase.screenHeight / GuiBase.resizeKoef;
		switch (mapScrollType)
		{
		case MapScrollType.Vertical:
			resizeKoef = w / bounds.size.x;
			break;
		case MapScrollType.Horizontal:
			resizeKoef = h / bounds.size.y;
			break;
		case MapScrollType.Both:
			resizeKoef = Mathf.Max(w / bounds.size.x, h / bounds.size.y);
			break;
		default:
			resizeKoef = Mathf.Min(w / bounds.size.x, h / bounds.size.y);
			break;
		}
		transform.localScale = Vector3.one * resizeKoef;
	}

	void SetBounds()
	{
		bool found = false;
		foreach (var texture in Textures)
		{
			var b = new Bounds(texture.transform.localPosition, new Vector3(texture.width, texture.height, 0));
			if (!found)
				bounds = b;
			else
				bounds.Encapsulate(b);
			found = true;
		}
	}

	public float GetCurrentMapWidth()
	{
		return bounds.size.x * resizeKoef;
	}

	public float GetCurrentMapHeight()
	{
		return bounds.size.y * resizeKoef;
	}

	public float GetCurrentMapXOffset()
	{
		return bounds.center.x * resizeKoef;
	}

	public float GetCurrentMapYOffset()
	{
		return bounds.center.y * resizeKoef;
	}
}
