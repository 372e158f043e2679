/*
 * Handles the pause screen. Pressing Space in any frame sends "ContinueButton" to interfaceScript,
 * as if that button were clicked. Awake caches the Localization component found by object name.
 * OnPausePanel only logs.
 */
using UnityEngine;

public class PausePanel : MonoBehaviour {
	
	public InterfaceScript interfaceScript;
	
	public GameObject   pauseBackground;
	public GameObject   pauseHeader;
	public GameObject   pauseButtons;

	public UILabel		pauseText1;
	public UILabel		pauseText2;
	
	public InterfacePanel interfacepanel;

	private Localization localization;
	
	// Use this for initialization
	void Awake ()
	{
		localization = GameObject.Find("Localization").GetComponent<Localization>();

	}
	
	void Start ()
	{
	}

	void Update()
	{
		if (Input.GetKeyDown (KeyCode.Space))
		{
			Debug.Log ("Test");
			interfaceScript.OnButton("ContinueButton");
		}
	}

	public void OnPausePanel()
	{
		Debug.Log ("On pause panel called");
	}
	private void PauseSequence()
	{
	}
}
