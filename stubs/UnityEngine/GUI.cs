// Stand-in for Unity's immediate-mode GUI: GUI, GUILayout, GUILayoutOption, GUIStyle, GUISkin (Unity engine, not
// available here). Nothing is painted: each call records what it shows (EngineHost.Drawn), buttons answer the
// clicks the host queued by caption, and text fields take the text the host queued.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		internal static List<string> queuedClicks = new List<string>();
		internal static Queue<string> queuedTexts = new Queue<string>();
		static List<string> clicks = new List<string>();
		static List<string> drawn = new List<string>();

		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static GUISkin skin;

		internal static void Record(string kind, string text) { drawn.Add(kind + ": " + text); }

		// A click queued before this frame goes to the first button with its caption.
		internal static bool Clicked(string caption) { return clicks.Remove(caption); }

		// Typed text goes to the focused field, and typing moves the focus on to the next field, as Tab
		// does; a screen that draws another number of fields starts again at its first field.
		static int field, focus, fieldCount;
		internal static string Field(string text, bool masked)
		{
			if (queuedTexts.Count > 0 && field == focus)
			{
				text = queuedTexts.Dequeue();
				focus++;
			}
			field++;
			Record("field", masked ? new string('*', text.Length) : text);
			return text;
		}

		internal static void BeginFrame()
		{
			drawn = new List<string>();
			clicks = queuedClicks;
			queuedClicks = new List<string>();
		}

		// Clicks that met no button this frame are dropped.
		internal static List<string> EndFrame()
		{
			if (field != fieldCount || focus >= field)
				focus = 0;
			fieldCount = field;
			field = 0;
			clicks.Clear();
			return drawn;
		}

		internal static void Reset()
		{
			skin = null;
			matrix = Matrix4x4.identity;
			queuedClicks = new List<string>();
			queuedTexts = new Queue<string>();
			field = focus = fieldCount = 0;
			clicks = new List<string>();
			drawn = new List<string>();
		}
	}

	public static class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options) { GUI.Record("label", text); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Record("label", text); }

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			GUI.Record("button", text);
			return GUI.Clicked(text);
		}

		public static string TextField(string text, params GUILayoutOption[] options) { return GUI.Field(text, false); }
		public static string TextArea(string text, params GUILayoutOption[] options) { return GUI.Field(text, false); }
		public static string PasswordField(string password, char maskChar, params GUILayoutOption[] options) { return GUI.Field(password, true); }

		// Flips when its caption is clicked.
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
		{
			GUI.Record("toggle", (value ? "[x] " : "[ ] ") + text);
			return GUI.Clicked(text) ? !value : value;
		}

		// The index whose caption was clicked, else the selected one.
		public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options)
		{
			int result = selected;
			for (int i = 0; i < texts.Length; i++)
			{
				GUI.Record(i == selected ? "selected" : "button", texts[i]);
				if (GUI.Clicked(texts[i]))
					result = i;
			}
			return result;
		}

		public static void Space(float pixels) { }
		public static void FlexibleSpace() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
	}

	public sealed class GUILayoutOption { }

	public class GUIStyle
	{
		// A style named in the current skin.
		public static implicit operator GUIStyle(string str) { return new GUIStyle(); }
	}

	public sealed class GUISkin : ScriptableObject { }
}
