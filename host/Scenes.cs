using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Host {

	/// <summary>
	/// Builds the game's two scenes as Unity would load them: only the objects the code finds by name or binds
	/// through inspector fields, no art.
	/// </summary>
	public static class Scenes {

		public static void Build(string aScene) {
			switch (aScene) {
			case "Loading":
				new GameObject("Launcher").AddComponent<Launcher>();
				break;
			case "Level":
				new LevelScene().Build();
				break;
			default:
				Engine.Print("Host: there is no scene named " + aScene);
				break;
			}
		}
	}

	/// <summary>
	/// The "Level" scene: the level's fixed objects and the NGUI interface. Scripts whose Awake reads their fields
	/// are added under the inactive "Interface" root, which is switched on once every field is set.
	/// </summary>
	class LevelScene {

		GameObject pInterface;
		List<UIPanel> pPanels = new List<UIPanel>();

		public void Build() {
			GameObject camera = new GameObject("MainCamera");
			camera.AddComponent<Camera>();

			// The shop corner, left of the start tiles, where the baboon stands and the shop camera looks.
			new GameObject("Baboon_Dummy").transform.position = new Vector3(-45f, 0f, 1.5f);
			new GameObject("CamShop_Dummy").transform.position = new Vector3(-45f, 2f, -8f);

			// The menu's own camera and texts, switched on only by DebugOverride's "Menu" start-up.
			GameObject menu = new GameObject("Menu");
			menu.AddComponent<MenuScript>();
			Hidden(menu, "Camera").AddComponent<Camera>();
			Hidden(menu, "Localization").AddComponent<Localization>();

			pInterface = new GameObject("Interface");
			// Far above the level, so the boxes of the level buttons stay out of the run's physics.
			pInterface.transform.position = new Vector3(0f, 1000f, 0f);
			pInterface.SetActive(false);
			Add(pInterface, "Localization").AddComponent<Localization>();
			BuildInterface();
			pInterface.SetActive(true);

			// As shipped, with no start-up set: it leaves the scene alone.
			InterfaceScript ifs = pInterface.GetComponent<InterfaceScript>();
			DebugOverride debug = new GameObject("DebugOverride").AddComponent<DebugOverride>();
			debug.startUp = string.Empty;
			debug.myInterface = pInterface;
			debug.myCamera = ifs.interfaceCamera;
			debug.myAnchor = ifs.interfaceAnchor;
			debug.myInterfacePanel = ifs.interfacePanel;
			debug.myMenu = menu;

			// Last: its Awake starts the scene through the interface.
			new GameObject("Level").AddComponent<LevelScript>();
		}

		void BuildInterface() {
			InterfaceScript ifs = pInterface.AddComponent<InterfaceScript>();
			GameObject interfaceCamera = Add(pInterface, "Camera");
			GameObject anchor = Add(interfaceCamera, "Anchor");
			ifs.interfaceRoot = pInterface;
			ifs.interfaceCamera = interfaceCamera;
			ifs.interfaceAnchor = anchor;

			// Branding
			GameObject brandingPanel = Panel(anchor, "BrandingPanel");
			ifs.brandingPanel = brandingPanel;
			ifs.brandingScript = brandingPanel.AddComponent<Branding>();
			ifs.brandingButton = Button(brandingPanel, "BrandingButton");

			// Splash: shown once for some brandings; its fade ends in SplashDone. Never needed again, it goes.
			GameObject splashPanel = Panel(anchor, "SplashPanel");
			ifs.splashPanel = splashPanel;
			splashPanel.AddComponent<Destroy>();
			TweenAlpha splashFade = splashPanel.AddComponent<TweenAlpha>();
			splashFade.duration = 3f;
			splashFade.eventReceiver = pInterface;
			splashFade.callWhenFinished = "SplashDone";
			Label(splashPanel, "SplashLabel", "SplashText");
			Button(splashPanel, "SplashButton");
			// Space continues, as it does in the pause and help panels.
			Button(splashPanel, "SplashDoneButton").AddComponent<KeyButton>();

			BuildMenu(ifs, anchor);
			BuildOptions(ifs, anchor);

			// Credits
			GameObject creditsPanel = Panel(anchor, "CreditsPanel");
			ifs.creditsPanel = creditsPanel;
			Label(creditsPanel, "CreditsLabel", "CreditsText");
			// The maker's logo, without a text.
			Button(creditsPanel, "BrandingJalriRa", false);
			Button(creditsPanel, "CreditsBackButton");
			Button(creditsPanel, "CreditsCancelButton");
			Button(creditsPanel, "BackButton");

			// Help
			GameObject helpPanel = Panel(anchor, "HelpPanel");
			ifs.helppanel = helpPanel;
			helpPanel.AddComponent<HowToPlayPanel>().interfaceScript = ifs;
			Label(helpPanel, "HelpHeaderLabel", "HelpHeaderText");
			ifs.HelpInfoKeys = Add(helpPanel, "HelpInfoKeys");
			Label(ifs.HelpInfoKeys, "HelpInfoKeysLabel", "HelpInfoKeysText");
			ifs.HelpInfoTouch = Add(helpPanel, "HelpInfoTouch");
			Label(ifs.HelpInfoTouch, "HelpInfoTouchLabel", "HelpInfoTouchText");
			Button(helpPanel, "HelpBackButton");

			// Controls
			GameObject controlsPanel = Panel(anchor, "ControlsPanel");
			ifs.controlsPanel = controlsPanel;
			ifs.controlsButtons = Add(controlsPanel, "ControlsButtons");
			Button(ifs.controlsButtons, "ControlsNextButton");
			Button(ifs.controlsButtons, "ControlsCloseButton");

			// Confirmation
			GameObject confirmationPanel = Panel(anchor, "ConfirmationPanel");
			ifs.confirmationPanel = confirmationPanel;
			Label(confirmationPanel, "ConfirmationLabel", "ConfirmationText");
			Button(confirmationPanel, "ConfirmationYesButton");
			Button(confirmationPanel, "ConfirmationNoButton");

			BuildInterfacePanel(ifs, anchor);

			// Pause
			GameObject pausePanel = Panel(anchor, "PausePanel");
			ifs.pausePanel = pausePanel;
			PausePanel pause = pausePanel.AddComponent<PausePanel>();
			ifs.pauseScript = pause;
			pause.interfaceScript = ifs;
			pause.interfacepanel = ifs.interfacePanelScript;
			pause.pauseBackground = Sprite(pausePanel, "PauseBackground", "PauseBackground").gameObject;
			pause.pauseHeader = Label(pausePanel, "PauseHeader", "PauseHeaderText").gameObject;
			pause.pauseText1 = Label(pausePanel, "PauseText1", "PauseText1");
			pause.pauseText2 = Label(pausePanel, "PauseText2", "PauseText2");
			pause.pauseButtons = Add(pausePanel, "PauseButtons");
			Button(pause.pauseButtons, "ContinueButton");
			Button(pause.pauseButtons, "RetryButton");
			Button(pause.pauseButtons, "QuitButton");

			// Game over
			GameObject gameOverPanel = Panel(anchor, "GameOverPanel");
			ifs.gameOverPanel = gameOverPanel;
			gameOverPanel.AddComponent<GameOverPanel>();
			Tween(Label(gameOverPanel, "GameOverLabel", "GameOverText").gameObject);

			// Results
			GameObject resultsPanel = Panel(anchor, "ResultsPanel");
			ifs.resultsPanel = resultsPanel;
			ResultPanelScript results = resultsPanel.AddComponent<ResultPanelScript>();
			ifs.resultPanelScript = results;
			results.interfaceScript = ifs;
			results.Distance = Add(resultsPanel, "Distance");
			Label(results.Distance, "DistanceHeaderLabel", "ResultsDistanceText");
			results.distanceLabel = Label(results.Distance, "DistanceLabel", null);
			results.NewBestRun = Add(resultsPanel, "NewBestRun");
			Label(results.NewBestRun, "NewBestRunLabel", "NewBestRunText");
			Button(resultsPanel, "ResultsStartGameButton");
			GameObject resultsShopButton = Button(resultsPanel, "ResultsShopButton");
			results.pNewIcon = NewIcon(resultsShopButton);
			Button(resultsPanel, "ResultsHomeButton");
			Button(resultsPanel, "NextLevelButton").GetComponent<UIButtonMessage>().functionName = "NextLevel";
			ifs.submitScoreButton = Button(resultsPanel, "SubmitScoreButton");

			BuildShop(ifs, anchor);

			// Fruit packs bought with money
			GameObject buyPanel = Panel(anchor, "BuyPanel");
			ifs.buyPanel = buyPanel;
			Label(buyPanel, "BuyHeaderLabel", "BuyHeaderText");
			Button(buyPanel, "BuyItem1Button");
			Button(buyPanel, "BuyItem2Button");
			Button(buyPanel, "BuyItem3Button");
			Button(buyPanel, "BackToShopButton");
			// The billing test list and log, drawn while the fruit packs are open.
			buyPanel.AddComponent<TESTUnibillShopScript>();
			buyPanel.AddComponent<UnibillLogger>();

			ifs.resizePanels = pPanels.ToArray();
		}

		void BuildMenu(InterfaceScript ifs, GameObject anchor) {
			GameObject menuPanel = Panel(anchor, "MenuPanel");
			ifs.menuPanel = menuPanel;
			MenuPanel menu = menuPanel.AddComponent<MenuPanel>();
			ifs.menuScript = menu;
			menu.menuPanel = menuPanel;
			menu.interfaceScript = ifs;
			menu.logo = Sprite(menuPanel, "Logo", "Logo").gameObject;
			// The award games of the Norronor menu take the room below a smaller logo.
			Retransform logoPlace = menu.logo.AddComponent<Retransform>();
			logoPlace.branding = "Norronor";
			logoPlace.newPosition = new Vector3(0f, 150f, 0f);
			logoPlace.newScale = new Vector3(0.75f, 0.75f, 1f);
			menu.awardGames = Add(menuPanel, "AwardGames");
			ifs.brandingScript.menuNorronorBadge = Button(menu.awardGames, "BrandingNorronor");
			menu.menuButtons = Add(menuPanel, "MenuButtons");
			Button(menu.menuButtons, "MenuPlayButton");
			GameObject shopButton = Button(menu.menuButtons, "MenuShopButton");
			menu.pNewIcon = NewIcon(shopButton);
			Button(menu.menuButtons, "MenuCreditsButton");
			ifs.menuFacebookButton = Button(menu.menuButtons, "MenuFacebookButton");
			ifs.menuLeaderboardsButton = Button(menu.menuButtons, "MenuLeaderboardsButton");
			Button(menu.menuButtons, "MenuMoreGamesButton");
			Button(menu.menuButtons, "MenuQuitButton");

			// Nothing opens it on its own: it shows with the rest of the menu (MenuPanel.OnMenuPanel), where
			// SelectLevelPanel.Start finds its buttons by name and switches on their boxes.
			GameObject selectLevelPanel = Panel(menuPanel, "SelectLevelPanel");
			selectLevelPanel.AddComponent<SelectLevelPanel>();
			for (int i = 1; i < 7; i++) {
				GameObject levelButton = Button(selectLevelPanel, "SelectLevel" + i + "Button", false);
				levelButton.AddComponent<BoxCollider>().enabled = false;
				Sprite(levelButton, "Image", null);
				UILabel levelLabel = Label(levelButton, "Label", "SelectLevel" + i + "Text");
				levelLabel.GetComponent<UILocalize>().enabled = false;
				if (i == 6) {
					Label(levelButton, "LabelUnlock", "SelectLevelUnlockText").gameObject.SetActive(false);
				}
			}
		}

		void BuildOptions(InterfaceScript ifs, GameObject anchor) {
			GameObject optionsPanel = Panel(anchor, "OptionsPanel");
			ifs.optionsPanel = optionsPanel;
			OptionsPanel options = optionsPanel.AddComponent<OptionsPanel>();
			options.howToPlayButton = Button(optionsPanel, "HowToPlayButton", false);
			options.sfxToggleButton = ImageButton(optionsPanel, "SFXToggleButton");
			Button(optionsPanel, "MusicToggleButton", false);
			options.qualityToggleButton = ImageButton(optionsPanel, "QualityToggleButton");
			options.fullScreenButton = ImageButton(optionsPanel, "FullScreenButton");
			options.facebookButton = Button(optionsPanel, "FacebookButton", false);
			options.twitterButton = Button(optionsPanel, "TwitterButton", false);
			options.gameCenterButton = Button(optionsPanel, "GameCenterButton", false);
			ifs.gameCenterButton = options.gameCenterButton;
			options.toLeaderboardsButton = Button(optionsPanel, "ToLeaderboardsButton", false);
			options.toStartButton = Button(optionsPanel, "ToStartButton", false);
			Button(optionsPanel, "MoreGamesButton", false);

			GameObject switchButton = Button(optionsPanel, "InterfaceSwitchButton", false);
			ifs.interfaceSwitchButton = switchButton;
			Tween(Sprite(switchButton, "Background", "BtnSwitchBackground").gameObject);
			Tween(Sprite(switchButton, "Icon", "BtnSwitchIcon").gameObject);

			GameObject selectorObject = Add(optionsPanel, "LanguageSelector");
			LanguageSelector selector = selectorObject.AddComponent<LanguageSelector>();
			GameObject selectorButton = Add(selectorObject, "LanguageSelectorButton");
			Message(selectorButton, selectorObject, "ShowLanguages");
			selector.languageSelectorButtonLabel = Label(selectorButton, "Label", null);
			selector.languages = Add(selectorObject, "Languages");
			foreach (string language in Languages()) {
				GameObject languageButton = Add(selector.languages, language);
				Message(languageButton, selectorObject, "SelectLanguage");
				Label(languageButton, "Label", language);
			}

			// The pause button shows during the run, so it sits in the interface panel (BuildInterfacePanel).
		}

		void BuildInterfacePanel(InterfaceScript ifs, GameObject anchor) {
			GameObject interfacePanel = Panel(anchor, "InterfacePanel");
			ifs.interfacePanel = interfacePanel;
			InterfacePanel panel = interfacePanel.AddComponent<InterfacePanel>();
			ifs.interfacePanelScript = panel;
			panel.interfaceScript = ifs;
			panel.interfacePanel = interfacePanel;

			ifs.optionsPanel.GetComponent<OptionsPanel>().pauseButton = ImageButton(interfacePanel, "PauseButton");

			panel.Score = Add(interfacePanel, "Score");
			panel.distanceLabel = Label(panel.Score, "DistanceLabel", null);
			panel.fruitLabel = Label(panel.Score, "FruitLabel", null);

			panel.StarPieces = Add(interfacePanel, "StarPieces");
			panel.starPieceSprite = Sprite(panel.StarPieces, "StarPieceSprite", "StarPieces0");
			panel.starPieceLabel = Label(panel.StarPieces, "StarPieceLabel", null);

			// The pickup window; its three parts scale in when a pickup is announced.
			panel.SideKick = Add(interfacePanel, "SideKick");
			GameObject bar = Add(panel.SideKick, "InterfaceBarObject");
			bar.AddComponent<TweenScale>().enabled = false;
			panel.SpriteBarBackground = Sprite(bar, "SpriteBarBackground", null);
			panel.SpriteBar = Sprite(bar, "SpriteBar", null);
			GameObject pickup = Add(panel.SideKick, "InterfacePickupObject");
			pickup.AddComponent<TweenScale>().enabled = false;
			panel.SpriteIcon = Sprite(pickup, "SpriteIcon", null);
			GameObject window = Add(panel.SideKick, "InterfaceWindowObject");
			window.AddComponent<TweenScale>().enabled = false;
			panel.SpriteWindowBackground = Sprite(window, "SpriteWindowBackground", null);
			panel.SpriteWindow = Sprite(window, "SpriteWindow", null);
			panel.SpriteLabel = Label(window, "SpriteLabel", null);

			// Template of a fruit counter; CreatePickup copies it into the two rows.
			panel.Fruit = Hidden(interfacePanel, "InterfaceFruit");
			Sprite(panel.Fruit, "InterfaceFruitIcon", null);
			Label(panel.Fruit, "InterfaceFruitStack", null);
			panel.Fruit1Anchor = Add(interfacePanel, "Fruit1Anchor");
			panel.Fruit2Anchor = Add(interfacePanel, "Fruit2Anchor");

			panel.DescriptionAnchor = Hidden(interfacePanel, "DescriptionAnchor");
			panel.DashIcon = Sprite(panel.DescriptionAnchor, "DashIcon", "DashIcon").gameObject;
			panel.JumpIcon = Sprite(panel.DescriptionAnchor, "JumpIcon", "JumpIcon").gameObject;
			panel.DashText = Label(panel.DescriptionAnchor, "DashText", null);
			panel.JumpText = Label(panel.DescriptionAnchor, "JumpText", null);

			ifs.InterfaceControlsKeysAnchor = Add(interfacePanel, "InterfaceControlsKeysAnchor");
			ifs.InterfaceControlsTouchAnchor = Add(interfacePanel, "InterfaceControlsTouchAnchor");
			ifs.interfaceLeftButtonText = HoldButton(ifs.InterfaceControlsTouchAnchor, "InterfaceLeftButton");
			ifs.interfaceRightButtonText = HoldButton(ifs.InterfaceControlsTouchAnchor, "InterfaceRightButton");
		}

		void BuildShop(InterfaceScript ifs, GameObject anchor) {
			GameObject shopPanel = Panel(anchor, "ShopPanel");
			ifs.shopPanel = shopPanel;
			ShopPanel shop = shopPanel.AddComponent<ShopPanel>();
			ifs.shopScript = shop;
			shop.interfaceScript = ifs;
			shop.pShopAnchor = Add(shopPanel, "ShopAnchor");
			Button(shopPanel, "ShopStartGameButton");
			Button(shopPanel, "ShopHomeButton");

			// The baboon's speech balloon with the price of the selected item
			shop.FruitAnchor = Add(shopPanel, "FruitAnchor");
			shop.FruitHeaderLabel = Label(shop.FruitAnchor, "FruitHeaderLabel", null);
			shop.FruitDescriptionLabel = Label(shop.FruitAnchor, "FruitDescriptionLabel", null);
			shop.FruitIcon = Sprite(shop.FruitAnchor, "FruitIcon", null);
			shop.FruitPrice = Label(shop.FruitAnchor, "FruitPrice", null);
			shop.BuyButton = Button(shopPanel, "ShopConfirmButton");

			// Template of an item button; SetShop copies it into the four lists and names each copy.
			shop.pShopButton = Hidden(shopPanel, "ShopItemButton");
			Message(shop.pShopButton, pInterface, "OnButton");
			Sprite(shop.pShopButton, "ShopItemButtonBackground", "BtnShopItem");
			Sprite(shop.pShopButton, "ShopItemButtonIcon", null);
			Sprite(shop.pShopButton, "ShopItemButtonSelectedStroke", "ShopItemButtonSelectedStroke");
			Sprite(shop.pShopButton, "ShopItemButtonStar", "StarpieceButtonIcon");
			Label(shop.pShopButton, "ShopItemButtonStarsText", null);
			Label(Sprite(shop.pShopButton, "EquippedIcon", "EquippedIcon").gameObject, "Label", "EquippedIconText");
			Label(Sprite(shop.pShopButton, "NewObject", "NewIcon").gameObject, "Label", "NewObjectText");

			GameObject itemPanel = Panel(anchor, "ItemPanel");
			ifs.itemPanel = itemPanel;
			ifs.itemSidekickPanel = ItemList(itemPanel, "ItemSidekickPanel", "SidekicksAndVehicles", out shop.pSidekickAnchor);
			ifs.itemGadgetPanel = ItemList(itemPanel, "ItemGadgetPanel", "Gadgets", out shop.pGadgetAnchor);
			ifs.itemUpgradePanel = ItemList(itemPanel, "ItemUpgradePanel", "Upgrades", out shop.pUpgradeAnchor);
			ifs.itemHatPanel = ItemList(itemPanel, "ItemHatPanel", "Hats", out shop.pHatAnchor);

			// The bar under the shop: star pieces, start and the fruit shop
			GameObject inventoryPanel = Panel(anchor, "InventoryPanel");
			ifs.inventoryPanel = inventoryPanel;
			inventoryPanel.AddComponent<InventoryPanel>().interfaceScript = ifs;
			GameObject bottomBar = Add(inventoryPanel, "BottomBarAnchor");
			ifs.InventoryStarMiniPieces = Sprite(bottomBar, "InventoryStarMiniPieces", "StarPieces0");
			ifs.InventoryStarPiecesLabel = Label(bottomBar, "InventoryStarPiecesLabel", null);
			Button(bottomBar, "InventoryStartGameButton");
			GameObject fruitButtons = Add(bottomBar, "InventoryFruitButtonsAnchor");
			ifs.shopBuyButton = Button(fruitButtons, "ShopBuyButton");

			// The fruit owned, in two rows
			GameObject inventoryFruitPanel = Panel(anchor, "InventoryFruitPanel");
			ifs.inventoryFruitPanel = inventoryFruitPanel;
			inventoryFruitPanel.AddComponent<InventoryFruitPanel>().interfaceScript = ifs;
			shop.pRow1 = Add(inventoryFruitPanel, "Row1");
			shop.pRow2 = Add(inventoryFruitPanel, "Row2");
			shop.pInventoryPickup = Hidden(inventoryFruitPanel, "InventoryPickup");
			Sprite(shop.pInventoryPickup, "InventoryFruitIcon", null);
			Label(shop.pInventoryPickup, "InventoryFruitStack", null);
		}

		// One scrolling list of the shop, with its buttons and the anchor the item buttons go under.
		GameObject ItemList(GameObject aParent, string aName, string aButtons, out GameObject aAnchor) {
			GameObject list = Panel(aParent, aName);
			Label(list, aName + "Header", aName + "HeaderText");
			Button(list, aButtons + "UpButton", false);
			Button(list, aButtons + "DownButton", false);
			aAnchor = Add(list, aName.Replace("Panel", "Anchor"));
			return list;
		}

		// An on-screen run button: held down and let go rather than clicked. Returns its text.
		GameObject HoldButton(GameObject aParent, string aName) {
			GameObject button = Add(aParent, aName);
			Message(button, pInterface, "OnButtonPress").trigger = UIButtonMessage.Trigger.OnPress;
			Message(button, pInterface, "OnButtonRelease").trigger = UIButtonMessage.Trigger.OnRelease;
			GameObject text = Label(button, aName + "Text", null).gameObject;
			Tween(text);
			return text;
		}

		// The badge on a shop button while something new is in the shop.
		static GameObject NewIcon(GameObject aButton) {
			GameObject icon = Sprite(aButton, "NewIcon", "NewIcon").gameObject;
			Label(icon, "NewLabel", "NewIconText");
			return icon;
		}

		static IEnumerable<string> Languages() {
			string folder = Path.Combine(Engine.DataPath, "Localization");
			if (!Directory.Exists(folder)) {
				return new string[0];
			}
			List<string> languages = new List<string>();
			foreach (string file in Directory.GetFiles(folder, "*.txt")) {
				languages.Add(Path.GetFileNameWithoutExtension(file));
			}
			languages.Sort();
			return languages;
		}

		static GameObject Add(GameObject aParent, string aName) {
			GameObject go = new GameObject(aName);
			go.transform.parent = aParent.transform;
			return go;
		}

		static GameObject Hidden(GameObject aParent, string aName) {
			GameObject go = Add(aParent, aName);
			go.SetActive(false);
			return go;
		}

		// Every panel starts hidden; startScene shows the first ones.
		GameObject Panel(GameObject aParent, string aName) {
			GameObject go = Hidden(aParent, aName);
			pPanels.Add(go.AddComponent<UIPanel>());
			return go;
		}

		// A label; with a key its text comes from the localization table.
		static UILabel Label(GameObject aParent, string aName, string aKey) {
			GameObject go = Add(aParent, aName);
			UILabel label = go.AddComponent<UILabel>();
			if (aKey != null) {
				go.AddComponent<UILocalize>().key = aKey;
			}
			return label;
		}

		static UISprite Sprite(GameObject aParent, string aName, string aSpriteName) {
			UISprite sprite = Add(aParent, aName).AddComponent<UISprite>();
			if (aSpriteName != null) {
				sprite.spriteName = aSpriteName;
			}
			return sprite;
		}

		// A button sending its own name to InterfaceScript.OnButton; by default with a label keyed <name>Text.
		GameObject Button(GameObject aParent, string aName, bool aLabel = true) {
			GameObject go = Add(aParent, aName);
			Message(go, pInterface, "OnButton");
			if (aLabel) {
				Label(go, "Label", aName + "Text");
			}
			return go;
		}

		// A button whose picture OptionsPanel switches.
		GameObject ImageButton(GameObject aParent, string aName) {
			GameObject go = Button(aParent, aName, false);
			UIImageButton image = go.AddComponent<UIImageButton>();
			image.target = go.AddComponent<UISprite>();
			return go;
		}

		static UIButtonMessage Message(GameObject aButton, GameObject aTarget, string aFunction) {
			UIButtonMessage message = aButton.AddComponent<UIButtonMessage>();
			message.target = aTarget;
			message.functionName = aFunction;
			return message;
		}

		// A fade that plays only when the code replays it.
		static void Tween(GameObject aObject) {
			aObject.AddComponent<TweenAlpha>().enabled = false;
		}
	}
}
