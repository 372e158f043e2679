/*
 * Starts runs, menus and brandings through the host, and calls game scripts directly where a
 * scenario needs a state the commands do not give, such as a completed level, a death or a debug
 * start-up choice. Brandings and save flags come from MenuTests.SaveGlobals followed by Restart,
 * which reads them from that save.
 */
using UnityEngine;
using Xunit;

// The parts that only the scene joins: next level, level choice, brandings, debug start-up, key buttons, the
// game-over panel, self-removal and the debug and cheat flags.
public class PartsTests : GameTest
{
	[Fact]
	public void NextLevelComesBackIntoTheRunWithItsBundle()
	{
		Start("PC", "wait 1", "click MenuPlayButton", "wait 1");
		// With the level completed directly, the results panel's next button brings the run back
		// on level 2.
		Scripts.levelScript.LevelComplete();
		Run("wait 0.1", "click NextLevelButton", "wait 2");
		Assert.Equal(2, Data.level);
		Assert.Contains(Data.requiredBundles, entry => entry.name == "Level2");
		Assert.DoesNotContain(Data.requiredBundles, entry => entry.name == "Level1");
		Assert.True(Active("InterfacePanel"));
		Assert.False(Active("ResultsPanel"));
		Assert.True(GameData.updateGame);
		Assert.True(GameData.player.distance > 0);
	}

	[Fact]
	public void TheLevelChoiceSetsUpItsSixButtons()
	{
		Start("PC", "wait 0.1");
		for (int i = 1; i < 7; i++)
		{
			GameObject button = GameObject.Find("SelectLevel" + i + "Button");
			Assert.True(button.GetComponent<BoxCollider>().enabled);
			Assert.Equal("Level" + i, button.transform.Find("Image").GetComponent<UISprite>().spriteName);
			Assert.Equal("Level " + i, button.transform.Find("Label").GetComponent<UILabel>().text);
		}
		// For a new player the unlock label is hidden on button 5 and reads "Locked" on button 6.
		Assert.False(Active("SelectLevel5Button/LabelUnlock"));
		Assert.Equal("Locked", Label("SelectLevel6Button/LabelUnlock"));
	}

	[Fact]
	public void NorronorMovesTheLogoAndShowsItsButtonsOnPc()
	{
		Start("PC", "wait 1");
		Transform logo = GameObject.Find("Logo").transform;
		Assert.Equal(Vector3.zero, logo.localPosition);
		Assert.False(Active("BrandingNorronor"));

		// The Norronor branding is saved after the first launch; Restart reads it, moving the logo
		// up 150 and scaling it to 0.75.
		MenuTests.SaveGlobals(SaveFolder, "{\"Branding\":\"Norronor\"}");
		Restart();
		Run("wait 1");
		logo = GameObject.Find("Logo").transform;
		Assert.Equal(new Vector3(0f, 150f, 0f), logo.localPosition);
		Assert.Equal(new Vector3(0.75f, 0.75f, 1f), logo.localScale);
		Assert.True(Active("BrandingNorronor"));
		Assert.True(Active("ToLeaderboardsButton"));
		Assert.False(Active("MenuFacebookButton"));
		Assert.True(Scripts.interfaceScript.submitScoreButton.activeSelf);
	}

	[Fact]
	public void MiniclipLeaderboardsAndBestScoreGoToThePage()
	{
		MenuTests.SaveGlobals(SaveFolder, "{\"Branding\":\"Miniclip\"}");
		Start("PC", "wait 1");
		// OnButton is called by the button's name, with no click.
		Scripts.interfaceScript.OnButton("MenuLeaderboardsButton");
		Assert.True(Logged("Application.ExternalCall: showLeaderboards()"));

		Run("click MenuPlayButton", "wait 2");
		Scripts.levelScript.LevelComplete();
		Run("wait 0.1");
		// The submitted score is the player's distance as C# prints it, e.g. submitScore(123.5)
		// for 123.5.
		Assert.True(Logged("Application.ExternalCall: submitScore(" + GameData.player.distance + ")"));
	}

	[Fact]
	public void IosShowsGameCenter()
	{
		Start("iOS", "wait 1");
		Assert.True(Logged("Game Center: not signed in"));
		Assert.True(Active("GameCenterButton"));
	}

	[Fact]
	public void DebugOverrideStartsTheMenuOrTheInterface()
	{
		Start("PC", "wait 1");
		DebugOverride debug = GameObject.Find("DebugOverride").GetComponent<DebugOverride>();
		// By default both the Menu and Interface objects are active, but the in-game
		// InterfacePanel is not.
		Assert.True(Active("Menu") && Active("Interface"));
		Assert.False(Active("InterfacePanel"));

		debug.startUp = "Interface";
		// SendMessage reruns Start with the new choice: "Interface" hides Menu and shows
		// InterfacePanel with interfaceScript disabled.
		debug.gameObject.SendMessage("Start");
		Assert.False(Active("Menu"));
		Assert.True(Active("InterfacePanel"));
		Assert.False(Scripts.interfaceScript.enabled);

		debug.startUp = "Menu";
		// "Menu" hides Interface while Menu's camera and localization stay active and
		// interfaceScript is enabled again.
		debug.gameObject.SendMessage("Start");
		Assert.False(Active("Interface"));
		Assert.True(Active("Menu/Camera"));
		Assert.True(Active("Menu/Localization"));
		Assert.True(Scripts.interfaceScript.enabled);
	}

	[Fact]
	public void SpaceClicksTheSplashContinueButton()
	{
		MenuTests.SaveGlobals(SaveFolder, "{\"Branding\":\"QuavaBex\"}");
		// The space key, sent before any wait, still reaches the splash's done button, as the log
		// shows.
		Start("PC", "key space", "wait 0.1");
		Assert.True(Logged("Keybutton: SplashDoneButton"));
		Assert.True(Active("MenuPanel"));
	}

	[Fact]
	public void TheSplashRemovesItselfAfterTenSeconds()
	{
		MenuTests.SaveGlobals(SaveFolder, "{\"Branding\":\"QuavaBex\"}");
		Start("PC", "wait 8");
		Assert.NotNull(Scripts.interfaceScript.splashPanel);
		Run("wait 1.1");
		// The == comparison goes through the type's equality operator, which in Unity also counts
		// a destroyed object as null; Assert.Null would check only the reference.
		Assert.True(Scripts.interfaceScript.splashPanel == null);
	}

	[Fact]
	public void GameOverReplaysItsFadeWhenShownAndOnJ()
	{
		Start("PC", "wait 1", "click MenuPlayButton", "wait 1");
		Scripts.interfaceScript.PlayerDied();
		// After the death the game-over fade is running at 2.1 seconds and is over 1.1 seconds
		// later; J starts it again.
		Run("wait 2.1");
		TweenAlpha fade = GameObject.Find("GameOverLabel").GetComponent<TweenAlpha>();
		Assert.True(fade.enabled);
		Run("wait 1.1");
		Assert.False(fade.enabled);
		Run("key j");
		Assert.True(fade.enabled);
	}

	[Fact]
	public void TheFrameCounterTogglesOnBackQuoteOnlyInDebug()
	{
		// Without Data.debug the back-quote key adds no frame counter.
		Start("PC", "wait 1", "click MenuPlayButton", "wait 1", "key `");
		Assert.Null(GameObject.Find("MainCamera").GetComponent<FPSScript>());

		Data.debug = true;
		// With Data.debug set mid-run, back-quote adds FPSScript to the main camera, which logs
		// FPS within a second; pressing it again removes the script.
		Run("key `", "wait 1");
		Assert.NotNull(GameObject.Find("MainCamera").GetComponent<FPSScript>());
		Assert.True(Logged(" FPS"));
		Run("key `");
		Assert.Null(GameObject.Find("MainCamera").GetComponent<FPSScript>());
	}

	[Fact]
	public void ShopCheatKeysWorkOnlyWithTheCheatFlag()
	{
		Start("PC", "wait 1");
		Assert.False(Data.debug || Data.cheats);
		Run("click MenuShopButton", "key t", "key y");
		Assert.Equal(0, GameData.player.playerScript.getMoney("Banana"));
		Assert.Equal(0, GameData.player.starPieces);

		Data.cheats = true;
		Run("key t", "key y");
		// With Data.cheats, t adds 1000 bananas and y one star piece; r sets the bananas back to
		// 0.
		Assert.Equal(1000, GameData.player.playerScript.getMoney("Banana"));
		Assert.Equal(1, GameData.player.starPieces);
		Run("key r");
		Assert.Equal(0, GameData.player.playerScript.getMoney("Banana"));
	}

	[Fact]
	public void DrawLinesInTheSaveDrawsTheGroundRay()
	{
		Start("PC", "wait 1", "click MenuPlayButton", "wait 1");
		Assert.False(Logged("Debug.DrawLine"));

		// The save is overwritten after the first launch; only the restarted run draws lines.
		MenuTests.SaveGlobals(SaveFolder, "{\"DrawLines\":true}");
		Restart();
		Run("wait 1", "click MenuPlayButton", "wait 1");
		Assert.True(Logged("Debug.DrawLine"));
	}
}
