using UnityEngine;

public class InventoryFruitPanel : MonoBehaviour {
	
	public InterfaceScript interfaceScript;
	public bool interfaceActive=false;


	public Localization localization;

	// Use this for initialization
	void Awake ()
	{
		// Needs a scene object named "Localization"; Awake fails if it is absent.
		localization = GameObject.Find("Localization").GetComponent<Localization>();
	}
	
	// Update is called once per frame
	void Update ()
	{

	}
	
	public void UpdateDistance()
	{
	}
}
