using UnityEngine;

/// <summary>
/// Holds only the interface link and the active flag; its methods have empty bodies.
/// </summary>
public class InventoryPanel : MonoBehaviour {
	
	public InterfaceScript interfaceScript;
	public bool interfaceActive=false;

	// Use this for initialization
	void Awake ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{


	}
	
	public void UpdateDistance()
	{
	}
}
