using UnityEngine;

/// <summary>
/// The main menu, on the "Menu" object of the level scene. The interface hides the menu panels and starts
/// the level itself; starting the game here marks the scene as a level again, as InterfaceScript.QuitGame
/// marks it "Menu" on the way back, so there is nothing to undo on the next return.
/// </summary>
public class MenuScript : MonoBehaviour {

	void Awake() {
		Scripts.menuScript = this;
	}

	public void StartGame() {
		Data.scene = "Level";
	}
}
