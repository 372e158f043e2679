using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Medal progress, kept in GameData.medalProgression (saved with the Globals):
/// {"<id>":{"Progress":n,"Goal":n,"Awarded":bool}}.
/// </summary>
public class MedalsManager {

	private Dictionary<string, DicEntry> pMedals;

	public MedalsManager() {
		pMedals = GameData.medalProgression;
	}

	// Adds to the medal's progress and awards it once the goal is reached.
	public void UpdateMedal(int aMedalId, int anAmount) {
		string tKey = aMedalId.ToString();
		if(!pMedals.ContainsKey(tKey)) {
			Debug.LogWarning("No medal " + tKey);
			return;
		}
		Dictionary<string, DicEntry> tMedal = pMedals[tKey].d;
		if(tMedal["Awarded"].b) {
			return;
		}
		tMedal["Progress"].i += anAmount;
		if(tMedal["Progress"].i >= tMedal["Goal"].i) {
			tMedal["Awarded"].b = true;
			Debug.Log("Medal awarded: " + tKey);
			if(Data.platform == "iOS") {
				iOSGameCenter.ReportAchievement(aMedalId);
			}
			Scripts.interfaceScript.interfacePanelScript.AwardTrophy(aMedalId);
		}
	}
}
