// Stand-in for UnityEngine.Application (Unity engine, not available here). Scene loads go to EngineHost, which
// asks the host to build the scene.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		static LogCallback logCallback;
		static bool inLogCallback;

		public static bool runInBackground;

		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; }
		public static bool isLoadingLevel { get; internal set; }

		// The data folder of PlayerPrefs (PROGRAM_DATA).
		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(PlayerPrefs.DataFolder);
				return PlayerPrefs.DataFolder;
			}
		}

		// Takes effect at the end of the frame; a scene the host does not know is refused.
		public static void LoadLevel(string name) { EngineHost.RequestScene(name); }

		public static bool CanStreamedLevelBeLoaded(string levelName)
		{
			return EngineHost.SceneExists != null && EngineHost.SceneExists(levelName);
		}

		public static void Quit()
		{
			EngineHost.QuitRequested = true;
			EngineHost.BroadcastAll("OnApplicationQuit", null, false);
		}

		// Nothing is rendered: the shot is a blank 1x1 picture.
		public static void CaptureScreenshot(string filename)
		{
			File.WriteAllBytes(filename, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg=="));
		}

		// Unity 4: one handler, replaced by the next call (null removes it).
		public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }

		internal static void CallLogCallback(string condition, string stackTrace, LogType type)
		{
			if (logCallback == null || inLogCallback)
				return;
			inLogCallback = true;
			try
			{
				logCallback(condition, stackTrace, type);
			}
			finally
			{
				inLogCallback = false;
			}
		}

		internal static void Reset()
		{
			logCallback = null;
			runInBackground = false;
			loadedLevelName = "";
			loadedLevel = 0;
			isLoadingLevel = false;
		}
	}
}
