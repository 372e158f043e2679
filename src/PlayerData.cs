using System.Collections.Generic;

/// <summary>
/// Run state of one profile. The constructor registers the profile in GameData.playerList.
/// </summary>
public class PlayerData
{
	public string name;
	public PlayerController playerScript;
	// Action name ("Jump", "Action", ...) to its current value, above 0 while triggered.
	public Dictionary<string, float> input = new Dictionary<string, float>();

	public int distance;
	public int bestDistance;
	public int score;
	public int starPieces;
	public int starMiniPieces;

	public int sidekickStartdist;
	public bool sidekickActive;
	public bool usedSidekickThisRun;
	public bool passed2500Meters;
	public bool passed3000Meters;
	public bool passed5000Meters;

	public PlayerData(string aName) {
		name = aName;
		GameData.playerList.Add(this);
	}

	public void NextLevel() {
		ResetRun();
	}

	public void RetryLevel() {
		ResetRun();
	}

	public void QuitLevel() {
		ResetRun();
	}

	void ResetRun() {
		distance = 0;
		score = 0;
		passed2500Meters = false;
		passed3000Meters = false;
		passed5000Meters = false;
		usedSidekickThisRun = false;
		sidekickStartdist = 0;
		sidekickActive = false;
	}
}
