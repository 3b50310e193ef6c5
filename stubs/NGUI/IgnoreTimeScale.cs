// Stand-in for NGUI's IgnoreTimeScale (older NGUI 3.0.x base class, not available here): measures real
// time between updates, so Time.timeScale does not affect it.
using UnityEngine;

public class IgnoreTimeScale : MonoBehaviour
{
	bool mTimeStarted;
	float mActual;
	float mRealDelta;

	protected virtual void OnEnable()
	{
		mTimeStarted = false;
		mRealDelta = 0f;
	}

	/// <summary>Real seconds since the previous call (0 on the first call after enabling).</summary>
	protected float UpdateRealTimeDelta()
	{
		float now = Time.realtimeSinceStartup;
		if (mTimeStarted)
		{
			mRealDelta = Mathf.Max(0f, now - mActual);
		}
		else
		{
			mTimeStarted = true;
			mRealDelta = 0f;
		}
		mActual = now;
		return mRealDelta;
	}
}
