// Stand-in for UnityEngine.Debug (Unity engine, not available here): one line to standard error per message,
// passed on to the Application log callback.
using System;

namespace UnityEngine
{
	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		public static void Log(object message) { Write(LogType.Log, message, ""); }
		public static void LogWarning(object message) { Write(LogType.Warning, message, ""); }
		public static void LogError(object message) { Write(LogType.Error, message, ""); }

		public static void LogException(Exception exception, Object context)
		{
			Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
		}

		static void Write(LogType type, object message, string stackTrace)
		{
			string text = message == null ? "Null" : message.ToString();
			string line = type == LogType.Log ? text : type + ": " + text;
			if (stackTrace.Length > 0)
				line += " | " + stackTrace.Split('\n')[0].Trim();
			Console.Error.WriteLine(line);
			Application.CallLogCallback(text, stackTrace, type);
		}
	}
}
