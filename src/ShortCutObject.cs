using UnityEngine;

/// <summary>
/// A keyboard-shortcut hint, shown only while the player wants shortcuts shown.
/// </summary>
public class ShortCutObject : MonoBehaviour
{
	private void Start()
	{
		Sync();
	}

	public void Sync()
	{
		NGUITools.SetActive(gameObject, GlobalSetup.allowShortCuts && GuiBase.ShowShortcuts);
	}
}
