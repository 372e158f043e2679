/*
 * Runs the main menu. OnMenuPanel activates the children, shows awardGames for one branding only,
 * and starts MenuSequence. That sequence plays the menu music and logo sound, waits, shows an
 * interstitial on later plays, then reveals the buttons and the options panel. Update shows the
 * new-item icon while newStringList has entries.
 */
using UnityEngine;
using System.Collections;

public class MenuPanel : MonoBehaviour {
	
	public GameObject   menuPanel;
    public GameObject   logo;
    public GameObject   awardGames;
    
	
	public GameObject   menuButtons;
    
	public InterfaceScript interfaceScript;

    private bool pSound;
	public GameObject	pNewIcon;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		
		if (GameData.newStringList.Count>0) {
			pNewIcon.SetActive (true);
		} else {
			pNewIcon.SetActive (false);
		}

	}
	
	IEnumerator MenuSequence()
	{	
        if (!pSound)
        {
            Scripts.audioManager.PlayMusic("Menu", Data.Shared["Misc"].d["MusicVolume"].f, -1);
        }

        if (!pSound)
        {
            Scripts.audioManager.PlaySFX("Interface/Logo");
        }

		yield return new WaitForSeconds(0.5f);

		// With more than one play recorded, the interstitial is requested and an extra 0.3 seconds
		// passes before the buttons appear.
		if(GameData.numPlays > 1)
		{
			ChartBoostScript.ShowInterstitial("StartFromDesk");
			yield return new WaitForSeconds(0.3f);
		}
		menuButtons.SetActive (true);
		interfaceScript.optionsPanel.SetActive( true );

        // The flag is set only after the waits, and from then on later sequences skip the music
        // and logo sound.
        pSound = true;
	}
	
	public void Reset()
	{
		
	}
	
	public void OnMenuPanel()
	{
		GenericFunctionsScript.SetChildrenActive(gameObject, true);
        awardGames.SetActive(GameData.branding == "Norronor");
		StartCoroutine (MenuSequence ());
	}
	public void OutMenuPanel()
	{
		gameObject.SetActive(true);
		GenericFunctionsScript.ResetAnimations(gameObject);
	}
	
}
