// Stand-in for the Unity engine written for this game (plain, no rendering): Input as a device the host sets (Host.PressKey, Host.SetPointer).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
		A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
		N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		Mouse0 = 323
	}

	public static class Input
	{
		private static readonly HashSet<KeyCode> s_Pending = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
		private static readonly Queue<KeyValuePair<Vector3, bool>> s_Pointer = new Queue<KeyValuePair<Vector3, bool>>();
		private static Vector3 s_MousePosition;
		private static bool s_Button, s_ButtonDown;

		internal static void QueueKey(KeyCode key) { s_Pending.Add(key); }
		internal static void QueuePointer(Vector3 pos, bool down) { s_Pointer.Enqueue(new KeyValuePair<Vector3, bool>(pos, down)); }

		/// <summary>Pressed keys are down for one frame; one queued pointer event per frame.</summary>
		internal static void BeginFrame()
		{
			s_Down.Clear();
			s_Down.UnionWith(s_Pending);
			s_Pending.Clear();
			if (s_Pointer.Count > 0)
			{
				KeyValuePair<Vector3, bool> e = s_Pointer.Dequeue();
				s_MousePosition = e.Key;
				s_ButtonDown = e.Value && !s_Button;
				s_Button = e.Value;
			}
		}

		internal static void EndFrame()
		{
			s_Down.Clear();
			s_ButtonDown = false;
		}

		internal static void Reset()
		{
			s_Pending.Clear(); s_Down.Clear(); s_Pointer.Clear();
			s_MousePosition = Vector3.zero;
			s_Button = s_ButtonDown = false;
		}

		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key) || (key == KeyCode.Mouse0 && s_ButtonDown); }

		/// <summary>
		/// Only the left button is simulated: any index other than 0 gives false here, while Unity
		/// also reports the right and middle buttons as 1 and 2.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && s_Button; }
		public static Vector3 mousePosition { get { return s_MousePosition; } }
	}
}
