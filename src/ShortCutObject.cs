using UnityEngine;

/// <summary>
/// A keyboard-shortcut hint on an ability button: the key the button's action is bound to, shown
/// only while the player wants shortcuts shown.
/// </summary>
public class ShortCutObject : MonoBehaviour
{
	private void Start()
	{
		Sync();
	}

	public void Sync()
	{
		AbilityButtonXml ability = GetComponentInParent<AbilityButtonXml>();
		if (ability != null && !string.IsNullOrEmpty(ability.keyName))
			GetComponent<UILabel>().text = cInput.GetText(ability.keyName);
		NGUITools.SetActive(gameObject, GlobalSetup.allowShortCuts && GuiBase.ShowShortcuts);
	}
}
