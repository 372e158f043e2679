// Stands in for the Unity engine: keyboard input fed by Engine.KeyDown/KeyUp; no touches.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Quote = 39, Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Semicolon = 59, Equals = 61, LeftBracket = 91, Backslash = 92, RightBracket = 93, BackQuote = 96,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269, KeypadPlus = 270,
		KeypadEnter = 271, KeypadEquals = 272,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> sHeld = new HashSet<KeyCode>();
		static HashSet<KeyCode> sDown = new HashSet<KeyCode>(), sUp = new HashSet<KeyCode>();
		static HashSet<KeyCode> sPendingDown = new HashSet<KeyCode>(), sPendingUp = new HashSet<KeyCode>();
		static Dictionary<string, KeyCode> sNames;

		internal static void Reset()
		{
			sHeld.Clear(); sDown.Clear(); sUp.Clear(); sPendingDown.Clear(); sPendingUp.Clear();
		}

		internal static void NextFrame()
		{
			sDown = sPendingDown; sUp = sPendingUp;
			sPendingDown = new HashSet<KeyCode>(); sPendingUp = new HashSet<KeyCode>();
		}

		internal static void Press(string key, bool down)
		{
			KeyCode k = ToKeyCode(key);
			if (down) { if (sHeld.Add(k)) sPendingDown.Add(k); }
			else if (sHeld.Remove(k)) sPendingUp.Add(k);
		}

		// Unity's key names ("space", "j", "`", "left", "[+]", "left shift", ...) or KeyCode names
		static KeyCode ToKeyCode(string name)
		{
			if (sNames == null)
			{
				var n = new Dictionary<string, KeyCode>();
				for (char c = 'a'; c <= 'z'; c++) n[c.ToString()] = KeyCode.A + (c - 'a');
				for (int i = 0; i <= 9; i++) { n[i.ToString()] = KeyCode.Alpha0 + i; n["[" + i + "]"] = KeyCode.Keypad0 + i; }
				for (int i = 1; i <= 12; i++) n["f" + i] = KeyCode.F1 + (i - 1);
				string[] names = { "backspace", "tab", "clear", "return", "pause", "escape", "space", "'", ",", "-", ".", "/", ";", "=", "[", "\\", "]", "`",
					"delete", "[.]", "[/]", "[*]", "[-]", "[+]", "enter", "equals", "up", "down", "right", "left", "insert", "home", "end", "page up", "page down",
					"right shift", "left shift", "right ctrl", "left ctrl", "right alt", "left alt", "mouse 0", "mouse 1", "mouse 2" };
				KeyCode[] codes = { KeyCode.Backspace, KeyCode.Tab, KeyCode.Clear, KeyCode.Return, KeyCode.Pause, KeyCode.Escape, KeyCode.Space,
					KeyCode.Quote, KeyCode.Comma, KeyCode.Minus, KeyCode.Period, KeyCode.Slash, KeyCode.Semicolon, KeyCode.Equals, KeyCode.LeftBracket,
					KeyCode.Backslash, KeyCode.RightBracket, KeyCode.BackQuote, KeyCode.Delete, KeyCode.KeypadPeriod, KeyCode.KeypadDivide,
					KeyCode.KeypadMultiply, KeyCode.KeypadMinus, KeyCode.KeypadPlus, KeyCode.KeypadEnter, KeyCode.KeypadEquals, KeyCode.UpArrow,
					KeyCode.DownArrow, KeyCode.RightArrow, KeyCode.LeftArrow, KeyCode.Insert, KeyCode.Home, KeyCode.End, KeyCode.PageUp, KeyCode.PageDown,
					KeyCode.RightShift, KeyCode.LeftShift, KeyCode.RightControl, KeyCode.LeftControl, KeyCode.RightAlt, KeyCode.LeftAlt,
					KeyCode.Mouse0, KeyCode.Mouse1, KeyCode.Mouse2 };
				for (int i = 0; i < names.Length; i++) n[names[i]] = codes[i];
				sNames = n;
			}
			if (sNames.TryGetValue(name, out KeyCode k)) return k;
			if (!char.IsDigit(name[0]) && Enum.TryParse(name, true, out k)) return k;
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}

		public static bool GetKey(KeyCode key) { return sHeld.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return sDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return sUp.Contains(key); }
		public static bool GetKey(string name) { return GetKey(ToKeyCode(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(ToKeyCode(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(ToKeyCode(name)); }

		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
	}
}
