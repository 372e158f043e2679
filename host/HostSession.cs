using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Host {

	/// <summary>
	/// Plays Unity's part: starts the game for a platform, then runs one command at a time, each followed by at
	/// least one frame. The console program and the tests drive the game through this class.
	/// </summary>
	public class HostSession {

		// Frames run after the start, enough for the main menu to come up.
		const float cStartSeconds = 1f;

		/// <summary>True after "quit" or once the game called Application.Quit.</summary>
		public bool Ended { get; private set; }

		/// <param name="aPlatform">"PC", "iOS" or "Android".</param>
		public HostSession(string aPlatform) {
			RuntimePlatform platform = PlatformFor(aPlatform);
			Engine.Reset();
			Engine.Platform = platform;
			Engine.SceneBuilder = Scenes.Build;
			Application.LoadLevel("Loading");
			Engine.Run(cStartSeconds);
			Ended = Engine.QuitRequested;
		}

		static RuntimePlatform PlatformFor(string aPlatform) {
			switch (aPlatform) {
			case "PC":
				return RuntimePlatform.WindowsPlayer;
			case "iOS":
				return RuntimePlatform.IPhonePlayer;
			case "Android":
				return RuntimePlatform.Android;
			default:
				throw new ArgumentException("Unknown platform " + aPlatform + ": use PC, iOS or Android");
			}
		}

		/// <summary>Runs one command line (see README); blank lines and lines starting with # are skipped.</summary>
		public void Execute(string aCommand) {
			string line = aCommand.Trim();
			if (Ended || line.Length == 0 || line.StartsWith("#")) {
				return;
			}
			int space = line.IndexOf(' ');
			string verb = space < 0 ? line : line.Substring(0, space);
			string argument = space < 0 ? string.Empty : line.Substring(space + 1).Trim();

			switch (verb) {
			case "wait":
				float seconds;
				if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) {
					Engine.Print("Host: wait needs a number of seconds");
					return;
				}
				Frames(Mathf.RoundToInt(seconds / 0.02f));
				break;
			case "key":
				Engine.KeyDown(argument);
				Frames(1);
				Engine.KeyUp(argument);
				Frames(1);
				break;
			case "hold":
				Engine.KeyDown(argument);
				Frames(1);
				break;
			case "release":
				Engine.KeyUp(argument);
				Frames(1);
				break;
			case "click":
				Send(argument, "OnClick", null);
				break;
			case "press":
				Send(argument, "OnPress", true);
				break;
			case "unpress":
				Send(argument, "OnPress", false);
				break;
			case "swipe":
				Swipe(argument);
				break;
			case "tap":
				EasyTouch.RaiseSimpleTap();
				Frames(1);
				break;
			case "doubletap":
				EasyTouch.RaiseDoubleTap();
				Frames(1);
				break;
			case "longtap":
				EasyTouch.RaiseLongTap();
				Frames(1);
				break;
			case "gui":
				Engine.ClickGui(argument);
				Frames(1);
				break;
			case "show":
				foreach (string shown in Show()) {
					Engine.Print(shown);
				}
				Frames(1);
				break;
			case "quit":
				Ended = true;
				return;
			default:
				Engine.Print("Host: unknown command " + verb +
					" (wait, key, hold, release, click, press, unpress, swipe, tap, doubletap, longtap, gui, show, quit)");
				return;
			}
			if (Engine.QuitRequested) {
				Ended = true;
			}
		}

		void Frames(int aCount) {
			for (int i = 0; i < Math.Max(aCount, 1); i++) {
				Engine.Frame();
			}
		}

		// What NGUI does when the object is clicked or pressed: the message goes to every script on it.
		void Send(string aName, string aMessage, object aValue) {
			GameObject target = GameObject.Find(aName);
			if (target == null) {
				Engine.Print("Host: no active object named " + aName);
				return;
			}
			if (aValue == null) {
				target.SendMessage(aMessage, SendMessageOptions.DontRequireReceiver);
			} else {
				target.SendMessage(aMessage, aValue, SendMessageOptions.DontRequireReceiver);
			}
			Frames(1);
		}

		void Swipe(string aDirection) {
			EasyTouch.SwipeType swipe;
			switch (aDirection) {
			case "up":
				swipe = EasyTouch.SwipeType.Up;
				break;
			case "down":
				swipe = EasyTouch.SwipeType.Down;
				break;
			case "left":
				swipe = EasyTouch.SwipeType.Left;
				break;
			case "right":
				swipe = EasyTouch.SwipeType.Right;
				break;
			default:
				Engine.Print("Host: swipe up, down, left or right");
				return;
			}
			EasyTouch.RaiseSwipe(swipe);
			Frames(1);
		}

		/// <summary>
		/// What "show" prints: each active panel with its active buttons (and their labels) and labels, then the active
		/// labels outside any panel.
		/// </summary>
		public List<string> Show() {
			List<List<string>> panels = new List<List<string>>();
			List<string> loose = new List<string>();
			foreach (GameObject root in Engine.Roots()) {
				Walk(root.transform, null, panels, loose);
			}
			List<string> lines = new List<string>();
			foreach (List<string> panel in panels) {
				lines.AddRange(panel);
			}
			if (loose.Count > 0) {
				lines.Add("labels outside panels");
				lines.AddRange(loose);
			}
			return lines;
		}

		static void Walk(Transform aTransform, List<string> aPanel, List<List<string>> aPanels, List<string> aLoose) {
			GameObject go = aTransform.gameObject;
			if (!go.activeInHierarchy) {
				return;
			}
			if (go.GetComponent<UIPanel>() != null) {
				aPanel = new List<string>();
				aPanel.Add("panel " + go.name);
				aPanels.Add(aPanel);
			}
			if (aPanel != null && go.GetComponent<UIButtonMessage>() != null) {
				string labels = Labels(aTransform);
				aPanel.Add("  button " + go.name + (labels.Length > 0 ? ": " + labels : string.Empty));
				return;
			}
			UILabel own = go.GetComponent<UILabel>();
			if (own != null && own.enabled) {
				if (aPanel != null) {
					aPanel.Add("  label " + go.name + ": " + Text(own));
				} else {
					string parent = aTransform.parent != null ? aTransform.parent.name + "/" : string.Empty;
					aLoose.Add("  label " + parent + go.name + ": " + Text(own));
				}
			}
			foreach (Transform child in aTransform) {
				Walk(child, aPanel, aPanels, aLoose);
			}
		}

		// The texts of a button's active labels, joined by " | ".
		static string Labels(Transform aTransform) {
			List<string> texts = new List<string>();
			foreach (UILabel label in aTransform.GetComponentsInChildren<UILabel>()) {
				if (label.enabled && label.gameObject.activeInHierarchy) {
					texts.Add(Text(label));
				}
			}
			return string.Join(" | ", texts);
		}

		static string Text(UILabel aLabel) {
			return aLabel.text == null ? string.Empty : aLabel.text.Replace("\n", "\\n");
		}
	}
}
