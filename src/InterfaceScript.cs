using UnityEngine;
using System.Collections; 
using System.Collections.Generic;

public class InterfaceScript : MonoBehaviour {

	/// <summary>
	/// Reassigned by a scene lookup in Awake and again on every Update. gotoWebsite and
	/// UpdateInterfaceButtons use it to turn keys into text.
	/// </summary>
	public Localization localization;

	/// <summary>
	/// Makes sure shopScript.SetShop runs once in total, whichever of startScene, StartGame or
	/// showShop reaches it first.
	/// </summary>
	private bool ShopInit = false;
	public GameObject interfaceRoot;
	public GameObject interfaceCamera;
	public GameObject interfaceAnchor;

	public Branding 	brandingScript;
	public GameObject 	brandingPanel;
	public GameObject 	brandingButton;

	public GameObject 	buyPanel;
	public GameObject 	confirmationPanel;
	public GameObject 	controlsPanel;
	public GameObject 	creditsPanel;
	public GameObject	gameOverPanel;
	public GameObject 	interfacePanel;
	public InterfacePanel interfacePanelScript;

	public GameObject	interfaceLeftButtonText;
	public GameObject	interfaceRightButtonText;
	public GameObject	interfaceSwitchButton;
	
	public PausePanel	pauseScript;
	public ResultPanelScript resultPanelScript;
	public ShopPanel	shopScript;

	public MenuPanel	menuScript;
	public GameObject 	menuPanel;
	public GameObject	menuLeaderboardsButton;
	public GameObject 	menuFacebookButton;
	public GameObject	helppanel;
	public GameObject    optionsPanel;
	public GameObject 	inventoryPanel;
	public GameObject 	inventoryFruitPanel;
	public GameObject 	resultsPanel;
	public GameObject	submitScoreButton;
	public GameObject	gameCenterButton;
	public GameObject 	overlayPanel;
	public GameObject	pausePanel;

	public GameObject 	shopPanel;
	public GameObject 	shopBuyButton;

	public GameObject	splashPanel;

	public GameObject itemPanel;
	public GameObject itemSidekickPanel;
	public GameObject itemGadgetPanel;
	public GameObject itemUpgradePanel;
	public GameObject itemHatPanel;

	/// <summary>
	/// Holds the full button name of the shop item picked through the default branch of OnButton,
	/// and is passed unchanged to shopScript.BuyItem. While it is empty, SelectItem skips the
	/// DeSelectItem call.
	/// </summary>
	public string pSelectedItem = string.Empty;
	/// <summary>
	/// Written only by ShowConfirm, as "Pause", "Results", "Menu" or empty. HideConfirm reopens a
	/// panel only for "Pause" or "Results". For "Menu" or empty it just closes the confirmation.
	/// </summary>
	public string pLastPanel = string.Empty;
	/// <summary>
	/// Set to true by PauseButton before the level script is asked to pause.
	/// </summary>
	public static bool pauseMenuHowTo = false;
	public static bool unlockedItem = false;

	public UISprite invertMouseToggleButtonSprite;
	public bool lowHealth = false;

	public GameObject controlsButtons;

	// These can be used to go back to the right panel from controls
	private GameObject controlsOriginPanel;
	private GameObject confirmationOriginPanel;

	/// <summary>
	/// Its sprite name is built as "StarPieces" followed by the mini-piece count, so a count of 3
	/// selects "StarPieces3".
	/// </summary>
	public UISprite InventoryStarMiniPieces;
	public UILabel InventoryStarPiecesLabel;
	public static bool howToPlayPause = false;

	/// <summary>
	/// Turns on the UI camera and anchor, then registers this instance in Scripts.interfaceScript.
	/// It then sets the help and control anchors for keys or touch from Data.platform. Any platform
	/// string other than "PC" takes the touch branch. The last step, UpdateInterfaceSize, scales
	/// the panels and records the screen size that Update compares against.
	/// </summary>
	void Awake () {
		
		interfaceCamera.gameObject.SetActive (true);
		interfaceAnchor.gameObject.SetActive (true);
		
		localization = GameObject.Find ("Localization").GetComponent<Localization> ();
		
		Scripts.interfaceScript = this;
		
		controlsOriginPanel = menuPanel;

		Debug.Log ("Platform is: " + Data.platform);

		if (Data.platform == "PC") {
			HelpInfoKeys.SetActive(true);
			HelpInfoTouch.SetActive(false);
			InterfaceControlsKeysAnchor.SetActive(true);
			InterfaceControlsTouchAnchor.SetActive(false);
			brandingButton.SetActive (true);
			menuLeaderboardsButton.SetActive (false);
			// On PC the social button and the submit-score button exclude each other, and one
			// branding comparison decides which one shows.
			menuFacebookButton.SetActive (GameData.branding != "Norronor");
			submitScoreButton.SetActive (GameData.branding == "Norronor");
			gameCenterButton.SetActive (false);
			shopBuyButton.SetActive (false);
		} else {
			HelpInfoKeys.SetActive(false);
			HelpInfoTouch.SetActive(true);
			InterfaceControlsKeysAnchor.SetActive(false);
			InterfaceControlsTouchAnchor.SetActive(true);
			brandingButton.SetActive (false);
			menuLeaderboardsButton.SetActive (false);
			menuFacebookButton.SetActive (true);
			submitScoreButton.SetActive (false);
			// In the touch branch, the achievements button shows only when the platform string is
			// exactly "iOS".
			gameCenterButton.SetActive (Data.platform == "iOS");
			shopBuyButton.SetActive (true);
		}
		
		UpdateInterfaceSize ();
	}

	void Start () {
		Debug.Log ("Scene is: " + Data.scene);
	}
	
	// Initializing of scene, received by launcher
	public void startScene () {

		if (!ShopInit)
			shopScript.SetShop();
		ShopInit=true;

		InventoryStarPiecesLabel.text = GameData.player.starPieces.ToString();

		// Disable all panels
		inventoryPanel.SetActive (false);
		inventoryFruitPanel.SetActive (false);
		resultsPanel.SetActive (false);
		interfacePanel.SetActive (false);
		brandingPanel.SetActive (false);
		shopPanel.SetActive (false);
		menuPanel.SetActive (false);
		itemPanel.SetActive (false);

		Debug.Log("startScene:" + Data.menuScene);
		if( Data.menuScene == "Menu" ) {
			Debug.Log("First run is: " + Data.firstRun);

			// This only ever sets splash to true. A true left from an earlier call survives until
			// the splash is actually shown.
			if (GameData.branding == "QuavaBex" || GameData.branding.Contains("BeldeRo") || GameData.branding.Contains("SelriVo")) {
				splash = true;
			}
			Debug.Log("Splash is: " + splash);
			// The splash shows only when both flags are true, and both are then cleared, so later
			// calls go straight to the main menu. When firstRun is false, the main menu opens even
			// if splash is true.
			if( Data.firstRun && splash ) {
				splashPanel.SetActive(true);
				Data.firstRun = false;
				splash=false;
			} else {
				GameData.updateGame = false;
				ShowMainMenu();
				Data.menuScene = "Menu";
			}
		} else if( Data.menuScene == "Level" ) {
			ShowInterface();
			Scripts.levelScript.StartLevel();
			inventoryFruitPanel.SetActive(true);
		} else {
			Debug.Log("NO SUCH SCENE: " + Data.menuScene);
		}
	}
	
	/// <summary>
	/// The main menu keeps the branding panel hidden but turns the branding badge on. HideMainMenu
	/// reverses all four steps. ShowInterface is the in-level layout: branding panel on, badge off,
	/// options hidden.
	/// </summary>
	public void ShowMainMenu() {
		menuPanel.SetActive (true);
		menuScript.OnMenuPanel();
		brandingPanel.SetActive (false);
		brandingScript.setBadge(true);
		optionsPanel.SetActive(true);
	}
	
	public void HideMainMenu() {
		
		menuPanel.SetActive (false);
		brandingPanel.SetActive (false);
		brandingScript.setBadge(false);
		optionsPanel.SetActive(false);
	}
	
	public void ShowInterface() {
		interfacePanel.SetActive (true);
		brandingPanel.SetActive (true);
		brandingScript.setBadge(false);
		inventoryFruitPanel.SetActive (true);
		optionsPanel.SetActive(false);
	}
	
	/// <summary>
	/// The interface is rescaled only when the width or height differs from the size stored at the
	/// last rescale. A window resize is therefore picked up on the next frame.
	/// </summary>
	void Update () {
		localization = GameObject.Find ("Localization").GetComponent<Localization> ();

		if (screenWidth != Screen.width || screenHeight != Screen.height) {
			UpdateInterfaceSize();
		}
	}

	// OnRollover, play rollover sound
	public void OnRollover() {
		Scripts.audioManager.PlaySFX ("Interface/Rollover");
	}

	public GameObject HelpInfoKeys;
	public GameObject HelpInfoTouch;
	public GameObject InterfaceControlsKeysAnchor;
	public GameObject InterfaceControlsTouchAnchor;

	/// <summary>
	/// Recorded by UpdateInterfaceSize together with screenWidth and screenHeight. Those two are
	/// the size the panels were last scaled for.
	/// </summary>
	public Resolution currentScreenResolution;
	public int screenWidth;
	public int screenHeight;
	/// <summary>
	/// Every entry gets a uniform localScale from SetPanelSize. Entries are told apart only by
	/// their GameObject name.
	/// </summary>
	public UIPanel[] resizePanels;
	/// <summary>
	/// Set from the branding value in startScene and cleared once the splash panel has been shown.
	/// </summary>
	public bool splash = false;
	
	/// <summary>
	/// The last factor passed to SetPanelSize, before the per-panel adjustment for the options
	/// panel.
	/// </summary>
	public float panelSize;

	// Play button message if we press the button with a gameobject;
	public void OnButton(GameObject go) {
		OnButton (go.name);
	}
	
	/// <summary>
	/// Has the same effect as a button named "SplashDone": the splash panel is hidden and the main
	/// menu is shown.
	/// </summary>
	public void SplashDone() {
		OnButton("SplashDone");
	}

	// Play button message with the name of the button
	public void OnButton(string aButtonName) {
		Debug.Log ("Interface OnButton received: " + aButtonName);

		switch(aButtonName) {				
		// Hides the menu and starts the "MenuToStart" fade. Nothing in this case starts the level
		// directly.
		case "MenuPlayButton":
			menuScript.OutMenuPanel();
			menuPanel.SetActive(false);
			controlsOriginPanel = menuPanel;
			
			Scripts.audioManager.PlaySFX("Interface/Select",1f);			
			GenericFunctionsScript.Fade("MenuToStart");
			FlurryScript.LogEvent("button clicked", new string[] {"play"});
			break;
			
		case "MenuQuitButton":
			ShowConfirm();
			Scripts.audioManager.PlaySFX("Interface/Home",1f);
			break;
			
		case "MenuCreditsButton":
			HideMainMenu ();
			creditsPanel.SetActive(true);
			brandingPanel.SetActive(true);
			Scripts.audioManager.PlaySFX("Interface/Select",1f);
			
			// In debug builds, every visit to the credits also resets the user data and the
			// achievements.
			if( Data.debug ) {
				UserData.Reset();
				iOSGameCenter.ResetAllAchievements();
			}
			
			break;
		case "MenuShopButton":
			HideMainMenu ();
			showShop();
			Scripts.audioManager.PlaySFX("Interface/Select",1f);
			
			FlurryScript.LogEvent("button clicked", new string[] {"shop"});
			break;

		case "BackButton":
			creditsPanel.SetActive(false);
			ShowMainMenu();
			controlsOriginPanel = menuPanel;
			Scripts.audioManager.PlaySFX("Interface/Select",1f);
			break;

		// In a level this hides the pause panel, and in the menu it hides the main menu. For any
		// other scene, such as "Shop", both are left as they are and help opens on top.
		// HelpBackButton mirrors this choice.
		case "HowToPlayButton":
			if( Data.menuScene == "Level" ) {
				pausePanel.SetActive(false);
			} else if (Data.menuScene == "Menu" ) {
				HideMainMenu();
			}
			helppanel.SetActive(true);
			brandingPanel.SetActive(true);
			Scripts.audioManager.PlaySFX("Interface/Select",1f);
			break;
			
			
		case "HelpBackButton":
			if( Data.menuScene == "Level") {
				pausePanel.SetActive(true);
			} else if (Data.menuScene == "Menu") {
				ShowMainMenu();
			}
			helppanel.SetActive(false);
			brandingPanel.SetActive(false);
			Scripts.audioManager.PlaySFX("Interface/Select",1f);
			break;
			
		case "CreditsBackButton":
			creditsPanel.SetActive(false);
			brandingPanel.SetActive(false);
			ShowMainMenu();
			Scripts.audioManager.PlaySFX("Interface/Select",1f);
			break;
			
		case "CreditsCancelButton":
			creditsPanel.SetActive(false);
			brandingPanel.SetActive(false);
			ShowMainMenu();
			Scripts.audioManager.PlaySFX("Interface/Select",1f);
			break;

		case "ControlsNextButton":
			optionsPanel.SetActive(false);
			controlsOriginPanel = menuPanel;
			Scripts.audioManager.PlaySFX("Interface/Select",1f);
			break;

		// Every assignment to controlsOriginPanel uses menuPanel, so closing the controls always
		// reopens the main menu.
		case "ControlsCloseButton":
			controlsOriginPanel.SetActive(true);
			Scripts.audioManager.PlaySFX("Interface/Select",1f);
			break;

		case "MenuFacebookButton":
			gotoWebsite("FacebookURL");
			Scripts.audioManager.PlaySFX("Interface/Select",1f);
			break;
		case "FacebookButton":
			gotoWebsite("FacebookURL");
			Scripts.audioManager.PlaySFX("Interface/Select",1f);
			break;
		case "TwitterButton":
	        gotoWebsite("TwitterURL");
			Scripts.audioManager.PlaySFX("Interface/Select",1f);
			break;
			
		case "GameCenterButton":
			iOSGameCenter.ShowAchievements();
			Scripts.audioManager.PlaySFX("Interface/Select",1f);
			break;
			
		// Flips the control swap, saves it at once, and relabels the left and right buttons
		// through UpdateInterfaceButtons.
		case "InterfaceSwitchButton":
			Debug.Log("Switch Controls toggled in GameData");
			GameData.switchControls = !GameData.switchControls;
			UserData.Save();
			UpdateInterfaceButtons();
			Scripts.audioManager.PlaySFX("Interface/Select",1f);
			break;
			
			
		case "PauseButton":
			// The guard stops a second pause while already paused. The sound still plays either
			// way.
			if(!Data.pause) {
				pauseMenuHowTo = true;
				howToPlayPause=false;
				Scripts.levelScript.PauseGame();
			}
			Scripts.audioManager.PlaySFX("Interface/Select",1f);
			break;

		case "QuitButton":
			FlurryScript.LogEvent("button clicked", new string[] {"quit"});
			ShowConfirm();
			Scripts.audioManager.PlaySFX("Interface/Select",1f);
			break;

		case "ContinueButton":
			pausePanel.SetActive(false);
			optionsPanel.SetActive(false);
			Scripts.levelScript.UnPauseGame();
			Scripts.audioManager.PlaySFX("Interface/Select",1f);
			break;

		case "ResultsStartGameButton":
			RetryGame ();
			Scripts.audioManager.PlaySFX ("Interface/StartGame");
			Scripts.audioManager.PlaySFX ("Interface/Select", 1f);
			break;

		// The pause panel is closed here and again inside RetryGame, and then the
		// "FromZeroToWhiteRetry" fade runs over the restarted level.
		case "RetryButton":
			pausePanel.SetActive(false);
			RetryGame ();
			GenericFunctionsScript.Fade ("FromZeroToWhiteRetry");
			Scripts.audioManager.PlaySFX ("Interface/Select", 1f);
			FlurryScript.LogEvent("button clicked", new string[] {"retry"});
			break;
			
		// Order matters here. RetryGame resets the level and turns the interface and branding
		// panels on. showShop then turns both off again and switches to the shop camera. showShop
		// also sets menuScene to "Shop", which the last assignment repeats.
		case "ResultsShopButton":
			hideResults();
			interfacePanel.SetActive(false);
			
			RetryGame();
			GameData.updateGame = false;
			Scripts.audioManager.StopAllSounds();
			Scripts.audioManager.PlayMusic("Menu", Data.Shared["Misc"].d["MusicVolume"].f, -1);
			showShop();
			Data.menuScene = "Shop";
			
			Scripts.audioManager.PlaySFX("Interface/Select", 1f);
			UserData.Save();
			FlurryScript.LogEvent("button clicked", new string[] {"shop"});
			break;
			
		case "ResultsHomeButton":
			ShowConfirm();
			Scripts.audioManager.PlaySFX("Interface/Select",1f);	
			break;
			
		// Saves first, then closes results and shop. RetryGame then resets the level, and
		// menuScene is set to "Level" so later shop exits take the Level path.
		case "InventoryStartGameButton":
			UserData.Save();
			hideResults();
			hideShop();
			RetryGame();
			Data.menuScene = "Level";
			Scripts.audioManager.PlaySFX("Interface/StartGame");	
			Scripts.audioManager.PlaySFX("Interface/Select",1f);
			break;	
			
		case "MessageCloseButton":
			break;
			
		// When menuScene is "Level", the running level resumes by setting updateGame to true. In
		// any other scene, including "Shop", the game starts through the same "MenuToStart" fade
		// as the menu's play button.
		case "ShopStartGameButton":
			menuScript.OutMenuPanel();
			hideShop();
			if (Data.menuScene == "Level") {
				GameData.updateGame = true;
				
			} else {
				GenericFunctionsScript.Fade ("MenuToStart");
			}
			optionsPanel.SetActive(false);
			controlsOriginPanel = menuPanel;
			
			Scripts.audioManager.StopSound("ShamanShopAmbient");

			Scripts.audioManager.PlaySFX("Interface/Select",1f);
			
			UserData.Save();
			
			break;
			
		// Asks the player script to check the hat before going back to the menu, since the shop is
		// where hats are bought.
		case "ShopHomeButton":
			hideShop();
			
			GameData.player.playerScript.CheckHat();
			
			ShowMainMenu();
			Data.menuScene = "Menu";
			
			Scripts.audioManager.StopSound("ShamanShopAmbient");
			Scripts.audioManager.PlaySFX("Interface/Home",1f);

		   UserData.Save();
			break;			
		// Buys whatever pSelectedItem holds. If no item was selected, it passes an empty string.
		case "ShopConfirmButton":
			BuySelectedItem();
			break;
		// Swaps the inventory and shop panels for the real-money buy panel. Awake hides this
		// button on PC.
		case "ShopBuyButton":
			inventoryPanel.SetActive(false);
			shopPanel.SetActive(false);
			buyPanel.SetActive(true);
			Scripts.audioManager.PlaySFX("Interface/Select",1f);
			FlurryScript.LogEvent("shop clicked");
			break;
			
		// Each of the three purchase buttons requests one fixed store product and logs a matching
		// analytics label.
		case "BuyItem1Button":
			UnibillScript.TryPurchase("com.jalrira.rhinorushstampede.superfruitpack");
			Scripts.audioManager.PlaySFX("Interface/Select",1f);
			FlurryScript.LogEvent("shop item clicked", new string[] {"superfruitpack"});
			break;
		case "BuyItem2Button":
			UnibillScript.TryPurchase("com.jalrira.rhinorushstampede.fruitdeluxe");
			Scripts.audioManager.PlaySFX("Interface/Select",1f);
			FlurryScript.LogEvent("shop item clicked", new string[] {"fruitdeluxe"});
			break;
		case "BuyItem3Button":
			UnibillScript.TryPurchase("com.jalrira.rhinorushstampede.megafruitload");
			Scripts.audioManager.PlaySFX("Interface/Select",1f);
			FlurryScript.LogEvent("shop item clicked", new string[] {"megafruitload"});
			break;
		
		// Reverses ShopBuyButton and then redraws the shop from current data.
		case "BackToShopButton":
			buyPanel.SetActive(false);
			inventoryPanel.SetActive(true);
			shopPanel.SetActive(true);
			Scripts.audioManager.PlaySFX("Interface/Home",1f);
			shopScript.UpdateShop();
			break;
			
		// The up and down buttons for the four shop categories only forward to the matching
		// shopScript method.
		case "SidekicksAndVehiclesDownButton":
			shopScript.VehicleDown();
			break;
			
		case "GadgetsDownButton" :
			shopScript.GadgetDown();
			break;
			
		case "UpgradesDownButton" :
			shopScript.UpgradeDown();
			break;
			
		case "HatsDownButton" :
			shopScript.HatDown();
			break;
		case "SidekicksAndVehiclesUpButton" :
			shopScript.VehicleUp();
			break;
		case "GadgetsUpButton" :
			shopScript.GadgetUp();
			break;
			
		case "UpgradesUpButton" :
			shopScript.UpgradeUp();
			break;
			
		case "HatsUpButton" :
			shopScript.HatUp();
			break;
		
		// When music is off before the toggle, meaning it is being turned on, the global mute is
		// cleared as well. For example, music false and muteAllSound true gives muteAllSound
		// false, music true and MuteMusic(false).
		case "MusicToggleButton":
			if(!Data.music) {
				Data.muteAllSound = false;
			}
			Data.music = !Data.music;
			Scripts.audioManager.MuteMusic(!Data.music);
			UserData.Save();
			Scripts.audioManager.PlaySFX("Interface/Select",1f);
			break;
		// Same rule as for music. Music mute is applied again from Data.music so that it follows
		// any change to muteAllSound.
		case "SFXToggleButton":
			if(!Data.sfx) {
				Data.muteAllSound = false;
			}
			Data.sfx = !Data.sfx;
			Scripts.audioManager.MuteSFX(!Data.sfx);
			Scripts.audioManager.MuteMusic(!Data.music);
			UserData.Save();
			Scripts.audioManager.PlaySFX("Interface/Select",1f);
			break;
			
			/* TOGGLE BUTTONS */
		case "QualityToggleButton":
			Data.highDetails = !Data.highDetails;
			Options.SetVisuals();
			UserData.Save();
			Scripts.audioManager.PlaySFX("Interface/Select",1f);
			break;
			
		case "FullScreenButton":
			Options.ToggleFullScreen();
			Scripts.audioManager.PlaySFX("Interface/Select",1f);
			break;
			
		// These three names all open the leaderboards through the level script.
		case "MenuLeaderboardsButton":
			Scripts.levelScript.ShowLeaderboards();
			Scripts.audioManager.PlaySFX("Interface/Select",1f);
			break;
			
		case "SubmitScoreButton":
			Scripts.levelScript.ShowLeaderboards();
			Scripts.audioManager.PlaySFX("Interface/Select",1f);
			break;

		case "ToLeaderboardsButton":
			Scripts.levelScript.ShowLeaderboards();
			Scripts.audioManager.PlaySFX("Interface/Select",1f);
			break;

		// The interface panel is turned on around ResetDescription and off again afterwards.
		// QuitGame and RetryGame use the same pairing before ResetDescription.
		case "ToStartButton":
			interfacePanel.SetActive(true);
			interfacePanelScript.ResetDescription();
			ShowConfirm();
			interfacePanel.SetActive(false);
			Scripts.audioManager.PlaySFX("Interface/Select",1f);			
			break;
			
		case "ConfirmationNoButton":
			HideConfirm();
			Scripts.audioManager.PlaySFX("Interface/Select",1f);
			break;

		// ShowConfirm never hides menuPanel, so its active state tells a menu quit apart from a
		// quit during play. During play, HideConfirm first reopens the pause or results panel. The
		// checks after it close those panels again, leaving only the quit fade. From the menu,
		// everything is hidden and the application-quit fade runs.
		case "ConfirmationYesButton":
			if( !menuPanel.activeSelf ) {
				HideConfirm();
				Scripts.audioManager.PlaySFX("Interface/Select",1f);
				GenericFunctionsScript.Fade("FromZeroToBlackQuit");
				if( pausePanel.activeSelf ) {
					pausePanel.SetActive(false);
				}
				
				if( optionsPanel.activeSelf ) {
                   optionsPanel.SetActive(false);
				}
				
				if( resultsPanel.activeSelf ) {
					resultsPanel.SetActive(false);
				}
				
				if( brandingPanel.activeSelf ) {
					brandingPanel.SetActive(false);
				}
			} else {
				brandingPanel.SetActive(false);
				optionsPanel.SetActive(false);
				menuPanel.SetActive(false);
				confirmationPanel.SetActive(false);
				Scripts.audioManager.PlaySFX("Interface/Select",1f);
				GenericFunctionsScript.Fade("FromZeroToBlackQuitApplication");
			}
			break;
			

		// Website buttons pass a localization key, not an address, and gotoWebsite resolves it.
		case "MoreGamesButton":
			gotoWebsite("MoreGamesURL");
			Scripts.audioManager.PlaySFX("Interface/Select",1f);
			break;
		case "BrandingButton":
			gotoWebsite("BrandingURL");
			Scripts.audioManager.PlaySFX("Interface/Select",1f);
			break;
		case "MenuMoreGamesButton":
			gotoWebsite("MoreGamesURL");
			Scripts.audioManager.PlaySFX("Interface/Select",1f);
			break;	
		
		case "BrandingNorronor":
			gotoWebsite("BrandingURL");
			Scripts.audioManager.PlaySFX("Interface/Select",1f);
			break;
		case "BrandingJalriRa":
			gotoWebsite("BrandingURL");
			Scripts.audioManager.PlaySFX("Interface/Select",1f);
			break;
			
			/// Splash screen
		case "SplashDone":
			splashPanel.SetActive(false);
			GameData.updateGame = false;
			ShowMainMenu();
			Data.menuScene = "Menu";
			break;
		case "SplashDoneButton":
			OnButton("SplashDone");
			break;
		// Presses on the splash itself are accepted on purpose and do nothing, so no warning is
		// logged.
		case "SplashButton":
			break;
			/// SPLASH SCREEN ENDS
		default:
			if( aButtonName.Contains("ShopBuyButton") ) {
				SelectItem (aButtonName);
			} else {
				Debug.LogWarning("Button named " + aButtonName + " is not handled in InterfaceScript");
			}
			break;
			
			
			
		}
		
	}
	
	// Button pressed, no release
	public void OnButtonPress(GameObject go) {
		OnButtonPress (go.name);	
	}
	
	/// <summary>
	/// The held flag for a left or right on-screen button is set on press. OnButtonRelease clears
	/// it, so each flag is true only between a press and the release of the same name. Other names
	/// are ignored.
	/// </summary>
	public void OnButtonPress(string aButtonName) {
		switch(aButtonName) {	
		case "InterfaceLeftButton":
			leftButtonHeldHACK = true;
			break;		
			
		case "InterfaceRightButton":
			rightButtonHeldHACK = true;
			break;
		default:
			break;
		}	
	}
	
	public bool leftButtonHeldHACK = false;
	public bool rightButtonHeldHACK = false;
	
	// Button Release
	public void OnButtonRelease(GameObject go) {
		OnButtonRelease (go.name);
	}	
	
	// Button Release
	public void OnButtonRelease(string aButtonName) {
		switch(aButtonName) {	
		case "InterfaceLeftButton":
			leftButtonHeldHACK = false;
			break;
			
		case "InterfaceRightButton":
			rightButtonHeldHACK = false;
			break;
		default:
			break;
		}	
	}
	
	// SHow confirmation panel
	void ShowConfirm() {
		// Set which panel was open
		if( pausePanel.activeSelf ) {
			pLastPanel = "Pause";
		} else if( resultsPanel.activeSelf ) {
			pLastPanel = "Results";
		} else if ( menuPanel.activeSelf ){
			pLastPanel = "Menu";
		} else {
			pLastPanel = string.Empty;
		}
		
		confirmationPanel.SetActive(true);
        pausePanel.SetActive(false);
		resultsPanel.SetActive(false);
	}
	
	
	// Hides confirmation and shows correct panel again.
	void HideConfirm() {
		if( pLastPanel == "Pause" ) {
			pausePanel.SetActive(true);
		} else if (pLastPanel == "Results" ) {
			resultsPanel.SetActive(true);
		}
		confirmationPanel.SetActive(false);
	}
	
	public void QuickWhiteFade() {
		GenericFunctionsScript.Fade ("QuickWhiteZero");
	}

	/// <summary>
	/// The argument is a localization key, not an address. In web player builds the address opens
	/// in a new browser window through a script call to the hosting page. Everywhere else
	/// Application.OpenURL is used.
	/// </summary>
	void gotoWebsite(string url) {
		string newURL = localization.Get(url);
		if (Application.platform == RuntimePlatform.WindowsWebPlayer ||
		    Application.platform == RuntimePlatform.OSXWebPlayer) {
			string jsMethod = "window.open(\"" + newURL + "\", \"_blank\")";
				Application.ExternalEval (jsMethod);
		} else 
			Application.OpenURL (newURL);
		Debug.Log ("gotoWebsite called:" + newURL);
	}	
	
	// Select item in shop
	void SelectItem(string aName) {
		if( pSelectedItem != string.Empty ) {
			shopScript.DeSelectItem();
			
		}
		
		pSelectedItem = aName;
		
		shopScript.SelectItem(aName);
	}
	
	// Buy selected item
	public void BuySelectedItem() {
		shopScript.BuyItem(pSelectedItem);
	}
	
	// StartAfterFade
	public void StartAfterFade() {
		StartGame ();
		Data.menuScene = "Level";
		startScene();
		optionsPanel.SetActive(false);
		controlsOriginPanel = menuPanel;
		
		Scripts.audioManager.PlaySFX("Interface/StartGame");
		
		// Tell playerscript to hide power-ups if appropriate
		GameData.player.playerScript.checkSettings();
		
		// Also check on sidekick
		if(!GameData.player.playerScript.isSideKickActive()) {
			interfacePanelScript.SetDescription();
		}
		
		UpdateInterfaceButtons();
	}
	
	// UnpauseFade
	public void UnpauseFade() {
		Scripts.levelScript.UnPauseGame();
	}
	
	// Start Game
	public void StartGame() {
		if( !ShopInit) {
			shopScript.SetShop();
			ShopInit = true;
		}
		Scripts.audioManager.StopSound("Menu");
		
		Scripts.menuScript.StartGame();
		
		brandingPanel.SetActive(true);
	}
	
	// Resume game
	public void ResumeGame() {
		Scripts.levelScript.UnPauseGame();
	}
	
	// Quit
	public void QuitGame() {
		interfacePanel.SetActive(true);
		interfacePanelScript.ResetDescription();
		pausePanel.SetActive(false);
		gameOverPanel.SetActive(false);
		interfacePanel.SetActive(false);
		brandingPanel.SetActive(false);
		Data.skipToChallenges = true;
		Data.scene = "Menu";
		Data.retried = false;
		optionsPanel.SetActive(false);
		Scripts.levelScript.QuitGame();
	}
	
	// Quit
	public void QuitApplication() {
		Debug.Log("Interfacescript: Quit Application called!");
		Application.Quit();
	}
	
	// Next level
	public void NextLevel() {
		
		pausePanel.SetActive(false);
		gameOverPanel.SetActive(false);
		interfacePanel.SetActive(false);
		Data.skipToChallenges = true;
		
		Data.scene = "Level";
		Data.retried = false;
		optionsPanel.SetActive(false);
		Scripts.levelScript.NextLevel();
		
	}
	
	// RetryGame
	public void RetryGame() {
		interfacePanel.SetActive(true);
		interfacePanelScript.ResetDescription();
		hideResults();
		pausePanel.SetActive(false);
		gameOverPanel.SetActive(false);
		
		Data.retried = true;
		
		Scripts.levelScript.RetryGame();
		
		// Enable interface and branding
		interfacePanel.SetActive(true);
		brandingPanel.SetActive(true);
		
		// To reset arrows after dying
		interfacePanelScript.ResetDescription();
	}

	// BackToMenu
	public void BackToMenu() {
		interfacePanelScript.ResetDescription();
		
		Data.skipToChallenges = false;
		Scripts.levelScript.RetryGame();
	}
	
	// pauseGame
	public void pauseGame() {
		interfacePanel.SetActive(false);
		
		pausePanel.SetActive(true);

		brandingPanel.SetActive(true);
		optionsPanel.SetActive(true);
		Scripts.audioManager.PlaySFX("Interface/Pause");
	}
	
	
	// unPauseGame
	public void unPauseGame() {
		pausePanel.SetActive(false);
		optionsPanel.SetActive(false);
		interfacePanel.SetActive(true);
		helppanel.SetActive(false);
		// The low-health flag is cleared on every unpause.
		if (lowHealth) {
			lowHealth = false;
		}
		Scripts.audioManager.PlaySFX("Interface/Unpause");
	}
	
	// PickUp, better not to directly update score related stuff. We could do this but for safety atm a function.
	public void PickUp(string aPickUpName, string aType) {
		Scripts.audioManager.PlaySFX("Misc/PowerUpPickup", 0.25f);
		interfacePanelScript.PickUp(aPickUpName, aType);
	}
	
	// Player died
	public void PlayerDied() {
		// Hide interface
		interfacePanel.SetActive(false);
		
		StartCoroutine(GameOverSequence());
		
	}
	
	/// <summary>
	/// The coroutine belongs to this MonoBehaviour. If its GameObject is deactivated or destroyed
	/// within the two seconds, the game-over and options panels never appear.
	/// </summary>
	IEnumerator GameOverSequence() {
		Debug.Log ("Game over sequence started");

		yield return new WaitForSeconds (2);

		optionsPanel.SetActive(true);
		gameOverPanel.SetActive(true);
	}
	
	// LevelComplete
	public void LevelComplete() {
		interfacePanelScript.InterfaceActive(false);
		interfacePanel.SetActive(false);
		UserData.Save();
		
		iOSGameCenter.SubmitScore(GameData.player.distance);
		
		ShowResults();
		InventoryStarMiniPieces.spriteName = "StarPieces" + GameData.player.starMiniPieces.ToString();
		InventoryStarPiecesLabel.text = GameData.player.starPieces.ToString();
		
	}
	
	/// <summary>
	/// The inventory panel must contain the child path BottomBarAnchor, then
	/// InventoryFruitButtonsAnchor. That anchor is hidden so the results screen shows no fruit
	/// buttons.
	/// </summary>
	public void ShowResults() {
		shopScript.UpdateShop();
		UserData.Save();
		brandingPanel.SetActive(false);
		resultsPanel.SetActive(true);
		
		var anchor = inventoryPanel.transform.FindChild ("BottomBarAnchor").gameObject;
		anchor.transform.FindChild ("InventoryFruitButtonsAnchor").gameObject.SetActive (false);
		
		resultPanelScript.UpdateDistance();
	}
	
	/// <summary>
	/// Closes the results together with both inventory panels and the branding panel.
	/// </summary>
	public void hideResults() {
		brandingPanel.SetActive(false);
		resultsPanel.SetActive(false);
		inventoryFruitPanel.SetActive(false);
		inventoryPanel.SetActive(false);
	}
	
	/// <summary>
	/// Sets menuScene to "Shop", runs SetShop at most once, and redraws the shop. It then turns on
	/// the inventory and all four item category panels, moves to the shop camera, and starts the
	/// shop sounds. hideShop reverses the panels and the camera, stops the ambient sound, and turns
	/// branding and options on.
	/// </summary>
	public void showShop() {
		Data.menuScene = "Shop";
		
		if (!ShopInit)
			shopScript.SetShop();
		shopPanel.SetActive ( true );
		Scripts.levelScript.SetBaboonAnimation("Welcome");
		shopScript.UpdateShop();
		shopScript.WelcomeShop();
		
		updateStarPieceIcon(GameData.player.starMiniPieces.ToString());
		updateStarPieceLabel(GameData.player.starPieces.ToString());
		
		ShopInit=true;
		
		inventoryFruitPanel.SetActive(true);
		inventoryPanel.SetActive(true);
		itemPanel.SetActive(true);
		itemSidekickPanel.SetActive(true);
		itemGadgetPanel.SetActive(true);
		itemUpgradePanel.SetActive(true);
		itemHatPanel.SetActive(true);
		optionsPanel.SetActive(false);
		Scripts.cameraScript.ShopCamera ();
		brandingPanel.SetActive(false);
		Scripts.audioManager.PlaySFX("Misc/ShamanShopAmbient",1f,-1);
		
		Scripts.audioManager.PlaySFX("Interface/BaboonWelcome");	
		Scripts.levelScript.toggleBoil(true);
		shopScript.WelcomeShop();
		interfacePanel.SetActive(false);
	}
	
	public void hideShop() {
		Scripts.audioManager.StopSound("ShamanShopAmbient");
		inventoryFruitPanel.SetActive(false);
		inventoryPanel.SetActive(false);
		shopPanel.SetActive(false);
		itemPanel.SetActive(false);
		itemSidekickPanel.SetActive(false);
		itemGadgetPanel.SetActive(false);
		itemUpgradePanel.SetActive(false);
		itemHatPanel.SetActive(false);
		Scripts.cameraScript.ActivateGameCam ();
		
		brandingPanel.SetActive(true);
		optionsPanel.SetActive(true);
		Scripts.levelScript.toggleBoil(false);
	}
	
	/// <summary>
	/// These score, distance and star-piece members forward straight to interfacePanelScript.
	/// </summary>
	public void updateScore(string aType, int aAmount) {
		interfacePanelScript.updateScore(aType, aAmount);
	}
	
	public void resetInterfaceScore() {
		interfacePanelScript.resetInterfaceScore();
	}
	
	public void updateDistance() {
		interfacePanelScript.updateDistance();
	}
	
	/// <summary>
	/// Showing the sidekick clears GameData.updateGame, and hiding it sets it again.
	/// </summary>
	public void showSidekick() {
		GameData.updateGame = false;
		interfacePanelScript.showSideKick();
	}
	
	public void hideSidekick() {
		GameData.updateGame = true;
		interfacePanelScript.hideSideKick();
	}
	
	public void showStarPiece() {
		interfacePanelScript.showStarPiece();
	}
	
	public void hideStarPiece() {
		interfacePanelScript.hideStarPiece();
	}
	
	/// <summary>
	/// Updates the HUD and the inventory from one string. For example, "2" becomes the inventory
	/// sprite "StarPieces2".
	/// </summary>
	public void updateStarPieceIcon(string aNumber) {
		interfacePanelScript.updateStarPiece(aNumber);
		InventoryStarMiniPieces.spriteName="StarPieces" + aNumber;
	}
	
	public void updateStarPieceLabel(string aNumber) {
		interfacePanelScript.updateStarPieceLabel(aNumber);
		InventoryStarPiecesLabel.text = aNumber;
	}
	
	/// <summary>
	/// Refreshes only the inventory label from player data and leaves the HUD untouched.
	/// </summary>
	public void updateStarPiece() {
		InventoryStarPiecesLabel.text = GameData.player.starPieces.ToString();
	}
	
	public void TweenDone() {
		Debug.Log("TweenDone received!");
	}
	
	/// <summary>
	/// With switchControls false, the left button reads Jump and the right reads Dash. With it
	/// true, the two swap. Each alpha tween is then reset and replayed so the labels and the switch
	/// button fade in again. The switch button needs children named "Background" and "Icon" that
	/// carry a TweenAlpha.
	/// </summary>
	public void UpdateInterfaceButtons() {
		
		
		if(!GameData.switchControls) {
			interfaceLeftButtonText.GetComponent<UILabel>().text = localization.Get("InterfaceJumpText");
			interfaceRightButtonText.GetComponent<UILabel>().text = localization.Get("InterfaceDashText");
		}
		
		if(GameData.switchControls) {
			interfaceLeftButtonText.GetComponent<UILabel>().text = localization.Get("InterfaceDashText");
			interfaceRightButtonText.GetComponent<UILabel>().text = localization.Get("InterfaceJumpText");
		}
		
		interfaceLeftButtonText.GetComponent<TweenAlpha>().Reset();
		interfaceLeftButtonText.GetComponent<TweenAlpha>().Play(true);
		
		interfaceRightButtonText.GetComponent<TweenAlpha>().Reset();
		interfaceRightButtonText.GetComponent<TweenAlpha>().Play(true);
		
		interfaceSwitchButton.transform.Find ("Background").GetComponent<TweenAlpha>().Reset();
		interfaceSwitchButton.transform.Find ("Background").GetComponent<TweenAlpha>().Play(true);
		
		interfaceSwitchButton.transform.Find ("Icon").GetComponent<TweenAlpha>().Reset();
		interfaceSwitchButton.transform.Find ("Icon").GetComponent<TweenAlpha>().Play(true);
		
	}
	
	/// <summary>
	/// The bands cover every width without overlap, so exactly one SetPanelSize call runs.
	/// Examples: 800 wide gives 0.75, 1024x768 gives 1.10, 1280x720 gives 1.10, 1280x800 gives 1.30
	/// and 2560 wide gives 1.8.
	/// </summary>
	public void UpdateInterfaceSize() {
		screenWidth = Screen.width;
		screenHeight = Screen.height;
		currentScreenResolution = Screen.currentResolution;
		
		Debug.Log("Update interface size. Current width is : " + screenWidth);
		
		if(screenWidth < 640) {
			SetPanelSize(0.5f);
		}
		
		if(screenWidth >= 640 && screenWidth <= 854) {
			SetPanelSize(0.75f);
		}
		
		if(screenWidth > 854 && screenWidth <= 960) {
			SetPanelSize(1.00f);
		}
		
		if(screenWidth > 960 && screenWidth <= 1024 && screenHeight <= 600) {
			SetPanelSize(0.9f);
		}
		
		if(screenWidth > 960 && screenWidth <= 1024 && screenHeight > 600) {
			SetPanelSize(1.10f);
		}
		
		if(screenWidth > 1024 && screenWidth <= 1136) {
			SetPanelSize(1.0f);
		}
		
		if(screenWidth > 1136 && screenWidth <= 1280 && screenHeight <= 720 ) {
			SetPanelSize(1.10f);
		}
		
		if(screenWidth > 1136 && screenWidth <= 1280 && screenHeight > 720 ) {
			SetPanelSize(1.30f);
		}
		
		if(screenWidth > 1280 && screenWidth <= 1600) {
			SetPanelSize(1.5f);
		}
		
		if(screenWidth > 1600 && screenWidth <= 1920) {
			SetPanelSize(1.6f);
		}
		
		if(screenWidth > 1920) {
			SetPanelSize(1.8f);
		}
	}
	
	/// <summary>
	/// Each panel gets the same scale on all three axes. The panel named "OptionsPanel" is
	/// multiplied by 0.75, so a size of 1.6 scales it to 1.2 and the others to 1.6. The default
	/// case resets ahack so that factor never carries over to the next panel.
	/// </summary>
	public void SetPanelSize(float size) {
		// Hax for panel size scaling
		Debug.Log("SetPanelSize called with size: " + size);
		panelSize = size;
		
		float ahack = 1f;
		for( int idx=0, len=resizePanels.Length; idx<len; idx++) {
			UIPanel panel = resizePanels[idx];
			
			switch(panel.gameObject.name) {
			case "OptionsPanel":
				ahack = 0.75f;
				break;
			default:
				ahack=1f;
				break;
				
			}
			
			Vector3 thesize = new Vector3(size*ahack, size*ahack, size*ahack);
			panel.gameObject.transform.localScale = thesize;
			
		}
	}
}
