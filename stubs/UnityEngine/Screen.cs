// Stand-in for UnityEngine.Screen (Unity engine, not available here): a window of the size the host sets.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; set; }
		public static int height { get; set; }
		public static float dpi { get; set; }
		public static bool fullScreen { get; set; }
		public static int sleepTimeout { get; set; }

		static Screen() { Reset(); }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}

		internal static void Reset()
		{
			width = 1280;
			height = 720;
			dpi = 96f;
			fullScreen = false;
			sleepTimeout = SleepTimeout.SystemSetting;
		}
	}
}
