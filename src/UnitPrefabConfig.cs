using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Prefab-side settings of a unit: kind, icon, sounds, how it is drawn and its animation clips.
/// The same object carries Monster, Attackable, GraphTraveler, HealthBar and MobAnimator.
/// </summary>
public class UnitPrefabConfig : MonoBehaviour
{
	public MonsterKind MonsterKind;
	public Texture2D Icon;
	public SoundPool SpawnSounds;
	public VolumeKind VolumeKind = VolumeKind._3D;

	public AnimationList IdleAnimation = new AnimationList();
	public AnimationList RunAnimation = new AnimationList();
	public AnimationList SprintAnimation = new AnimationList();
	public AnimationList FightAnimation = new AnimationList();
	public AnimationList CastAnimation = new AnimationList();
	public AnimationList DieAnimation = new AnimationList();

	/// <summary>
	/// Clip names of one action; Play hands a random one of them to the player callback.
	/// </summary>
	[Serializable]
	public class AnimationList : List<string>
	{
		public void Play(Action<string> play)
		{
			if (Count > 0) {
				play(this[UnityEngine.Random.Range(0, Count)]);
			}
		}
	}
}
