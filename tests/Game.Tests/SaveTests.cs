using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
	[Fact]
	public void ProgressComesBackAtTheNextStartAndResetReturnsTheDefaults()
	{
		// Options and switched controls, the credits (which wipe nothing outside debug builds); then a run with fruit
		// and a star piece picked up, which ends in a fall.
		Start("PC", "wait 1", "click MusicToggleButton", "click SFXToggleButton", "click QualityToggleButton",
			"click InterfaceSwitchButton", "click MenuCreditsButton", "click CreditsBackButton", "click MenuPlayButton", "wait 4");
		PlayerController player = GameData.player.playerScript;
		player.scorePickup("Score", 22, "Banana");
		player.scorePickup("StarPiece", 5, "StarPiece");
		player.PlayerTransform.position = new Vector3(GameData.player.distance, -3f, 0f);
		Run("wait 3");
		int best = GameData.player.bestDistance;
		Assert.True(best > 10);

		Restart();
		Assert.Equal(best, GameData.player.bestDistance);
		Assert.Equal(1, GameData.player.starPieces);
		Assert.True(GameData.switchControls);
		Assert.False(Data.music || Data.sfx || Data.highDetails);
		Assert.True(Logged("Audio: music Menu (muted)"));
		// A hat and the wings bought.
		Run("click MenuShopButton", "click ShopBuyButtonCap", "click ShopConfirmButton", "click ShopBuyButtonWings",
			"click ShopConfirmButton", "click ShopHomeButton");

		Restart();
		Assert.Equal(22 - 5 - 10, GameData.player.playerScript.getMoney("Banana"));
		Assert.Equal(new[] { "Cap" }, GameData.boughtHats);
		// The wings come back and are handed out in the first run.
		Run("click MenuPlayButton", "wait 2");
		Assert.True(GameData.player.playerScript.getGadgetScript() != null);
		Run("click PauseButton", "click QuitButton", "click ConfirmationYesButton", "wait 1");

		// Debug builds wipe the progress when the credits open; a later save must not bring it back.
		Data.debug = true;
		Run("click MenuCreditsButton", "click CreditsBackButton", "click MenuShopButton", "click ShopHomeButton");
		Restart();
		Assert.Equal(0, GameData.player.bestDistance);
		Assert.Equal(0, GameData.player.playerScript.getMoney("Banana"));
		Assert.Equal(0, GameData.player.starPieces);
		Assert.Empty(GameData.boughtHats);
		Assert.False(GameData.switchControls);
	}
}
