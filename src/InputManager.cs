using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reads the player's input once a frame and passes it on to the player (Shared "Input" settings): keys
/// and the on-screen buttons everywhere, gestures as well on touch devices, where the interface shows
/// those buttons.
/// </summary>
public class InputManager {

	List<InputGetter> pGetters = new List<InputGetter>();

	public InputManager() {
		pGetters.Add(new KeyboardInputGetter(Data.Shared["Input"].d["Keyboard"].d));
		if(Data.platform == "iOS" || Data.platform == "Android") {
			pGetters.Add(new TouchInputGetter(Data.Shared["Input"].d["Touch"].d));
		}
	}

	float GetAction(string anAction) {
		float tValue = 0f;
		foreach(InputGetter tGetter in pGetters) {
			tValue = Mathf.Max(tValue, tGetter.GetAction(anAction));
		}
		return tValue;
	}

	/// <summary>
	/// Fills the player's input and the controller's current and previous flags, which the controller
	/// passes on to the running player script.
	/// </summary>
	public void UpdateInput() {
		foreach(InputGetter tGetter in pGetters) {
			tGetter.UpdateInput();
		}

		float tJump = GetAction("Jump");
		float tAction = GetAction("Action");
		GameData.player.input["Jump"] = tJump;
		GameData.player.input["Action"] = tAction;
		GameData.player.input["DebugLongTap"] = GetAction("DebugLongTap");

		PlayerController tPlayer = GameData.player.playerScript;
		tPlayer.pPrevJump = tPlayer.pUpdateJump;
		tPlayer.pUpdateJump = tJump > 0f;
		tPlayer.pPrevAction = tPlayer.pUpdateAction;
		tPlayer.pUpdateAction = tAction > 0f;
		tPlayer.HandleInput();
	}
}
