using UnityEngine;
using System.Collections.Generic;

/**
* If DebugOverride startup is set to default, this should do nothing. Set Startup to Menu or Interface to fake starting up the application.
*/
public class DebugOverride : MonoBehaviour {

	public string startUp;
	public GameObject myInterface;
	public GameObject myCamera;
	public GameObject myAnchor;
	public GameObject myInterfacePanel;
	public GameObject myMenu;
	public Transform parent;
	public GameObject medalPrefab;

	private static Dictionary<string, int> ap;

	void Start () {
		// Any other value, including null, matches no case, so the scene is left as authored.
		switch (startUp) {
		case "Menu":
			myInterface.gameObject.SetActive (false);
			// The script is enabled here while its object is inactive; the Interface case disables
			// it.
			myInterface.GetComponent<InterfaceScript>().enabled=true;
			myMenu.gameObject.SetActive (true);
			// Needs children named exactly "Camera" and "Localization", or this throws.
			myMenu.transform.Find ("Camera").gameObject.SetActive (true);
			myMenu.transform.Find ("Localization").gameObject.SetActive (true);
			break;
		case "Interface":
			myMenu.gameObject.SetActive (false);
			myInterface.gameObject.SetActive (true);
			myInterface.GetComponent<InterfaceScript>().enabled=false;

			myCamera.gameObject.SetActive (true);
			myAnchor.gameObject.SetActive (true);
			myInterfacePanel.gameObject.SetActive (true);

			myInterface.transform.Find ("Localization").gameObject.SetActive (true);
			
			parent = myInterfacePanel.GetComponent<Transform> ();
			break;
		}
	}
	
	
	// Update is called once per frame
	void Update () {
	
	}
}
