using UnityEngine;

/// <summary>
/// Reads the player's input once a frame and passes it on to the player: gestures on touch devices,
/// keys and the on-screen buttons on PC (Shared "Input" settings).
/// </summary>
public class InputManager {

	InputGetter pGetter;

	public InputManager() {
		if(Data.platform == "iOS" || Data.platform == "Android") {
			pGetter = new TouchInputGetter(Data.Shared["Input"].d["Touch"].d);
			// LevelScript turns gestures on only when usesTouch was set before, which the getter
			// above does for the first time.
			Options.EnableTouch();
		} else {
			pGetter = new KeyboardInputGetter(Data.Shared["Input"].d["Keyboard"].d);
		}
	}

	/// <summary>
	/// Fills the player's input and the controller's current and previous flags, which the controller
	/// passes on to the running player script.
	/// </summary>
	public void UpdateInput() {
		pGetter.UpdateInput();

		float tJump = pGetter.GetAction("Jump");
		float tAction = pGetter.GetAction("Action");
		GameData.player.input["Jump"] = tJump;
		GameData.player.input["Action"] = tAction;
		GameData.player.input["DebugLongTap"] = pGetter.GetAction("DebugLongTap");

		PlayerController tPlayer = GameData.player.playerScript;
		tPlayer.pPrevJump = tPlayer.pUpdateJump;
		tPlayer.pUpdateJump = tJump > 0f;
		tPlayer.pPrevAction = tPlayer.pUpdateAction;
		tPlayer.pUpdateAction = tAction > 0f;
		tPlayer.HandleInput();
	}
}
