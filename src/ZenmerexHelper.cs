using UnityEngine;

/// <summary>
/// The publisher's analytics and ads. Events are logged; ads are never shown.
/// </summary>
public static class ZenmerexHelper
{
	public static void SendEventHit(string category, string action, string label, int value)
	{
		Debug.Log("Event " + category + "/" + action + "/" + label + " = " + value);
	}

	public static void ShowFullscreenAd(float delay)
	{
		Debug.Log("Fullscreen ad skipped");
	}
}
