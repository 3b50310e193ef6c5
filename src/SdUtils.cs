using UnityEngine;

/// <summary>
/// Helpers for sprites, time scale and UI sounds.
/// </summary>
public static class SdUtils
{
	/// <summary>
	/// Atlas sprite names join the kind, the size and, from level 1 on, the level:
	/// "AntiAir-86x80-2", "Atara-icon90", "wood-16".
	/// </summary>
	public static string GetSpriteName(BuildingKind buildingKind, string size, int level)
	{
		return SpriteName(buildingKind.ToString(), size, level);
	}

	public static string GetSpriteName(SpellKind spellKind, string size, int level)
	{
		return SpriteName(spellKind.ToString(), size, level);
	}

	public static string GetSpriteName(MonsterKind monsterKind, string size)
	{
		return SpriteName(monsterKind.ToString(), size, 0);
	}

	public static string GetSpriteName(ResourceType resourceType, string size)
	{
		return SpriteName(resourceType.ToString().ToLower(), size, 0);
	}

	private static string SpriteName(string kind, string size, int level)
	{
		return kind + "-" + size + (level > 0 ? "-" + level : string.Empty);
	}

	/// <summary>
	/// Sets the UISprite of the object, and the normal sprite of its button so hovering does not
	/// bring the old one back.
	/// </summary>
	public static void SetSpriteName(this GameObject target, string spriteName)
	{
		UISprite sprite = target.GetComponent<UISprite>();
		if (sprite == null)
		{
			Debug.LogError("No UISprite on " + target.name);
			return;
		}
		sprite.spriteName = spriteName;
		UIButton button = target.GetComponent<UIButton>();
		if (button != null)
		{
			button.normalSprite = spriteName;
		}
	}

	public static void SetSpriteName(this Transform target, string spriteName)
	{
		SetSpriteName(target.gameObject, spriteName);
	}

	private static AudioSource soundSource;

	/// <summary>
	/// Plays a UI sound, which goes on across scene changes.
	/// </summary>
	public static void PlaySound(AudioClip clip)
	{
		if (clip == null)
		{
			return;
		}
		if (soundSource == null)
		{
			var go = new GameObject("UISounds");
			Object.DontDestroyOnLoad(go);
			soundSource = go.AddComponent<AudioSource>();
		}
		soundSource.PlayOneShot(clip);
	}

	/// <summary>
	/// keepPause leaves a paused game (time scale 0) paused.
	/// </summary>
	public static void SetTimeScale(float scale, bool keepPause = false)
	{
		if (keepPause && Mathf.Abs(Time.timeScale) < 0.0001f)
		{
			return;
		}
		Time.timeScale = scale;
	}

	/// <summary>
	/// The game's own speed factor, kept by the level's GameLogic.
	/// </summary>
	public static void SetGameTimeScale(float scale)
	{
		if (The.gameLogic != null)
		{
			The.gameLogic.GameTimeScale = scale;
		}
	}

	public static void ResetTimeScale()
	{
		Time.timeScale = 1;
		SetGameTimeScale(1);
	}

	/// <summary>
	/// A screen pixel as a point for Camera.ScreenPointToRay.
	/// </summary>
	public static Vector3 ScreenToCamera(Vector2 screenPosition)
	{
		return new Vector3(screenPosition.x, screenPosition.y, 0);
	}
}
