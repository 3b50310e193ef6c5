using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Variants of one sound, one picked at random each time. Voices are recorded per language: a
/// pool plays only while its languages include the current audio language (or All).
/// </summary>
public class SoundPool : MonoBehaviour
{
	public List<AudioClip> Sounds = new List<AudioClip>();

	public List<Language> Languages = new List<Language> { Language.All };

	public void SetLanguages(List<Language> languages)
	{
		Languages = languages;
	}

	/// <summary>
	/// Null when the pool is empty or not in the current audio language.
	/// </summary>
	public AudioClip GetRandomSound()
	{
		if (Sounds.Count == 0 || !Languages.Exists(Session.FitLanguage))
		{
			return null;
		}
		return Sounds[Random.Range(0, Sounds.Count)];
	}

	/// <summary>
	/// Plays a random variant from the target's audio source, adding one if it has none.
	/// </summary>
	public void Play(GameObject target)
	{
		AudioClip clip = GetRandomSound();
		if (clip == null)
		{
			return;
		}
		AudioSource source = target.GetComponent<AudioSource>();
		if (source == null)
		{
			source = target.AddComponent<AudioSource>();
		}
		source.PlayOneShot(clip);
	}
}
