using System;

/// <summary>
/// Asks to confirm an action: the Yes button closes the popup and runs it, Close just closes.
/// Without an action it is a plain message.
/// </summary>
public class ConfirmPopup : IngamePopup
{
	public void Init(string headerText, string buttonText, Action confirmAction)
	{
		SetLabel("Header", headerText);
		string caption = string.IsNullOrEmpty(buttonText) ? Localization.Get("Yes") : buttonText;
		SetButton("Yes", caption, () => {
			Close();
			if (confirmAction != null)
				confirmAction();
		});
	}
}
