/*
 * Checks the shop by writing a save file where a purse is needed, then clicking through the menu,
 * the shop and the buy screens. Results are read from labels, the save file, the log and the text
 * that Game.Show returns. SaveFruit has to run before Start, since the purse is expected to be
 * there from the first screen on. Prices show in the fruit left over: 12 bananas minus the cap
 * leave 7.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
	// A saved purse, as a returning player has it.
	void SaveFruit(string aCurrency, int aStars = 0)
	{
		// aCurrency goes in as raw members: "\"Banana\":35,\"Apple\":20" with 1 star gives
		// {"Globals":{"StarPiece":1,"Currency":{"Banana":35,"Apple":20}}}.
		File.WriteAllText(Path.Combine(SaveFolder, "Save.json"),
			"{\"Globals\":{\"StarPiece\":" + aStars + ",\"Currency\":{" + aCurrency + "}}}");
	}

	bool Shows(string aLine)
	{
		// A substring check, so a line given without a suffix also matches lines that carry one,
		// such as ": Equipped".
		return Game.Show().Contains(aLine);
	}

	[Fact]
	public void ShopOpensFromTheMenuAndTheResults()
	{
		Start("PC", "click MenuShopButton");
		Assert.Equal("Welcome to the shop!", Label("FruitHeaderLabel"));
		Assert.True(Logged("Audio: play Misc/ShamanShopAmbient"));
		Assert.True(Logged("Audio: play Interface/BaboonWelcome"));
		// Hippo carries the New badge, and the locked Flamingo shows its star price of 1.
		Assert.True(Shows("  button ShopBuyButtonHippo: New"));
		Assert.True(Shows("  button ShopBuyButtonFlamingo: 1"));
		Assert.True(Active("ShopBuyButtonUFOTurbo") && Active("ShopBuyButtonCap") && Active("ShopBuyButtonSuperman"));
		// The fruit-pack button stays hidden on PC; the tests that click it run on iOS and
		// Android.
		Assert.False(Active("ShopBuyButton"));

		Run("click ShopHomeButton");
		Assert.True(Active("MenuPanel"));
		Assert.False(Active("ShopPanel"));
		Assert.True(Logged("Audio: stop ShamanShopAmbient"));

		Run("click MenuPlayButton");
		// Waits up to 60 s for the run to end and the results to offer the shop.
		for (int i = 0; i < 60 && !Active("ResultsShopButton"); i++)
		{
			Run("wait 1");
		}
		Run("click ResultsShopButton");
		Assert.True(Active("ShopPanel"));
		// One ambient sound for each time the shop is opened.
		Assert.Equal(2, Engine.Log.FindAll(line => line == "Audio: play Misc/ShamanShopAmbient").Count);
		Assert.Equal("Welcome to the shop!", Label("FruitHeaderLabel"));

		Run("click ShopStartGameButton", "wait 1");
		Assert.False(Active("ShopPanel"));
		Assert.True(Active("InterfacePanel"));
	}

	[Fact]
	public void LanesScrollAndTheFirstSelectionShowsItsItem()
	{
		// Down, down, up scrolls the lane one step, so Hippo is out of view and Rocket not yet in
		// it.
		Start("PC", "click MenuShopButton", "click SidekicksAndVehiclesDownButton", "click SidekicksAndVehiclesDownButton",
			"click SidekicksAndVehiclesUpButton");
		Assert.True(Logged("Audio: play Interface/Scroll"));
		Assert.False(Active("ShopBuyButtonHippo"));
		Assert.True(Active("ShopBuyButtonJeep") && Active("ShopBuyButtonRex"));
		Assert.False(Active("ShopBuyButtonRocket"));

		Run("click HatsDownButton");
		// The hats lane cannot scroll further, which plays the unavailable sound.
		Assert.True(Logged("Audio: play Interface/Unavailable"));

		Run("click ShopBuyButtonJeep", "wait 0.1");
		Assert.Equal("Jeep", Label("FruitHeaderLabel"));
		Assert.Equal("Break a cage in the run and Jeep carries you along.", Label("FruitDescriptionLabel"));
		Assert.Equal("10 X", Label("FruitPrice"));
		// Selecting an item clears its New badge.
		Assert.False(Shows("  button ShopBuyButtonJeep: New"));
	}

	[Fact]
	public void FruitBuysWhatThePurseAndTheStarsAllow()
	{
		SaveFruit("\"Banana\":12");
		Start("PC", "click MenuShopButton", "click ShopBuyButtonCap", "click ShopConfirmButton");
		Assert.Equal("Thank you!", Label("FruitHeaderLabel"));
		// 12 bananas less the cap's price of 5 leave 7.
		Assert.Equal("7", Label("InventoryFruitIconBanana/InventoryFruitStack"));
		Assert.True(Shows("  button ShopBuyButtonCap: Equipped"));
		Assert.True(Logged("Flurry: Hat bought {Value1=Cap}"));
		Assert.Equal(1, GameData.medalProgression["9"].d["Progress"].i);
		string save = File.ReadAllText(Path.Combine(SaveFolder, "Save.json"));
		Assert.Contains("\"HatSetting\": \"Cap\"", save);
		// The game writes its save with a space after each colon, and these checks match that
		// spacing.
		Assert.Contains("\"Banana\": 7", save);

		// Too little fruit: no Buy button, the baboon refuses.
		Run("click ShopBuyButtonHippo");
		Assert.Equal("Hippo", Label("FruitHeaderLabel"));
		Assert.False(Active("ShopConfirmButton"));
		Assert.True(Logged("Audio: play Interface/BaboonInsufficient"));

		// Locked: the star count is the price.
		Run("click ShopBuyButtonFlamingo");
		Assert.Equal("Collect more star pieces to unlock this item.", Label("FruitDescriptionLabel"));
		// The player has no stars, and the Flamingo needs 1.
		Assert.Equal("1 X", Label("FruitPrice"));
		Assert.False(Active("ShopConfirmButton"));
		// Neither refused item took any fruit.
		Assert.Equal(7, GameData.player.playerScript.getMoney("Banana"));
	}

	[Fact]
	public void FruitPacksAreCreditedOnlyWhenPaid()
	{
		Start("iOS", "click MenuShopButton", "click ShopBuyButton");
		Assert.True(Active("BuyPanel"));
		Assert.False(Active("ShopPanel"));

		Run("click BuyItem1Button");
		// With no completed purchase, the first pack credits nothing.
		Assert.True(Logged("UnibillScript: Purchase failed: com.jalrira.rhinorushstampede.superfruitpack, nothing credited"));
		Assert.Equal(0, GameData.player.playerScript.getMoney("Banana"));

		// Only the next purchase is completed, so item 2 is the one that pays out.
		Unibiller.CompleteNextPurchaseForTest();
		Run("click BuyItem2Button", "click BackToShopButton");
		Assert.True(Logged("UnibillScript: Credited 250 Cherry"));
		Assert.True(Active("ShopPanel"));
		// The credited fruit shows up in the inventory stack and in the save file.
		Assert.Equal("250", Label("InventoryFruitIconBanana/InventoryFruitStack"));
		Assert.Contains("\"Cherry\": 250", File.ReadAllText(Path.Combine(SaveFolder, "Save.json")));
	}

	[Fact]
	public void BillingTestListAndLogAreReachable()
	{
		Start("Android", "click MenuShopButton", "click ShopBuyButton", "click BuyItem3Button");
		// On Android the pack button opens a billing test list whose entries are logged.
		Assert.True(Logged("GUI: [superfruitpack - superfruitpack -  - ]"));
		Assert.True(Logged("GUI: Purchasing com.jalrira.rhinorushstampede.megafruitload"));

		Run("gui fruitdeluxe - fruitdeluxe -  -");
		Assert.True(Logged("Unibill: purchase com.jalrira.rhinorushstampede.fruitdeluxe failed"));

		// After Close the list takes no more picks, so no purchase line is logged.
		Run("gui Close", "gui superfruitpack - superfruitpack -  -");
		Assert.False(Logged("Unibill: purchase com.jalrira.rhinorushstampede.superfruitpack"));
	}

	[Fact]
	public void EquippedItemsApplyAtTheNextRunAndClearOnLeavingIt()
	{
		// 35 bananas, 20 apples and 1 star are enough for the four items bought below, which are
		// bought and confirmed in order.
		SaveFruit("\"Banana\":35,\"Apple\":20", 1);
		Start("PC", "click MenuShopButton");
		foreach (string item in new[] { "Wings", "Catapult", "Cap", "DoubleJump" })
		{
			Run("click ShopBuyButton" + item, "click ShopConfirmButton");
		}
		Run("click ShopStartGameButton", "wait 2");
		PlayerController player = GameData.player.playerScript;
		Assert.True(player.getGadgetScript() != null);
		Assert.True(Logged("Audio: play Player/RhinoFly"));
		Assert.True(Active("Hat_Cap(Clone)"));
		Assert.True(Data.Shared["Upgrades"].d["DoubleJump"].d["Active"].b);

		Run("click PauseButton", "click QuitButton", "click ConfirmationYesButton", "wait 1", "click MenuShopButton");
		// Leaving the run clears the gadget, boost and sidekick settings, so their joined text is
		// empty.
		Assert.Equal("", GameData.gadgetSetting + GameData.boostSetting + GameData.sidekickSetting);
		// The wings can still be bought, and the cap stays equipped.
		Assert.True(Shows("  button ShopBuyButtonWings") && Shows("  button ShopBuyButtonCap: Equipped"));

		Run("click ShopBuyButtonHippo", "click ShopConfirmButton", "click ShopStartGameButton", "wait 1");
		// The Hippo is bought after the settings were cleared, and its sidekick is active in the
		// next run.
		Assert.True(player.isSideKickActive());
	}
}
