// Stand-in for UnityEngine.Random (Unity engine, not available here). Seeded with 0, so runs repeat.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random s_Random = new System.Random(0);

		// [0, 1], both ends included.
		public static float value { get { return (float)(s_Random.Next(0x1000001) / (double)0x1000000); } }

		// A point in the ball of radius 1, every place equally likely.
		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 p;
				do
					p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
				while (p.sqrMagnitude > 1f);
				return p;
			}
		}

		// Float bounds are both included.
		public static float Range(float min, float max) { return min + (max - min) * value; }

		// The upper bound is excluded; equal bounds give min, reversed bounds give (max, min].
		public static int Range(int min, int max)
		{
			if (max > min) return min + s_Random.Next(max - min);
			if (max < min) return min - s_Random.Next(min - max);
			return min;
		}
	}
}
