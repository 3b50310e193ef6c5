/// <summary>
/// Shows an item the player got: its icon and a line of text.
/// </summary>
public class SmallItemPopup : IngamePopup
{
	public void SetItem(string spriteName, string text)
	{
		GuiWidgets.Sprite(transform, "Icon", spriteName);
		SetLabel("Text", text);
	}
}
