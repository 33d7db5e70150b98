// Stand-in for the Unity engine written for this game (plain, no rendering): Input as a device the host sets (Host.PressKey, Host.SetPointer).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
		Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
		Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
		LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
		A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
		N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
		Delete = 127,
		Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261, Keypad6 = 262, Keypad7 = 263, Keypad8 = 264, Keypad9 = 265,
		KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269, KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
		F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
		Numlock = 300, CapsLock = 301, ScrollLock = 302, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
		RightAlt = 307, LeftAlt = 308, Menu = 319,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Mouse3 = 326, Mouse4 = 327, Mouse5 = 328, Mouse6 = 329
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum DeviceOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, FaceUp = 5, FaceDown = 6 }

	public static class Input
	{
		private static readonly HashSet<KeyCode> s_Pending = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> s_Released = new HashSet<KeyCode>();
		private static readonly Queue<KeyValuePair<Vector3, bool>> s_Pointer = new Queue<KeyValuePair<Vector3, bool>>();
		private static Vector3 s_MousePosition;
		private static bool s_Button, s_ButtonDown, s_ButtonUp;

		internal static void QueueKey(KeyCode key) { s_Pending.Add(key); }
		internal static void QueuePointer(Vector3 pos, bool down) { s_Pointer.Enqueue(new KeyValuePair<Vector3, bool>(pos, down)); }

		/// <summary>Pressed keys are down for one frame and reported up the frame after; one queued pointer event per frame.</summary>
		internal static void BeginFrame()
		{
			s_Up.Clear();
			s_Up.UnionWith(s_Released);
			s_Released.Clear();
			s_Down.Clear();
			s_Down.UnionWith(s_Pending);
			s_Pending.Clear();
			if (s_Pointer.Count > 0)
			{
				KeyValuePair<Vector3, bool> e = s_Pointer.Dequeue();
				s_MousePosition = e.Key;
				s_ButtonDown = e.Value && !s_Button;
				s_ButtonUp = !e.Value && s_Button;
				s_Button = e.Value;
			}
		}

		internal static void EndFrame()
		{
			s_Released.UnionWith(s_Down);
			s_Down.Clear();
			s_Up.Clear();
			s_ButtonDown = s_ButtonUp = false;
		}

		internal static void Reset()
		{
			s_Pending.Clear(); s_Down.Clear(); s_Up.Clear(); s_Released.Clear(); s_Pointer.Clear();
			s_MousePosition = Vector3.zero;
			s_Button = s_ButtonDown = s_ButtonUp = false;
		}

		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key) || (key == KeyCode.Mouse0 && s_ButtonDown); }
		public static bool GetKey(KeyCode key) { return s_Down.Contains(key) || (key == KeyCode.Mouse0 && s_Button); }
		public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key) || (key == KeyCode.Mouse0 && s_ButtonUp); }
		public static bool anyKey { get { return s_Down.Count > 0 || s_Button; } }
		public static bool anyKeyDown { get { return s_Down.Count > 0 || s_ButtonDown; } }
		public static string inputString { get { return ""; } }

		public static bool GetMouseButton(int button) { return button == 0 && s_Button; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_ButtonDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_ButtonUp; }
		public static Vector3 mousePosition { get { return s_MousePosition; } }
		public static bool mousePresent { get { return true; } }

		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }
		public static Touch GetTouch(int index) { throw new System.ArgumentException("Index out of bounds."); }
		public static bool multiTouchEnabled { get; set; }
		public static bool touchSupported { get { return false; } }
		public static Vector3 acceleration { get { return Vector3.zero; } }
		public static DeviceOrientation deviceOrientation { get { return Screen.height >= Screen.width ? DeviceOrientation.Portrait : DeviceOrientation.LandscapeLeft; } }

		public static float GetAxis(string axisName) { return 0f; }
		public static float GetAxisRaw(string axisName) { return 0f; }
		public static bool GetButton(string buttonName) { return false; }
		public static bool GetButtonDown(string buttonName) { return false; }
		public static bool GetButtonUp(string buttonName) { return false; }
	}
}
