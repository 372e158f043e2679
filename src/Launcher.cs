using UnityEngine;

/// <summary>
/// The component of the "Loading" scene. The first time it reads the data and the save, starts the game data and
/// creates the persistent objects; every time it then loads the "Level" scene (LevelScript.NextLevel comes back here).
/// </summary>
public class Launcher : MonoBehaviour {

	void Start () {
		// The persistent audio manager outlives every scene, so its absence marks the first pass.
		if (Scripts.audioManager == null) {
			StartApplication();
		} else {
			// Back from LevelScript.NextLevel: the new level's bundle takes the place of the last one's.
			Data.requiredBundles.RemoveAll(tEntry => tEntry.group == "Levels");
			Data.requiredBundles.Add(new BundleEntry("Levels", "Level" + Data.level));
		}
		Application.LoadLevel("Level");
	}

	void StartApplication () {
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			Data.platform = "iOS";
		} else if (Application.platform == RuntimePlatform.Android) {
			Data.platform = "Android";
		} else {
			Data.platform = "PC";
		}

		Data.LoadShared();
		UserData.Load();

		GameData.Init();
		GameData.CopyFromGlobalsToGameData();

		GameObject audioObject = new GameObject("AudioManager");
		audioObject.AddComponent<AudioManager>();

		// Kept off the audio manager's object: a later listener in the same process destroys its whole object.
		new GameObject("FlurryAnalyticsListener").AddComponent<FlurryAnalyticsListener>();

		// GameData.Start asks for the bundles of the scene that follows.
		Data.scene = "Level";
		GameData.Start();
		GameData.Init2();
	}
}
