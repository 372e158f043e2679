/*
 * Drives the menus through host clicks, keys and waits, and checks which panels are active, the
 * sounds logged, the option flags in Data and what a second launch on the same save keeps.
 * SaveGlobals writes a save before Start so that the first launch reads it; PartsTests uses it
 * too.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	// A save that holds only these Globals; the rest come from the defaults.
	internal static void SaveGlobals(string aFolder, string aGlobals)
	{
		// The file goes to the folder GameTest sets as Engine.PersistentDataPath;
		// {"Branding":"QuavaBex"} becomes {"Globals":{"Branding":"QuavaBex"}}.
		File.WriteAllText(Path.Combine(aFolder, "Save.json"), "{\"Globals\":" + aGlobals + "}");
	}

	static string Sprite(string aButton)
	{
		// A button that GameObject.Find cannot find ends the test with an exception, not a failed
		// assertion.
		return GameObject.Find(aButton).GetComponent<UISprite>().spriteName;
	}

	[Fact]
	public void StartReachesTheMainMenu()
	{
		Start("PC", "wait 1");
		Assert.True(Logged("Audio: music Menu"));
		Assert.True(Logged("Audio: play Interface/Logo"));
		Assert.True(Active("MenuPanel"));
		Assert.True(Active("OptionsPanel"));
		Assert.True(Active("MenuPlayButton"));
		Assert.True(Active("MenuShopButton/NewIcon"));

		// The new icon follows GameData.newStringList: once the list is empty, a tenth of a second
		// of frames hides it.
		GameData.newStringList.Clear();
		Run("wait 0.1");
		Assert.False(Active("MenuShopButton/NewIcon"));
	}

	[Fact]
	public void CreditsReturnToTheMenuByEachBackButton()
	{
		Start("PC", "wait 1");
		foreach (string back in new[] { "CreditsBackButton", "CreditsCancelButton", "BackButton" })
		{
			Run("click MenuCreditsButton");
			Assert.True(Active("CreditsPanel"));
			Assert.False(Active("MenuPanel"));
			// Each back button is tried from a fresh opening of the credits; the short wait lets
			// the return to the menu finish.
			Run("click " + back, "wait 0.1");
			Assert.False(Active("CreditsPanel"));
			Assert.False(Active("BrandingPanel"));
			Assert.True(Active("MenuPanel"));
			Assert.True(Active("OptionsPanel"));
		}
	}

	[Fact]
	public void HelpReturnsToWhereItWasOpened()
	{
		Start("PC", "wait 1", "click HowToPlayButton");
		Assert.True(Active("HelpPanel"));
		Assert.False(Active("MenuPanel"));
		Run("key space");
		Assert.False(Active("HelpPanel"));
		Assert.True(Active("MenuPanel"));

		// Opened from the pause panel, help goes back to the pause panel rather than the menu.
		Run("click MenuPlayButton", "wait 1", "click PauseButton", "click HowToPlayButton");
		Assert.True(Active("HelpPanel"));
		Assert.False(Active("PausePanel"));
		Run("click HelpBackButton");
		Assert.False(Active("HelpPanel"));
		Assert.True(Active("PausePanel"));
	}

	[Fact]
	public void OptionsSwitchMuteAndAreKeptForTheNextStart()
	{
		Start("PC", "wait 1", "click MusicToggleButton");
		Assert.False(Data.music);
		// Music off leaves the menu music playing, muted.
		Assert.True(Scripts.audioManager.GetSound("Menu").mute);

		Run("click SFXToggleButton");
		Assert.False(Data.sfx);
		Assert.False(Data.music);
		// The toggle's own click sound is still played, logged as muted.
		Assert.True(Logged("Audio: play Interface/Select (muted)"));
		Assert.Equal("BtnSfxMuted", Sprite("SFXToggleButton"));

		Run("click QualityToggleButton", "click FullScreenButton", "click InterfaceSwitchButton");
		Assert.False(Data.highDetails);
		Assert.Equal(0, QualitySettings.GetQualityLevel());
		Assert.Equal("BtnNormalQuality", Sprite("QualityToggleButton"));
		Assert.True(Screen.fullScreen);
		Assert.Equal("BtnWindowed", Sprite("FullScreenButton"));
		Assert.Equal("Dash", Scripts.interfaceScript.interfaceLeftButtonText.GetComponent<UILabel>().text);

		// Restart puts the statics back to their first values, so these values can only come from
		// the save.
		Restart();
		Run("wait 1");
		Assert.False(Data.music);
		Assert.False(Data.sfx);
		Assert.False(Data.highDetails);
		Assert.True(GameData.switchControls);
		Assert.Equal("BtnSfxMuted", Sprite("SFXToggleButton"));

		// Three clicks from muted turn the effects on, off and on again; the last played sound is
		// logged without the muted mark.
		Run("click SFXToggleButton", "click SFXToggleButton", "click SFXToggleButton");
		Assert.True(Data.sfx);
		Assert.Equal("Audio: play Interface/Select", Engine.Log.FindLast(line => line.StartsWith("Audio: play")));
		// The effects still playing are heard again too.
		Assert.False(Scripts.audioManager.GetSound("Select").mute);
	}

	[Fact]
	public void ALanguageButtonChangesTheTexts()
	{
		Start("PC", "wait 1", "click LanguageSelectorButton");
		Assert.True(Active("Languages"));
		Run("click German");
		Assert.False(Active("Languages"));
		Assert.Equal("German", Localization.instance.currentLanguage);
		Assert.Equal("Spielen", Label("MenuPlayButton/Label"));
		Assert.Equal("Deutsch", Label("LanguageSelectorButton/Label"));
	}

	[Fact]
	public void LinkButtonsOpenTheUrlOfTheTextTable()
	{
		Start("PC", "wait 1");
		string[,] links = {
			{ "MenuFacebookButton", "FacebookURL" }, { "FacebookButton", "FacebookURL" }, { "TwitterButton", "TwitterURL" },
			{ "MoreGamesButton", "MoreGamesURL" }, { "MenuMoreGamesButton", "MoreGamesURL" }, { "BrandingButton", "BrandingURL" },
			{ "BrandingNorronor", "BrandingURL" }, { "BrandingJalriRa", "BrandingURL" } };
		for (int i = 0; i < links.GetLength(0); i++)
		{
			// Clearing the log for each button makes Contains see only that button's open call.
			Engine.Log.Clear();
			Scripts.interfaceScript.OnButton(links[i, 0]);
			Assert.Contains("Application.OpenURL: " + Localization.instance.Get(links[i, 1]), Engine.Log);
			// Every link text in the table must be an https address.
			Assert.StartsWith("https://", Localization.instance.Get(links[i, 1]));
		}
	}

	[Fact]
	public void QuitAsksFirstAndEndsOnYes()
	{
		Start("PC", "wait 1", "click MenuQuitButton");
		Assert.True(Active("ConfirmationPanel"));
		Run("click ConfirmationNoButton");
		Assert.False(Active("ConfirmationPanel"));
		Assert.True(Active("MenuPanel"));
		Assert.False(Game.Ended);

		// The wait lets the quit run to its end before Game.Ended is read.
		Run("click MenuQuitButton", "click ConfirmationYesButton", "wait 1");
		Assert.True(Logged("Quit Application called"));
		Assert.True(Engine.QuitRequested);
		Assert.True(Game.Ended);
	}

	[Fact]
	public void TheSplashOfItsBrandingsLeadsToTheMenu()
	{
		// Written before Start, so the very first launch shows the QuavaBex splash.
		SaveGlobals(SaveFolder, "{\"Branding\":\"QuavaBex\"}");
		Start("PC");
		Assert.True(Active("SplashPanel"));
		Assert.False(Active("MenuPanel"));
		Run("click SplashDoneButton", "wait 0.1");
		Assert.False(Active("SplashPanel"));
		Assert.True(Active("MenuPanel"));

		// Without a click the splash fades out into the menu by itself.
		Restart();
		Run("wait 3");
		Assert.True(Active("MenuPanel"));
	}

	[Fact]
	public void AnUnknownButtonIsOnlyLogged()
	{
		Start("PC", "wait 1", "click SelectLevel1Button");
		// The unhandled button only logs a warning; the menu still answers the next click.
		Assert.True(Logged("Warning: Button named SelectLevel1Button is not handled in InterfaceScript"));
		Run("click MenuCreditsButton");
		Assert.True(Active("CreditsPanel"));
	}
}
