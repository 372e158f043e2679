using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Global settings and flags, the shared data tree (Data/Shared.json) and the save dictionary.
/// </summary>
public static class Data
{
	public static Dictionary<string, DicEntry> Shared;

	// Build flags: only code may set these, no option or start argument turns them on.
	public static bool debug = false;
	public static bool cheats = false;

	public static string platform = "PC";
	public static string scene = "Level";
	public static string menuScene = "Menu";
	public static int level = 1;
	public static int targetFrameRate = -1;
	public static List<BundleEntry> requiredBundles = new List<BundleEntry>();

	public static bool firstRun = true;
	public static bool music = true;
	public static bool sfx = true;
	public static bool highDetails = true;
	public static bool muteAllSound = false;

	public static bool pause;
	public static bool pausingAllowed;
	public static bool retried;
	public static bool skipToChallenges;

	// One dictionary for the whole session: GameData keeps this reference, so UserData refills it
	// instead of replacing it.
	static Dictionary<string, DicEntry> pGlobals = new Dictionary<string, DicEntry>();

	public static Dictionary<string, DicEntry> GetGlobals() {
		return pGlobals;
	}

	public static void LoadShared() {
		Shared = DicEntry.LoadFile(Path.Combine(Application.dataPath, "Data", "Shared.json"));
	}
}
