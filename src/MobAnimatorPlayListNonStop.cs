/*
 * Plays a random start clip, then repeats a looped clip until a timeout passes with no further
 * Play, then an optional end clip. Calls made while the loop runs only restart the timer, so one
 * coroutine serves back-to-back plays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MobAnimatorPlayListNonStop : MobAnimatorAbstractEffect
{
	public List<AudioClip> startClips;

	public float pitchVariation;

	public AudioClip loopedClip;

	public AudioClip endLoopSound;

	public float timeout;

	private Timer playTimer;

	public override void Play(MobAnimator parent, Attackable target)
	{
		// A null timer means no loop is running, so only this branch starts the coroutine.
		if (this.playTimer == null)
		{
			this.playTimer = new Timer(this.timeout);
			base.StartCoroutine(this.PlayList());
		}
		else
		{
			this.playTimer = new Timer(this.timeout);
		}
	}

	public override void Stop(MobAnimator parent, Attackable target)
	{
	}

	private IEnumerator PlayList()
	{
		if (this.startClips.Count > 0)
		{
			base.audio.clip = this.startClips[UnityEngine.Random.Range(0, this.startClips.Count)];
			// The pitch is set with the start clip and kept for the looped clip.
			base.audio.pitch = 1f + UnityEngine.Random.Range(-this.pitchVariation, this.pitchVariation);
			base.audio.Play();
		}
		while (!this.playTimer.IsEnded())
		{
			// Whenever the current clip ends, the looped clip starts again, whether the start clip
			// or an earlier loop just finished.
			if (!base.audio.isPlaying)
			{
				base.audio.clip = this.loopedClip;
				base.audio.Play();
			}
			yield return null;
		}
		if (this.endLoopSound != null)
		{
			base.audio.clip = this.endLoopSound;
			base.audio.Play();
		}
		// Clearing the timer lets the next Play start a new coroutine.
		this.playTimer = null;
		yield break;
	}
}
