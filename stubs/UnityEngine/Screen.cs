// Stand-in for UnityEngine.Screen and Resolution (Unity engine, not available here): a window of the size the
// host sets, on a display of the resolution the host sets.
namespace UnityEngine
{
	public struct Resolution
	{
		public int width;
		public int height;
	}

	public static class Screen
	{
		public static int width { get; set; }
		public static int height { get; set; }
		public static float dpi { get; set; }
		public static bool fullScreen { get; set; }
		public static int sleepTimeout { get; set; }
		public static Resolution currentResolution { get; set; }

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
			currentResolution = new Resolution { width = 1920, height = 1080 };
			sleepTimeout = SleepTimeout.SystemSetting;
		}
	}
}
