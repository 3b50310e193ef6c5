// Stand-in for UnityEngine.QualitySettings (Unity engine, not available here). Holds the level and
// settings chosen; Unity's six default levels, starting at the highest.
namespace UnityEngine
{
	public static class QualitySettings
	{
		static int s_Level = 5;

		public static string[] names { get { return new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }

		public static int antiAliasing;

		public static int GetQualityLevel() { return s_Level; }

		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
		{
			s_Level = Mathf.Clamp(index, 0, names.Length - 1);
		}
	}
}
