// Stand-in for NGUI's Localization (NGUI 3.x UI toolkit, not available here). The game's language
// tables are not part of src/, so every key stands for its own text; the chosen language is kept in
// PlayerPrefs as NGUI keeps it.
using UnityEngine;

public static class Localization
{
	static string mLanguage;

	public static string language
	{
		get
		{
			if (mLanguage == null)
			{
				mLanguage = PlayerPrefs.GetString("Language");
				if (string.IsNullOrEmpty(mLanguage)) mLanguage = "English";
			}
			return mLanguage;
		}
		set
		{
			mLanguage = value;
			PlayerPrefs.SetString("Language", value);
		}
	}

	public static string Get(string key)
	{
		return key;
	}
}
