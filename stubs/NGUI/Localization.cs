// Stand-in for NGUI's Localization (NGUI 3.x UI toolkit, not available here). As NGUI does, it reads
// the game's table from the text asset "Localization" in Resources: a CSV line a key, the first line
// naming the languages ("KEY,English"). A key the table lacks stands for its own text; the chosen
// language is kept in PlayerPrefs as NGUI keeps it.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Localization
{
	static string mLanguage;
	static Dictionary<string, string> mDictionary;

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
			mDictionary = null;
			PlayerPrefs.SetString("Language", value);
		}
	}

	public static string Get(string key)
	{
		if (mDictionary == null) LoadDictionary();
		string val;
		return mDictionary.TryGetValue(key, out val) ? val : key;
	}

	/// <summary>
	/// The language's column, or the first language's when the table has no column for it.
	/// </summary>
	static void LoadDictionary()
	{
		mDictionary = new Dictionary<string, string>();
		var asset = (TextAsset)Resources.Load("Localization", typeof(TextAsset));
		string[] lines = asset.text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
		int column = Math.Max(1, Array.IndexOf(lines[0].Split(','), language));
		for (int i = 1; i < lines.Length; i++)
		{
			string[] cells = lines[i].Split(',');
			if (cells.Length > column) mDictionary[cells[0]] = cells[column];
		}
	}
}
