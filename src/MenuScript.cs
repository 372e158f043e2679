using UnityEngine;

/// <summary>
/// The main menu's presentation, on the "Menu" object. StartGame leaves it for the run; nothing calls
/// back when the player returns to the menu, so the return is noticed here and the menu shown again.
/// </summary>
public class MenuScript : MonoBehaviour {

	private bool pInGame;

	void Awake() {
		Scripts.menuScript = this;
	}

	void Update() {
		if(pInGame && Data.menuScene == "Menu") {
			pInGame = false;
			GenericFunctionsScript.SetChildrenActive(gameObject, true);
		}
	}

	public void StartGame() {
		pInGame = true;
		Data.scene = "Level";
		GenericFunctionsScript.SetChildrenActive(gameObject, false);
	}
}
