/*
 * Holds game-wide settings and save-backed state as static fields, and copies values between those
 * fields and the Globals dictionary returned by Data.GetGlobals. Init must run first: it fetches
 * Globals, creates the default player, resolves layer indices and allocates the string lists that
 * the copy methods clear and refill. CopyFromGlobalsToGameData reads stored entries into the
 * fields, and CopyFromGameDataToGlobals writes a subset back, turning string lists into DicEntry
 * lists. Start queues level bundles, adjusts frame rate and branding, saves user data and starts
 * the medal, options, language and branding-specific systems.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameData
{

	/// <summary>
	/// Starting value for showInterstitialRhinoDeath.
	/// </summary>
	public const int SHOWINTERSTITIALEVERYRHINODEATH = 1;
	public static string difficulty = "Easy";
	public static string branding = "Zennodor";
	public static string playerSetting = "RhinoPlayer";
	public static string sidekickSetting = "";
	public static string hatSetting = "none";
	public static string gadgetSetting = "none";
	public static string boostSetting = "none";
	public static string world = "Jungle";
	public static int repeatBlock = 1;
	public static string repeatSet = "Set1";
	public static int showInterstitialRhinoDeath = SHOWINTERSTITIALEVERYRHINODEATH;

	/// <summary>
	/// Set by Init; every access below indexes it by key, so any call before Init throws a
	/// NullReferenceException, and a key missing from the dictionary throws KeyNotFoundException.
	/// </summary>
	static Dictionary<string , DicEntry> Globals;
	public static int numPlays;
	
	// Things that need to be stored on its own.
	public static bool switchControls;
	public static float vehicleSpeed;
	public static float movementSpeed;
	public static float increasement;
	public static float increasementSidekick;
	public static bool repeater;
	public static bool pickupsactive;
	public static bool obstaclesactive;
	// ---
	public static Dictionary<string, DicEntry> medalProgression;
	public static List<string> sidekickStringList;
	public static List<string> gadgetStringList;
	public static List<string> hatStringList;
	public static List<string> upgradeStringList;
	public static List<string> availableUpgrades;
	public static List<string> interfaceCheckList;
	public static List<string> interfaceStringlist;
	public static List<string> overrideStringList;
	public static List<DicEntry> OverrideList;
	public static List<string> overrideItems;
	public static float overrideAmount;
	public static List<DicEntry> sidekickList;
	public static List<DicEntry> upgradeList;
	public static List<DicEntry> availableUpgradesList;
	public static List<string> boughtHats;
	public static List<DicEntry> newList;
	public static List<string> newStringList;
	public static List<DicEntry> unlockedList;
	public static List<string> unlockedStringList;

	//Layer International
	public static int obstacleLayer;
	public static int enemyLayer;
	public static int pickupsLayer;
	public static int gadgetLayer;
	public static int playerLayer;
	public static int levelLayer;
	public static int waterLayer;

	public static int starPiece;
	public static int miniStarPiece;
	public static Dictionary<string, DicEntry> pCurrency;
	public static Dictionary<string, DicEntry> pTotalCurrency;
	public static bool boughtAnythingWithMoney;
	public static List<string> forcedSideKickList;
	public static List<string> forcedVehicleList;
	public static List<string> riddenSidekicksAndVehicles;
	public static List<string> obtainedFruits;

	public static List<PlayerData> playerList;
	public static PlayerData player;
	public static bool usesTouch;
	public static bool updateGame;
	public static bool debugLines;

	// --- Fonts ---
	public static Dictionary<string, UIFont> replaceFontMapping;

	public static void Init() {
		Globals = Data.GetGlobals();

		//Create the default playerdata in a static variable.
		playerList = new List<PlayerData>();
		// The new object is not kept here; the next line needs playerList to hold at least one
		// entry afterwards, or playerList[0] throws ArgumentOutOfRangeException.
		new PlayerData("Player1");
		player = playerList[0];

		//New way of telling what buttons are what layers. (faster is some way)
		obstacleLayer = LayerMask.NameToLayer("Obstacles");
		enemyLayer = LayerMask.NameToLayer("Enemy");
		pickupsLayer = LayerMask.NameToLayer("Pickups");
		gadgetLayer = LayerMask.NameToLayer("Gadget");
		playerLayer = LayerMask.NameToLayer("Player");
		levelLayer = LayerMask.NameToLayer("LevelBlocks");
		waterLayer = LayerMask.NameToLayer("Water");
		
		// Allocated here so the copy methods can call Clear and Add on these lists without null
		// checks.
		sidekickStringList = new List<string>();
		hatStringList = new List<string>();
		gadgetStringList = new List<string>();
		upgradeStringList = new List<string>();
		overrideStringList = new List<string>();
		newStringList = new List<string>();
		unlockedStringList = new List<string>();

		availableUpgrades = new List<string>();
		boughtHats = new List<string>();
		overrideItems = new List<string>();
		overrideStringList = new List<string>();
		interfaceCheckList = new List<string>();
		interfaceStringlist = new List<string>();

		forcedSideKickList = new List<string>();
		forcedVehicleList = new List<string>();
		riddenSidekicksAndVehicles = new List<string>();
		obtainedFruits = new List<string>();
	}

	/// <summary>
	/// Separate from Init; it only hands font replacement to Languages.
	/// </summary>
	public static void Init2() {
		Languages.SetReplacedFont();
	}

	public static void Start() {
		// Only the Level scene queues bundles: the shared bundle plus the current level's bundle,
		// e.g. Data.level 3 gives the bundle name "Level3".
		if (Data.scene == "Level") {
			Data.requiredBundles.Add(new BundleEntry("Shared", "Shared"));
			Data.requiredBundles.Add(new BundleEntry("Levels", "Level" + Data.level));
		}

		// A target frame rate of -1 is replaced with 60, and only on iOS.
		if (Data.platform == "iOS" && Data.targetFrameRate == -1) {
			Data.targetFrameRate = 60;
		}

		// Remaps this branding value before the branding checks at the end of Start.
		if (branding == "Shockwave3D") {
			branding = "Zennodor";
		}


		//Set the local globals to the playerdata
		player.starPieces = starPiece;
		player.starMiniPieces = miniStarPiece;

		//Increase the amount of playthroughs.
		numPlays++;
		
		// Runs after numPlays is incremented, so the save sees the increased count.
		UserData.Save();

		// Takes the stored dictionary by reference, so changes to medalProgression also change the
		// Globals entry without a copy back.
		medalProgression = Globals["MedalProgression"].d;
		Scripts.medalsManager = new MedalsManager();

		// Get option settings (resolutions and visual options)
		Options.SetVisuals();

		//Load the strings.
		Languages.Init();

		if (Data.platform == "iOS") {
			iOSGameCenter.Initialize();
		}

		// These checks see the branding after the remap above.
		if (branding == "QuavaBex") {
			QuavaBex.Initialize();
		}
		if (branding == "SelriVo") {
			SelriVoScript.Initialize();
		}
	}

	/// <summary>
	/// Loads every stored setting from Globals; speeds are reset to 0 instead of being loaded. The
	/// string lists are cleared and rebuilt from each DicEntry's s value, while newList,
	/// unlockedList and availableUpgradesList keep references to the Globals lists.
	/// </summary>
	public static void CopyFromGlobalsToGameData() {
		numPlays = Globals["NumPlays"].i;
		
		difficulty = Globals["Difficulty"].s;
		world = Globals["World"].s;
		increasement = Globals["DefaultIncrease"].f;
		increasementSidekick = Globals["SidekickIncrease"].f;
		vehicleSpeed = 0;
		movementSpeed = 0;
		playerSetting = Globals["Player"].s;
		sidekickSetting = Globals["SideKick"].s;
		hatSetting = Globals["HatSetting"].s;
		gadgetSetting = Globals["GadgetSetting"].s;
		boostSetting = Globals["BoostSetting"].s;
		starPiece = Globals["StarPiece"].i;
		miniStarPiece = Globals["MiniStarPiece"].i;
		pickupsactive = Globals["Pickups"].b;
		obstaclesactive = Globals["Obstacles"].b;
		debugLines = Globals["DrawLines"].b;
		branding = Globals["Branding"].s;
		switchControls = Globals["SwitchControls"].b;
		newList = Globals["NewList"].l;
		unlockedList = Globals["UnlockedList"].l;
		availableUpgradesList = Globals["AvailableUpgrade"].l;
		player.bestDistance = Globals["BestDistance"].i;
		repeater = Globals["Repeat"].b;
		repeatBlock = Globals["RepeatBlock"].i;
		repeatSet = Globals["RepeatBlockSet"].s;
		overrideAmount = Globals["OverrideAmount"].f;
		
		newStringList.Clear();
		foreach (DicEntry item in newList) {
			newStringList.Add(item.s);
		}
		unlockedStringList.Clear();
		foreach (DicEntry item in unlockedList) {
			unlockedStringList.Add(item.s);
		}
		overrideStringList.Clear();
		foreach (DicEntry item in Globals["OverrideList"].l) {
			overrideStringList.Add(item.s);
		}
		overrideItems.Clear();
		foreach (DicEntry item in Globals["OverrideItems"].l) {
			overrideItems.Add(item.s);
		}
		interfaceStringlist.Clear();
		foreach (DicEntry item in Globals["InterfaceText"].l) {
			interfaceStringlist.Add(item.s);
		}
		foreach (DicEntry item in availableUpgradesList) {
			if (availableUpgradesList.Count < 1) {
				return;
			}
			availableUpgrades.Add(item.s);
			// Upgrades present in Data.Shared with an "Active" entry get it set to true; names not
			// found there are only added to availableUpgrades.
			if (Data.Shared["Upgrades"].d.ContainsKey(item.s) && Data.Shared["Upgrades"].d[item.s].d.ContainsKey("Active")) {
				Data.Shared["Upgrades"].d[item.s].d["Active"].b = true;
			}
		}
		boughtHats.Clear();
		foreach (DicEntry item in Globals["BoughtHats"].l) {
			boughtHats.Add(item.s);
		}
		// Refers to the same list object as availableUpgradesList.
		upgradeList = Globals["AvailableUpgrade"].l;
		// Both currency dictionaries are shared by reference with Globals.
		pCurrency = Globals["Currency"].d;
		pTotalCurrency = Globals["TotalCurrency"].d;
		boughtAnythingWithMoney = Globals["BoughtAnythingWithMoney"].b;
		forcedSideKickList.Clear();
		foreach (DicEntry item in Globals["ForcedSideKickList"].l) {
			forcedSideKickList.Add(item.s);
		}
		forcedVehicleList.Clear();
		foreach (DicEntry item in Globals["ForcedVehicleList"].l) {
			forcedVehicleList.Add(item.s);
		}
		riddenSidekicksAndVehicles.Clear();
		foreach (DicEntry item in Globals["RiddenSidekicksAndVehicles"].l) {
			riddenSidekicksAndVehicles.Add(item.s);
		}
		obtainedFruits.Clear();
		foreach (DicEntry item in Globals["ObtainedFruits"].l) {
			obtainedFruits.Add(item.s);
		}
	}

	/// <summary>
	/// Writes back only part of the state: difficulty, world, speed increases, pickups, obstacles
	/// and repeat settings are not stored here.
	/// </summary>
	public static void CopyFromGameDataToGlobals() {
		//Update the playerstats with the current settings
		
		Globals["NumPlays"].i = numPlays;
		Globals["Branding"].s = branding;
		Globals["SwitchControls"].b = switchControls;

		// Fresh lists are built and assigned to Globals further down, e.g. a newStringList of "A"
		// and "B" becomes a newList of two DicEntry objects built from those strings.
		newList = new List<DicEntry>();
		foreach (string item in newStringList) {
			newList.Add(new DicEntry(item));
		}
		unlockedList = new List<DicEntry>();
		foreach (string item in unlockedStringList) {
			unlockedList.Add(new DicEntry(item));
		}
		availableUpgradesList = new List<DicEntry>();
		foreach (string item in availableUpgrades) {
			availableUpgradesList.Add(new DicEntry(item));
		}
		// These Globals lists are cleared and refilled in place rather than replaced.
		Globals["BoughtHats"].l.Clear();
		foreach (string item in boughtHats) {
			Globals["BoughtHats"].l.Add(new DicEntry(item));
		}
		Globals["ForcedSideKickList"].l.Clear();
		foreach (string item in forcedSideKickList) {
			Globals["ForcedSideKickList"].l.Add(new DicEntry(item));
		}
		Globals["ForcedVehicleList"].l.Clear();
		foreach (string item in forcedVehicleList) {
			Globals["ForcedVehicleList"].l.Add(new DicEntry(item));
		}
		Globals["RiddenSidekicksAndVehicles"].l.Clear();
		foreach (string item in riddenSidekicksAndVehicles) {
			Globals["RiddenSidekicksAndVehicles"].l.Add(new DicEntry(item));
		}
		Globals["ObtainedFruits"].l.Clear();
		foreach (string item in obtainedFruits) {
			Globals["ObtainedFruits"].l.Add(new DicEntry(item));
		}
		OverrideList = new List<DicEntry>();
		foreach (string item in overrideStringList) {
			OverrideList.Add(new DicEntry(item));
		}
		// InterfaceText gets a new list instead of the existing one being cleared.
		Globals["InterfaceText"].l = new List<DicEntry>();
		foreach (string item in interfaceStringlist) {
			Globals["InterfaceText"].l.Add(new DicEntry(item));
		}
		// These four entries are replaced by the lists just built, so earlier references to the
		// old Globals lists no longer see updates.
		Globals["OverrideList"].l = OverrideList;
		Globals["UnlockedList"].l = unlockedList;
		Globals["NewList"].l = newList;
		Globals["AvailableUpgrade"].l = availableUpgradesList;
		
		Globals["BestDistance"].i = player.bestDistance;
		// Chained assignment: a player.starPieces of 12 sets both starPiece and Globals
		// "StarPiece" to 12.
		Globals["StarPiece"].i = starPiece = player.starPieces;
		Globals["MiniStarPiece"].i = miniStarPiece = player.starMiniPieces;
		
		Globals["SideKick"].s = sidekickSetting;
		Globals["HatSetting"].s = hatSetting;
		Globals["GadgetSetting"].s = gadgetSetting;
		Globals["BoostSetting"].s = boostSetting;
		
		// Keeps the stored currency by default; only when the player has a playerScript and
		// ResetSaveData is not true is the script's currency used instead.
		pCurrency = Globals["Currency"].d;
		if (player.playerScript != null && Globals["ResetSaveData"].b != true) {
			pCurrency = player.playerScript.getCurrency();
		}
		Globals["Currency"].d = pCurrency;
		
		pTotalCurrency = Globals["TotalCurrency"].d;
		// Same rule as the currency above: with ResetSaveData set, the stored total is written
		// back unchanged.
		if (player.playerScript != null && Globals["ResetSaveData"].b != true) {
			pTotalCurrency = player.playerScript.getTotalCurrency();
		}
		Globals["TotalCurrency"].d = pTotalCurrency;
		
		// Copied directly from the static flag, with no check on the player.
		Globals["BoughtAnythingWithMoney"].b = boughtAnythingWithMoney;
	}
}
