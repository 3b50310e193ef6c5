using System;
using UnityEngine;

/// <summary>
/// A language choice in the language picker, captioned with the language's short name.
/// </summary>
public class LanguageButton : MonoBehaviour
{
	public void SetLanguageAction(Language language, Action onChanged)
	{
		string caption = LanguageUtils.ShortName.ContainsKey(language) ? LanguageUtils.ShortName[language] : language.ToString();
		name = language.ToString();
		GuiWidgets.Label(transform, "Label", caption);
		if (GetComponent<BoxCollider>() == null)
			gameObject.AddComponent<BoxCollider>().size = new Vector3(90, 60, 1);
		UIEventListener.Get(gameObject).onClick = clicked => {
			LanguageUtils.ChangeLanguage(language.ToString());
			if (onChanged != null)
				onChanged();
		};
	}
}
