using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays a random clip from the list on each Play, with optional random pitch, and limits plays to
/// at most MaxRate per second.
/// </summary>
public class MobAnimatorSoundEffect : MobAnimatorAbstractEffect
{
	public List<AudioClip> clips;

	public float pitchVariation;

	public float MaxRate = 30f;

	private float lastPlay = float.NegativeInfinity;

	public override void Play(MobAnimator parent, Attackable target)
	{
		// With MaxRate 30, plays must be at least 1/30 s, about 0.033 s, apart in real time, so
		// time scale does not affect the limit. The starting lastPlay of negative infinity lets
		// the first call through.
		if (!base.gameObject.activeInHierarchy || this.lastPlay + 1.0 / this.MaxRate > Time.realtimeSinceStartup)
		{
			return;
		}
		base.audio.clip = this.clips[UnityEngine.Random.Range(0, this.clips.Count)];
		// With no variation, the pitch left from before is kept.
		if (this.pitchVariation > 0f)
		{
			base.audio.pitch = 1f + UnityEngine.Random.Range(-this.pitchVariation, this.pitchVariation);
		}
		this.lastPlay = Time.realtimeSinceStartup;
		base.audio.Play();
	}

	public override void Stop(MobAnimator parent, Attackable target)
	{
	}
}
