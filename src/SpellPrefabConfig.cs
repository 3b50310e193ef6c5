using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Prefab-side settings of a spell: its kind, icon, sound and the animations casters play for it.
/// The same object carries the Spell component.
/// </summary>
public class SpellPrefabConfig : MonoBehaviour
{
	public SpellKind SpellKind;
	public Texture2D Icon;
	public PositionalSound attackSound = new PositionalSound();
	public List<string> CastAnimations = new List<string>();
	public List<string> AttackAnimations = new List<string>();

	/// <summary>
	/// A random clip of the pool, played from a short-lived audio source at the given point.
	/// </summary>
	[Serializable]
	public class PositionalSound
	{
		public SoundPool Pool;

		public void Play(Vector3 position)
		{
			AudioClip clip = Pool != null ? Pool.GetRandomSound() : null;
			if (clip == null) {
				return;
			}
			var go = new GameObject("SpellSound");
			go.transform.position = position;
			go.AddComponent<AudioSource>().PlayOneShot(clip);
			UnityEngine.Object.Destroy(go, clip.length);
		}
	}
}
