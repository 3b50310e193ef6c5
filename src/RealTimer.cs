using UnityEngine;

/// <summary>
/// Counts real time (Time.realtimeSinceStartup), so it runs on while the time scale is 0. A
/// RealTimer made without a duration has already ended.
/// </summary>
public class RealTimer
{
	private readonly float end;

	public RealTimer()
		: this(0)
	{
	}

	public RealTimer(float seconds)
	{
		end = Time.realtimeSinceStartup + seconds;
	}

	public bool IsEnded()
	{
		return Time.realtimeSinceStartup >= end;
	}
}
