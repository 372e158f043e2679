using UnityEngine;

public class HowToPlayPanel : MonoBehaviour {

	public InterfaceScript interfaceScript;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		// Space acts as the continue button, using the same handler as a click.
		if (Input.GetKeyDown (KeyCode.Space)) {
			interfaceScript.OnButton("HelpBackButton");
		}
	}
}
