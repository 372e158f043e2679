using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keys and on-screen buttons: each configured action reads 1 while its key is held. The left button
/// is jump and the right one dash ("Action"); switched controls swap jump and dash on keys and buttons
/// alike.
/// </summary>
public class KeyboardInputGetter : InputGetter {

	Dictionary<string, string> pKeys;
	Dictionary<string, float> pValues;

	public KeyboardInputGetter(Dictionary<string, DicEntry> anInputParameters) {
		pKeys = new Dictionary<string, string>();
		pValues = new Dictionary<string, float>();
		foreach(KeyValuePair<string, DicEntry> pair in anInputParameters) {
			// "Type" describes the getter itself and is not an action.
			if(pair.Key == "Type") {
				continue;
			}
			pKeys.Add(pair.Key, pair.Value.s);
			pValues.Add(pair.Key, 0f);
		}
	}

	string Switched(string anAction) {
		if(!GameData.switchControls) {
			return anAction;
		}
		if(anAction == "Jump") {
			return "Action";
		}
		if(anAction == "Action") {
			return "Jump";
		}
		return anAction;
	}

	public override void UpdateInput() {
		foreach(string tAction in pKeys.Keys) {
			string tKeyAction = Switched(tAction);
			bool tHeld = pKeys.ContainsKey(tKeyAction) && Input.GetKey(pKeys[tKeyAction]);
			if(tAction == Switched("Jump") && Scripts.interfaceScript.leftButtonHeldHACK) {
				tHeld = true;
			}
			if(tAction == Switched("Action") && Scripts.interfaceScript.rightButtonHeldHACK) {
				tHeld = true;
			}
			pValues[tAction] = tHeld ? 1f : 0f;
		}
	}

	public override float GetAction(string anAction) {
		if(pValues.ContainsKey(anAction)) {
			return pValues[anAction];
		}
		return 0f;
	}
}
