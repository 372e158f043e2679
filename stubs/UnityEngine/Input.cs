// Stands in for the Unity engine: keyboard input fed by Engine.KeyDown/KeyUp; no touches.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Space = 32, BackQuote = 96, J = 106, R = 114, T = 116, Y = 121, Z = 122,
		KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269, KeypadPlus = 270, UpArrow = 273, RightArrow = 275
	}

	public enum TouchPhase { Began }

	public struct Touch
	{
		public Vector2 position { get; }
		public TouchPhase phase { get; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> sHeld = new HashSet<KeyCode>();
		static HashSet<KeyCode> sDown = new HashSet<KeyCode>(), sUp = new HashSet<KeyCode>();
		static HashSet<KeyCode> sPendingDown = new HashSet<KeyCode>(), sPendingUp = new HashSet<KeyCode>();
		// Unity's names of the keys the game reads that differ from their KeyCode names
		static readonly Dictionary<string, KeyCode> sNames = new Dictionary<string, KeyCode>(StringComparer.OrdinalIgnoreCase)
		{
			{ "up", KeyCode.UpArrow }, { "right", KeyCode.RightArrow }, { "`", KeyCode.BackQuote }
		};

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
			KeyCode k;
			try { k = ToKeyCode(key); } catch (ArgumentException e) { Engine.Print(e.Message); return; }
			if (down) { if (sHeld.Add(k)) sPendingDown.Add(k); }
			else if (sHeld.Remove(k)) sPendingUp.Add(k);
		}

		// those names or KeyCode names ("space", "j", "KeypadPlus", ...)
		static KeyCode ToKeyCode(string name)
		{
			if (sNames.TryGetValue(name, out KeyCode k)) return k;
			// KeyCode names are also accepted here, ignoring case, while Unity's string form takes
			// only its own key names, such as "[+]" for the keypad plus key.
			if (name.Length > 0 && !char.IsDigit(name[0]) && Enum.TryParse(name, true, out k)) return k;
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}

		public static bool GetKey(KeyCode key) { return sHeld.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return sDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return sUp.Contains(key); }
		public static bool GetKey(string name) { return GetKey(ToKeyCode(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(ToKeyCode(name)); }

		/// <summary>
		/// Always 0 here, so no touch is ever reported, unlike Unity on a touch device.
		/// </summary>
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
	}
}
