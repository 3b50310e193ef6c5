using UnityEngine;

/// <summary>
/// An int kept in PlayerPrefs under a key, with a default for a key that was never set.
/// </summary>
public class PrefsInt
{
	private readonly string key;
	private readonly int defaultValue;

	public PrefsInt(string key, int defaultValue)
	{
		this.key = key;
		this.defaultValue = defaultValue;
	}

	public int GetValue()
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public void SetValue(int value)
	{
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.Save();
	}

	public static implicit operator int(PrefsInt prefsInt)
	{
		return prefsInt.GetValue();
	}

	public override string ToString()
	{
		return key + "=" + GetValue();
	}
}
