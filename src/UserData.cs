using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The save: Globals (defaults from Data/Globals.json, overridden by Save.json in the persistent
/// folder) and the option flags music, sfx and highDetails.
/// </summary>
public static class UserData
{
	static string SavePath {
		get { return Path.Combine(Application.persistentDataPath, "Save.json"); }
	}

	/// <summary>
	/// Must run before GameData.Init, which keeps the Globals reference.
	/// </summary>
	public static void Load() {
		LoadDefaults();
		if (!File.Exists(SavePath)) {
			return;
		}
		Dictionary<string, DicEntry> save = DicEntry.LoadFile(SavePath);
		Dictionary<string, DicEntry> globals = Data.GetGlobals();
		if (save.ContainsKey("Globals")) {
			foreach (KeyValuePair<string, DicEntry> pair in save["Globals"].d) {
				globals[pair.Key] = pair.Value;
			}
		}
		if (save.ContainsKey("music")) {
			Data.music = save["music"].b;
		}
		if (save.ContainsKey("sfx")) {
			Data.sfx = save["sfx"].b;
		}
		if (save.ContainsKey("highDetails")) {
			Data.highDetails = save["highDetails"].b;
		}
	}

	public static void Save() {
		GameData.CopyFromGameDataToGlobals();
		Directory.CreateDirectory(Application.persistentDataPath);
		using (FileStream stream = File.Create(SavePath)) {
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true })) {
				writer.WriteStartObject();
				writer.WritePropertyName("Globals");
				new DicEntry(Data.GetGlobals()).WriteJson(writer);
				writer.WriteBoolean("music", Data.music);
				writer.WriteBoolean("sfx", Data.sfx);
				writer.WriteBoolean("highDetails", Data.highDetails);
				writer.WriteEndObject();
			}
		}
	}

	public static void Reset() {
		if (File.Exists(SavePath)) {
			File.Delete(SavePath);
		}
		LoadDefaults();
		GameData.CopyFromGlobalsToGameData();
		// The running session keeps its own star pieces and purse, which the next Save would write back.
		GameData.player.starPieces = GameData.starPiece;
		GameData.player.starMiniPieces = GameData.miniStarPiece;
		if (GameData.player.playerScript != null) {
			GameData.player.playerScript.ResetMoney();
		}
	}

	static void LoadDefaults() {
		Dictionary<string, DicEntry> globals = Data.GetGlobals();
		globals.Clear();
		foreach (KeyValuePair<string, DicEntry> pair in DicEntry.LoadFile(Path.Combine(Application.dataPath, "Data", "Globals.json"))) {
			globals[pair.Key] = pair.Value;
		}
	}
}
