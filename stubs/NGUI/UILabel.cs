// Stand-in for NGUI's UILabel (NGUI 3.x UI toolkit, not available here): a widget holding its text.
using UnityEngine;

public class UILabel : UIWidget
{
	public string text = "";
	public int maxLineCount;
	public Color effectColor = Color.black;
}
