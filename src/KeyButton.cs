using UnityEngine;

/// <summary>
/// Emulates a UIButton's functionality when hotkey is pressed
/// </summary>
public class KeyButton : MonoBehaviour {
	
	InterfaceScript interfaceScript;
	public string key = "space";

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Fires on key release, and only when this object has a UIButtonMessage. The Interface
		// object is looked up again on each press.
		if( Input.GetKeyUp(key) && gameObject.GetComponent<UIButtonMessage>() ){
			Debug.Log("Keybutton: " + name);
			interfaceScript = GameObject.Find("Interface").GetComponent<InterfaceScript>();
			interfaceScript.OnButton(gameObject);
		}
	}
}
