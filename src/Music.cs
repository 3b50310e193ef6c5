using UnityEngine;

/// <summary>
/// The one music player, which goes on across scene changes; a track already playing is not
/// restarted.
/// </summary>
public static class Music
{
	private static AudioSource source;
	private static MusicTrackKind current = MusicTrackKind.None;

	/// <summary>
	/// playDefeat plays the Loser jingle over the start of the track.
	/// </summary>
	public static void Play(MusicTrackKind kind, bool playDefeat)
	{
		UIUtils.ApplySoundSettings();
		if (source == null)
		{
			var go = new GameObject("Music");
			Object.DontDestroyOnLoad(go);
			source = go.AddComponent<AudioSource>();
			current = MusicTrackKind.None;
		}
		source.volume = UIUtils.GetMusicVolume();
		if (playDefeat && kind != MusicTrackKind.Loser && PrefabLibrary.musics.ContainsKey(MusicTrackKind.Loser))
		{
			source.PlayOneShot(PrefabLibrary.musics[MusicTrackKind.Loser].Clip);
		}
		if (kind == current && source.isPlaying)
		{
			return;
		}
		MusicConfig config;
		if (!PrefabLibrary.musics.TryGetValue(kind, out config))
		{
			Debug.LogWarning("No music " + kind);
			source.Stop();
			current = MusicTrackKind.None;
			return;
		}
		current = kind;
		source.clip = config.Clip;
		source.loop = config.Loop;
		source.Play();
	}

	public static void SetVolume(float volume)
	{
		if (source != null)
		{
			source.volume = volume;
		}
	}
}
