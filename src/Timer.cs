using UnityEngine;

/// <summary>
/// Counts game time (Time.time, so it stops while the game is paused). A Timer made without a
/// duration has ended from the next frame on.
/// </summary>
public class Timer
{
	private readonly float start;
	private readonly float duration;

	public Timer()
		: this(0)
	{
	}

	public Timer(float duration)
	{
		start = Time.time;
		this.duration = duration;
	}

	/// <summary>
	/// A timer ends after the frame it started in at the earliest, so a process of zero length still
	/// runs its loop once (Building's construction adds its hp that way).
	/// </summary>
	public bool IsEnded()
	{
		return Time.time > start + duration;
	}

	/// <summary>
	/// Share of the duration that has passed, from 0 to 1.
	/// </summary>
	public float GetCompletePercent()
	{
		if (duration <= 0)
		{
			return 1;
		}
		return Mathf.Clamp01((Time.time - start) / duration);
	}
}
