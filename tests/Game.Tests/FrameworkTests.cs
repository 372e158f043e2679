/*
 * Checks shared game pieces: the object pool, looped sounds, fades with follow-ups, switched
 * controls and medals. Each scenario starts the game with host commands, then reads the game's
 * statics and the engine log.
 */
using UnityEngine;
using Xunit;

public class FrameworkTests : GameTest
{
	[Fact]
	public void ThePoolHandsOutAndTakesBackByName()
	{
		Start("PC", "wait 1");
		PoolManager pool = Scripts.poolManager;
		Assert.Null(pool.GetObject("Shared_Object_Nothing", true));

		GameObject tile = pool.GetObject("Jungle_TypeA_Start_02_Prefab", true);
		Assert.Equal("Jungle_TypeA_Start_02_Prefab", tile.name);
		Assert.True(tile.activeSelf);
		pool.ReturnToPool(tile);
		Assert.False(tile.activeSelf);
		// The returned tile comes back as the same instance, active again.
		Assert.Same(tile, pool.GetObject("Jungle_TypeA_Start_02_Prefab", true));
		Assert.True(tile.activeSelf);

		// It keeps objects it did not hand out as well.
		GameObject own = new GameObject("Shared_PickupMisc_Own");
		pool.ReturnToPool(own);
		Assert.Same(own, pool.GetObject("Shared_PickupMisc_Own", true));
	}

	[Fact]
	public void ALoopedSoundPlaysUntilItsBareNameStopsIt()
	{
		Start("PC", "wait 1", "click MenuShopButton", "wait 2");
		// While playing, the shop's ambient loop is found by its folder path; leaving the shop
		// logs its stop under the bare name, after which nothing is found by it.
		Assert.NotNull(Scripts.audioManager.GetSound("Misc/ShamanShopAmbient"));
		Assert.Null(Scripts.audioManager.GetSound("BaboonWelcome"));

		Run("click ShopHomeButton");
		Assert.True(Logged("Audio: stop ShamanShopAmbient"));
		Assert.Null(Scripts.audioManager.GetSound("ShamanShopAmbient"));
	}

	[Fact]
	public void AFadeCallsItsFollowUpOnceItHasEnded()
	{
		Start("PC", "wait 1");
		GenericFunctionsScript.Fade("QuickWhiteZero");
		Run("wait 0.5");
		GenericFunctionsScript.Fade("FromZeroToBlackQuitApplication");
		// The second fade must end between 0.4 and 0.6 seconds after it starts, and only then does
		// its follow-up end the game.
		Run("wait 0.4");
		Assert.False(Game.Ended);
		Run("wait 0.2");
		Assert.True(Game.Ended);
	}

	[Fact]
	public void SwitchedControlsSwapJumpAndDashOnKeysAndButtons()
	{
		// The on-screen buttons show on touch devices.
		Start("iOS", "wait 1", "click InterfaceSwitchButton", "click MenuPlayButton", "wait 2", "hold right");
		// With the controls switched, holding right gives Jump instead of Action, and holding up
		// gives Action.
		Assert.Equal(1f, GameData.player.input["Jump"]);
		Assert.Equal(0f, GameData.player.input["Action"]);

		Run("release right", "hold up");
		Assert.Equal(0f, GameData.player.input["Jump"]);
		Assert.Equal(1f, GameData.player.input["Action"]);

		// The on-screen left button gives Action too.
		Run("release up", "press InterfaceLeftButton");
		Assert.Equal(0f, GameData.player.input["Jump"]);
		Assert.Equal(1f, GameData.player.input["Action"]);
	}

	[Fact]
	public void AMedalIsAwardedOnceItsProgressIsCompleteAndStaysAwarded()
	{
		Start("PC", "wait 1");
		Scripts.medalsManager.UpdateMedal(9, 2);
		Assert.False(Logged("Medal awarded: 9"));
		// The second call completes the medal's progress; the first alone does not award it.
		Scripts.medalsManager.UpdateMedal(9, 1);
		Assert.True(Logged("Medal awarded: 9"));

		// Saved with the Globals at the next save.
		Run("click InterfaceSwitchButton");
		Restart();
		// After the save and the restart the medal stays awarded, so a further update does not
		// award it again.
		Scripts.medalsManager.UpdateMedal(9, 1);
		Assert.False(Logged("Medal awarded: 9"));
		Assert.True(GameData.medalProgression["9"].d["Awarded"].b);
	}
}
