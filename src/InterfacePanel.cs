/*
 * Drives the in-game HUD: it holds the fruit, distance and star-piece counters, a sidekick pickup
 * banner animated by three scale tweens, a row of per-fruit stack icons created on first use, and
 * the dash/jump descriptions for the current mover. Awake zeroes the labels, hides the sidekick
 * and star-piece groups, and caches the banner tweens from children of SideKick. SetPickup and
 * hideSideKick both depend on those cached tweens. Start waits one second and then raises
 * interfaceActive. pPickupList is shared by updateScore, CreatePickup and resetInterfaceScore.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InterfacePanel : MonoBehaviour {
	
	public InterfaceScript interfaceScript;
	public bool interfaceActive=false;

	public GameObject	Fruit;
	public GameObject	Score;

	public GameObject   SideKick;

	public GameObject   StarPieces;
	
	public GameObject   interfacePanel;
	
	public UILabel      fruitLabel;
	public UILabel      distanceLabel;
	
	public UILabel      starPieceLabel;
	public UISprite     starPieceSprite;
	
	public Localization localization;
	
	public UISprite     SpriteBar;
	public UISprite     SpriteBarBackground;
	public UISprite     SpriteIcon;
	public UISprite     SpriteWindow;
	public UISprite     SpriteWindowBackground;
	public UILabel      SpriteLabel;
	
	public GameObject   Fruit1Anchor;
	public GameObject   Fruit2Anchor;

	public GameObject   DescriptionAnchor;

	public GameObject	DashIcon;
	public GameObject	JumpIcon;
	public UILabel		DashText;
	public UILabel		JumpText;

	TweenScale			pBarObject;
	TweenScale			pPickup;
	TweenScale			pWindow;

	/// <summary>
	/// Maps the name passed to updateScore to its icon instance. Its Count, taken before the new
	/// entry is added, decides where the next icon is placed.
	/// </summary>
	Dictionary <string, GameObject> pPickupList;

	// Use this for initialization
	void Awake ()
	{
		localization = GameObject.Find("Localization").GetComponent<Localization>();
		fruitLabel.text = "0";
		distanceLabel.text = "0";
		starPieceLabel.text = "0";
		Score.SetActive( true );

		SideKick.SetActive(false);

		StarPieces.SetActive(false);
	
		pPickupList = new Dictionary<string, GameObject> ();

		// The children must exist under SideKick, because these cached tweens are played in
		// SetPickup and reset in hideSideKick.
		pBarObject 	= GenericFunctionsScript.FindChild(SideKick, "InterfaceBarObject").GetComponent<TweenScale>();
		pPickup 	= GenericFunctionsScript.FindChild(SideKick, "InterfacePickupObject").GetComponent<TweenScale>();
		pWindow 	= GenericFunctionsScript.FindChild(SideKick, "InterfaceWindowObject").GetComponent<TweenScale>();
	}
	
	void Start ()
	{
		OnInterfacePanel ();
	}
	
	public void OnInterfacePanel()
	{
		StartCoroutine(InterfaceSequence());
	}
	
	public IEnumerator InterfaceSequence()
	{
		yield return new WaitForSeconds(1.0f);
		InterfaceActive(true);
	}

	public void InterfaceActive(bool i)
	{

		Debug.Log ("InterfaceActive set to: " + i);
		interfaceActive= i;
	}

	 
	public void PickUp(string pickUp, string aType)
	{
		SetPickup (pickUp, aType);
	}
	
	public void SetPickup (string aPickupName, string aType)
	{
		Debug.Log ("PickUp called: " + aPickupName);
		// The lookup key is "Pickup" + type + name + "Text". For example, type "A" with name "B"
		// reads key "PickupABText", sets the bar sprites to "BarA", the icon to "IconAB" and both
		// window sprites to "BackgroundA".
		string DescriptionText	= localization.Get ("Pickup" + aType + aPickupName + "Text");
		Debug.Log ("Pickup" + aType + aPickupName + "Text");
		string IconName			= aType;
		string BarName 			= aType + aPickupName;
		string WindowName		= aType;
		string WindowBackName	= aType;

	    SpriteBar.spriteName			= "Bar" + WindowName;
		SpriteBarBackground.spriteName	= "Bar" + WindowName;
		SpriteIcon.spriteName			= "Icon" + BarName;
		SpriteWindow.spriteName			= "Background" + WindowBackName;
		SpriteWindowBackground.spriteName	= "Background" + WindowBackName;
		SpriteLabel.text				= DescriptionText;

		// Plays all three banner tweens forward. hideSideKick resets them so the next pickup
		// animates from the start again.
		pBarObject.Play (true);
		pPickup.Play (true);
		pWindow.Play (true);
	}

	public GameObject CreatePickup(string aType)
	{
		GameObject PickUp = Instantiate(Fruit) as GameObject;
		if (PickUp == null) {
			return null;
		}
		
		// Setting transform.parent keeps the world transform, which changes the local values. This
		// is why scale is set again after reparenting.
		PickUp.transform.localPosition = new Vector3(0,0,0);
		PickUp.transform.localScale = new Vector3 (1, 1, 1);
		// The first eight icons go under Fruit1Anchor and later ones under Fruit2Anchor, spaced 70
		// units apart with z equal to the count. For example, a count of 9 places the icon under
		// Fruit2Anchor at (70, 0, 9).
		if (pPickupList.Count<8) {
			PickUp.transform.parent = Fruit1Anchor.transform;
			PickUp.transform.localPosition = new Vector3(pPickupList.Count*70, 0, pPickupList.Count);
		} else {
			PickUp.transform.parent = Fruit2Anchor.transform;
			PickUp.transform.localPosition = new Vector3((pPickupList.Count-8)*70, 0, pPickupList.Count);
		}

		PickUp.transform.localScale = new Vector3 (1, 1, 1);
		PickUp.SetActive(true);
		
		// The Fruit template must contain children with these names, because their sprite and
		// label components are read directly.
		Transform icon = PickUp.transform.FindChild("InterfaceFruitIcon");
		Transform stack = PickUp.transform.FindChild("InterfaceFruitStack");
		icon.GetComponent<UISprite>().spriteName = "FruitIcon" + aType ;
		stack.GetComponent<UILabel>().text = "0";
		
		PickUp.name = "InterfaceFruitIcon" + aType;
		
		return PickUp;
	}

	public void updateDistance()
	{
		// Shows the player's distance followed by the localized text from "InterfaceDistanceText".
		distanceLabel.text = GameData.player.distance + localization.Get("InterfaceDistanceText");
	}

	public void updateScore(string aName, int aAmount)
	{
		// The first amount for a name creates its icon. Later calls reuse the stored icon and only
		// overwrite its stack label with aAmount.
		if (!pPickupList.ContainsKey (aName)) {
			
			GameObject NewPickup = CreatePickup(aName);
			pPickupList[aName] = NewPickup; }
		
		Transform foundFruit = pPickupList[aName].transform.FindChild("InterfaceFruitStack");
		foundFruit.GetComponent<UILabel>().text = aAmount.ToString();
	}

	public void resetInterfaceScore()
	{
		GameObject Pickup = null;
		// Destroys every icon and then replaces the dictionary. The next icon therefore starts
		// again at position 0 under Fruit1Anchor.
		foreach(KeyValuePair <string, GameObject> pair in pPickupList)
		{
			Pickup = pair.Value;
			Destroy (Pickup);
		}
		
		pPickupList = new Dictionary<string, GameObject> ();
	}

	public void showSideKick ()
	{
		SideKick.SetActive (true);
	}

	public void hideSideKick ()
	{
		SideKick.SetActive (false);
		// Rewinds the banner tweens while they are hidden. If playerScript still reports the
		// sidekick as active, the mover description is then refreshed.
		pBarObject.Reset();
		pPickup.Reset();
		pWindow.Reset();

		if (GameData.player.playerScript.isSideKickActive ()) {
			SetDescription();
		}
	}

	public void showStarPiece ()
	{
		StarPieces.SetActive (true);
	}
	
	public void hideStarPiece ()
	{
		StarPieces.SetActive (false);
	}

	public void AwardTrophy(int medalNumber){
	}

	public void updateStarPiece(string aNumber)
	{
		starPieceSprite.spriteName = "StarPieces" + aNumber ;
	}

	public void updateStarPieceLabel(string aNumber)
	{
		starPieceLabel.text = aNumber;
	}

	public void ResetDescription()
	{
		// Iterating a Transform visits only direct children, so deeper descendants are reached
		// only if ResetAnimations itself handles them.
		GenericFunctionsScript.ResetAnimations (DescriptionAnchor);
		foreach(Transform t in DescriptionAnchor.transform)
			GenericFunctionsScript.ResetAnimations (t.gameObject);
	}

	public	void SetDescription()
	{
		bool isNewMover =false;
		string aMoverName=string.Empty;
		// The mover is the SideKickSetting while the sidekick is active, otherwise "Rhino". It
		// counts as new only when it is in interfaceCheckList but not yet in interfaceStringlist,
		// and only then are the description texts filled and the anchor shown.
		if (GameData.player.playerScript != null) {
			aMoverName = GameData.player.playerScript.isSideKickActive ()
				? GameData.player.playerScript.SideKickSetting
					: "Rhino";
			if(!GameData.interfaceStringlist.Contains (aMoverName) && GameData.interfaceCheckList.Contains (aMoverName))
			{
				isNewMover=true;
			}
		}

					
		if(isNewMover)
		{
			string DashDescriptionText	= localization.Get ("Interface" + aMoverName + "DashText");
			string JumpDescriptionText	= localization.Get ("Interface" + aMoverName + "JumpText");
			GenericFunctionsScript.SetChildrenActive(DescriptionAnchor, true);
			DescriptionAnchor.SetActive (true);
			DashText.text = DashDescriptionText;
			JumpText.text = JumpDescriptionText;
		}
	}

	public void UpdateDescription()
	{
		// Unlike SetDescription, this skips the new-mover test and leaves DescriptionAnchor's
		// visibility untouched; it only rewrites the two labels from the keys "Interface" + mover
		// + "DashText" and "JumpText".
		string aMoverName = GameData.player.playerScript.isSideKickActive ()
			? GameData.player.playerScript.SideKickSetting
				: "Rhino";
		string DashDescriptionText	= localization.Get ("Interface" + aMoverName + "DashText");
		string JumpDescriptionText	= localization.Get ("Interface" + aMoverName + "JumpText");
		DashText.text = DashDescriptionText;
		JumpText.text = JumpDescriptionText;


	}
}
