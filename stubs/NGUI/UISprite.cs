// Stand-in for NGUI's UISprite (NGUI 3.x UI toolkit, not available here): a sprite named in an atlas.
public class UISprite : UIBasicSprite
{
	public string spriteName;
}
