using UnityEngine;

/// <summary>
/// A music track; PrefabLibrary keeps one per kind for Music.Play.
/// </summary>
public class MusicConfig : MonoBehaviour
{
	public MusicTrackKind TrackKind;
	public AudioClip Clip;

	/// <summary>
	/// Jingles such as Winner and Loser play once.
	/// </summary>
	public bool Loop = true;
}
