// Stand-in for UnityEngine.Input, KeyCode and TouchPhase (Unity engine, not available here). Keys and mouse
// buttons come from EngineHost.QueueKey: down for exactly the next frame, up the frame after.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
		UpArrow, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
		Numlock = 300, CapsLock, ScrollLock, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
		Joystick1Button0 = 350, Joystick1Button1, Joystick1Button2, Joystick1Button3, Joystick1Button4,
		Joystick1Button5, Joystick1Button6, Joystick1Button7, Joystick1Button8, Joystick1Button9
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended }

	public static class Input
	{
		internal static HashSet<KeyCode> queued = new HashSet<KeyCode>();
		static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

		/// <summary>
		/// A queued key is down for one frame only, so GetKey answers just as GetKeyDown does,
		/// while Unity's GetKey stays true as long as the key is held.
		/// </summary>
		public static bool GetKey(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

		public static bool GetMouseButton(int button) { return down.Contains(KeyCode.Mouse0 + button); }

		public static Vector3 mousePosition { get { return EngineHost.MousePosition; } }

		// The arrow (and WASD) keys give the default axes; nothing turns the mouse wheel.
		public static float GetAxis(string axisName)
		{
			if (axisName == "Horizontal")
				return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1f : 0f);
			if (axisName == "Vertical")
				return (GetKey(KeyCode.UpArrow) || GetKey(KeyCode.W) ? 1f : 0f) - (GetKey(KeyCode.DownArrow) || GetKey(KeyCode.S) ? 1f : 0f);
			// Any other axis name gives 0 here, while Unity throws for an axis that is not set up.
			return 0f;
		}

		internal static void NextFrame()
		{
			up = down;
			down = queued;
			queued = new HashSet<KeyCode>();
		}

		internal static void Reset()
		{
			queued = new HashSet<KeyCode>();
			down = new HashSet<KeyCode>();
			up = new HashSet<KeyCode>();
		}
	}
}
