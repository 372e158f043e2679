// Stands in for the Unity engine: Application, Screen, Time, Debug, GUI, PlayerPrefs, Social and the settings classes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		WindowsPlayer = 2, OSXWebPlayer = 3, WindowsWebPlayer = 5, IPhonePlayer = 8, Android = 11
	}

	public enum FogMode { Linear = 1, ExponentialSquared = 3 }

	public static class Application
	{
		public static int targetFrameRate = -1;

		internal static void Reset()
		{
			targetFrameRate = -1;
			Screen.Reset();
			QualitySettings.sLevel = 3;
			RenderSettings.Reset();
			AudioListener.volume = 1f;
		}

		public static string dataPath { get { return Engine.DataPath; } }
		public static string persistentDataPath { get { return Engine.PersistentDataPath; } }
		public static RuntimePlatform platform { get { return Engine.Platform; } }

		public static void LoadLevel(string name) { Engine.LoadLevel(name); }
		public static void Quit() { Engine.Print("Application.Quit"); Engine.QuitRequested = true; }
		/// <summary>
		/// Only printed, where Unity opens the address in the system browser.
		/// </summary>
		public static void OpenURL(string url) { Engine.Print("Application.OpenURL: " + url); }
		public static void ExternalEval(string script) { Engine.Print("Application.ExternalEval: " + script); }
		public static void ExternalCall(string functionName, params object[] args)
		{
			Engine.Print("Application.ExternalCall: " + functionName + "(" + string.Join(", ", args.Select(a => a?.ToString() ?? "null")) + ")");
		}
	}

	public struct Resolution { }

	public static class Screen
	{
		static int sWidth, sHeight;
		static bool sFullScreen;

		/// <summary>
		/// The size is fixed at 1280 by 720 here and never follows a window, unlike Unity, which
		/// reports the real screen or window size.
		/// </summary>
		internal static void Reset() { sWidth = 1280; sHeight = 720; sFullScreen = false; }
		static Screen() { Reset(); }

		public static int width { get { return sWidth; } }
		public static int height { get { return sHeight; } }
		public static bool fullScreen
		{
			get { return sFullScreen; }
			set { sFullScreen = value; Engine.Print("Screen.fullScreen: " + value); }
		}
		/// <summary>
		/// Gives a Resolution with no fields, unlike Unity, whose Resolution carries width, height
		/// and refresh rate.
		/// </summary>
		public static Resolution currentResolution { get { return new Resolution(); } }
	}

	public static class QualitySettings
	{
		internal static int sLevel = 3;
		public static int GetQualityLevel() { return sLevel; }
		public static void SetQualityLevel(int index) { sLevel = index; Engine.Print("QualitySettings.SetQualityLevel: " + index); }
	}

	public static class RenderSettings
	{
		public static bool fog;
		public static Color fogColor, ambientLight;
		public static float fogDensity, fogStartDistance, fogEndDistance;
		public static FogMode fogMode;

		internal static void Reset()
		{
			fog = false;
			fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
			ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
			fogDensity = 0.01f;
			fogStartDistance = 0f;
			fogEndDistance = 300f;
			fogMode = FogMode.ExponentialSquared;
		}
		static RenderSettings() { Reset(); }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// A fixed string here, where Unity reports the device's actual graphics API.
		/// </summary>
		public static string graphicsDeviceVersion { get { return "OpenGL 2.1 stand-in"; } }
	}

	public static class Time
	{
		internal static double sTime, sRealtime;
		internal static int sFrameCount;
		internal static bool sInFixed;
		static float sTimeScale = 1f;

		internal static void Reset() { sTime = sRealtime = 0; sFrameCount = 0; sInFixed = false; sTimeScale = 1f; }

		public static float realtimeSinceStartup { get { return (float)sRealtime; } }
		// inside FixedUpdate the fixed step, otherwise one 0.02 s frame scaled by timeScale
		public static float deltaTime { get { return sInFixed ? fixedDeltaTime : 0.02f * sTimeScale; } }
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float timeScale { get { return sTimeScale; } set { sTimeScale = Math.Max(value, 0f); } }
	}

	public static class Debug
	{
		static string Text(object message) { return message == null ? "Null" : message.ToString(); }

		public static void Log(object message) { Engine.Print(Text(message)); }
		public static void LogWarning(object message) { Engine.Print("Warning: " + Text(message)); }
		public static void LogError(object message) { Engine.Print("Error: " + Text(message)); }

		/// <summary>
		/// Only printed, with colour and duration ignored, where Unity draws the line in the Scene
		/// view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { Engine.Print("Debug.DrawLine: " + start + " -> " + end); }
	}

	// Immediate-mode GUI: buttons are "clicked" by Engine.ClickGui; text areas and labels print their text when it changes.
	public static class GUI
	{
		internal static List<string> sClicks = new List<string>();
		static readonly Dictionary<(int, int), string> sShown = new Dictionary<(int, int), string>();
		static int sOwner, sIndex;

		internal static void Reset() { sClicks.Clear(); sShown.Clear(); sOwner = sIndex = 0; }
		internal static void Begin(MonoBehaviour owner) { sOwner = owner == null ? 0 : owner.pId; sIndex = 0; }

		// Shows its text like a label; a click matches it without surrounding blanks, which a command line drops.
		public static bool Button(Rect position, string text)
		{
			Show("[" + text + "]");
			return sClicks.Remove(text.Trim());
		}

		public static string TextArea(Rect position, string text) { Show(text); return text; }
		public static void Label(Rect position, string text) { Show(text); }

		static void Show(string text)
		{
			var key = (sOwner, sIndex++);
			if (sShown.TryGetValue(key, out string last) && last == text) return;
			sShown[key] = text;
			Engine.Print("GUI: " + text);
		}
	}

	// Kept in memory and in <PersistentDataPath>/PlayerPrefs.json, written on every change.
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static Store sStore;

		internal static void Reset() { sStore = null; }

		static string FilePath { get { return Path.Combine(Engine.PersistentDataPath, "PlayerPrefs.json"); } }

		static Store Prefs
		{
			get
			{
				if (sStore == null)
				{
					try { sStore = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : null; }
					catch (Exception e) { Engine.Print("Warning: PlayerPrefs unreadable: " + e.Message); }
					sStore = sStore ?? new Store();
				}
				return sStore;
			}
		}

		public static void Save()
		{
			Directory.CreateDirectory(Engine.PersistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
		}

		public static bool HasKey(string key) { return Prefs.strings.ContainsKey(key); }
		public static string GetString(string key) { return Prefs.strings.TryGetValue(key, out string v) ? v : ""; }
		/// <summary>
		/// Writes the file on each call, while Unity keeps changes in memory until PlayerPrefs.Save
		/// or application quit.
		/// </summary>
		public static void SetString(string key, string value) { Prefs.strings[key] = value; Save(); }
	}

	// The sign-in stand-in: the local user is never signed in, and every request answers false.
	public static class Social
	{
		class LocalUser : ILocalUser
		{
			public bool authenticated { get { return false; } }
			public void Authenticate(Action<bool> callback)
			{
				Engine.Print("Social: sign-in unavailable");
				callback?.Invoke(false);
			}
		}

		static readonly LocalUser sUser = new LocalUser();
		public static ILocalUser localUser { get { return sUser; } }

		public static void ShowAchievementsUI() { Engine.Print("Social: achievements unavailable (not signed in)"); }
		public static void ReportProgress(string achievement, double progress, Action<bool> callback)
		{
			Engine.Print("Social: progress " + progress + " for " + achievement + " not reported (not signed in)");
			callback?.Invoke(false);
		}
		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Engine.Print("Social: score " + score + " for " + board + " not reported (not signed in)");
			callback?.Invoke(false);
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform
	{
		public static void ResetAllAchievements(Action<bool> callback)
		{
			// Answers false without resetting anything, unlike Game Center, which clears the
			// signed-in player's achievement progress.
			Engine.Print("GameCenter: achievements not reset (not signed in)");
			callback?.Invoke(false);
		}
	}
}
