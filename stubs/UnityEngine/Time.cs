// Stand-in for UnityEngine.Time (Unity engine, not available here). Every frame lasts EngineHost.TimeStep, so
// runs are repeatable.
namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;

		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }

		public static float deltaTime { get { return EngineHost.TimeStep * timeScale; } }

		// Timers (WaitForSeconds, Invoke, Destroy) forgive the rounding of summed fixed steps.
		internal const float Tolerance = 0.0001f;

		internal static void Advance()
		{
			frameCount++;
			time += deltaTime;
			unscaledTime += EngineHost.TimeStep;
			realtimeSinceStartup += EngineHost.TimeStep;
		}

		internal static void Reset()
		{
			timeScale = 1f;
			time = unscaledTime = realtimeSinceStartup = 0f;
			frameCount = 0;
		}
	}
}
