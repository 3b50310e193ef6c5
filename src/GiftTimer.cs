using System;
using UnityEngine;

/// <summary>
/// Counts down to the next day (UTC), when gifts can be sent again, showing the time left, and
/// then calls onTimerFinish once.
/// </summary>
public class GiftTimer : MonoBehaviour
{
	public UILabel label;

	public Action onTimerFinish;

	private bool finished;

	private void Update()
	{
		if (finished)
		{
			return;
		}
		TimeSpan left = DateTime.UtcNow.Date.AddDays(1) - DateTime.UtcNow;
		if (label != null)
		{
			label.text = string.Format("{0:00}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
		}
		if (left.TotalSeconds < 1)
		{
			finished = true;
			if (onTimerFinish != null)
			{
				onTimerFinish();
			}
		}
	}
}
