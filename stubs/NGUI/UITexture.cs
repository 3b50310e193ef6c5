// Stand-in for NGUI's UITexture (NGUI 3.x UI toolkit, not available here): a widget showing one texture.
using UnityEngine;

public class UITexture : UIBasicSprite
{
	public Texture mainTexture;
	public Material material;
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);

	/// <summary>Sizes the widget to its texture.</summary>
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (mainTexture != null)
		{
			width = mainTexture.width;
			height = mainTexture.height;
		}
	}
}
