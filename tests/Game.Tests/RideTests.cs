using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Sidekicks, vehicles, gadgets, boosts and upgrades in the run. The level ahead is the host's start tiles (a stone
/// at x 55), then the Rhino tile from x 75 (vehicle and sidekick cages at 80, a cactus at 105, water at 108..114)
/// and, while riding, the rider's own tile (a gap with water 5..11 past each tile's middle).
/// </summary>
public class RideTests : GameTest
{
	static PlayerController Player {
		get { return GameData.player.playerScript; }
	}

	static float X {
		get { return Player.PlayerTransform.position.x; }
	}

	// A new player's run with what the save holds, e.g. the shop's equipped items: "\"SideKick\":\"Jeep\"".
	void StartRun(string aGlobals) {
		File.WriteAllText(Path.Combine(SaveFolder, "Save.json"), "{\"Globals\":{" + aGlobals + "}}");
		Start("PC", "wait 1", "click MenuPlayButton", "wait 1");
	}

	static void RunTo(float aX) {
		for (int i = 0; i < 6000 && X < aX && Player.alive; i++) {
			Engine.Frame();
		}
	}

	static void RunWhile(System.Func<bool> aCondition) {
		for (int i = 0; i < 6000 && aCondition(); i++) {
			Engine.Frame();
		}
	}

	[Fact]
	public void CagesHandOutASidekickAndAVehicleEachRiddenUntilItDies() {
		StartRun("");
		RunTo(49);
		Run("key up");
		RunTo(74);
		Run("key right", "wait 0.5");
		Assert.Equal("Hippo", Player.SideKickSetting);
		Assert.True(Logged("Audio: play Player/HippoSpawn"));
		Assert.Equal("Hippo joins you!", Label("SpriteLabel"));
		Assert.NotNull(GameObject.Find("Jungle_Hippo_01_Prefab"));
		RunWhile(Player.isSideKickActive);
		Assert.True(Logged("Audio: play Player/HippoDeath"));
		Assert.True(Player.alive);
		Assert.Contains("Hippo", GameData.riddenSidekicksAndVehicles);
		// the vehicle cage of the next Rhino tile
		RunTo(124);
		Run("key right", "wait 0.5");
		Assert.Equal("Jeep", Player.SideKickSetting);
		RunWhile(Player.isSideKickActive);
		RunTo(X + 10);
		Assert.True(Player.alive);
	}

	// Each ride's own script: its spawn, its jump and action on the player's two inputs, and its end (the Rocket
	// dives for longer to meet the first stone), after which the rhino runs on.
	[Theory]
	[InlineData("Hippo", "HippoSpawn", "HippoJump", "HippoSuck", 1)]
	[InlineData("Flamingo", "FlamingoSpawn", "FlamingoJump", "FlamingoDash", 1)]
	[InlineData("Rex", "RexRoar", "RexJump", "RexAttack", 1)]
	[InlineData("Dragon", "DragonSpawn", "DragonFlap", "DragonFireBall", 1)]
	[InlineData("Jeep", "JeepSpawn", "JeepJump", "JeepDash", 1)]
	[InlineData("Unicycle", "UnicycleSpawn", "UnicycleJump", "UnicycleDash", 1)]
	[InlineData("Rocket", "RocketSpawn", "RocketAscend", "RocketDescend", 2)]
	[InlineData("Balloons", "BalloonSpawn", "BalloonUp", "BalloonDown", 1)]
	public void EachRideJumpsAndActsOnTheInputsUntilItEnds(string aRide, string aSpawn, string aJump, string aAction, int aActionSeconds) {
		StartRun("\"SideKick\":\"" + aRide + "\"");
		Assert.True(Logged("Audio: play Player/" + aSpawn));
		RunTo(20);
		Run("key up", "wait 0.1");
		Assert.True(Logged("Audio: play Player/" + aJump));
		RunTo(35);
		Run("hold right", "wait " + aActionSeconds, "release right");
		Assert.True(Logged("Audio: play Player/" + aAction));
		RunWhile(Player.isSideKickActive);
		Assert.False(Player.isSideKickActive());
		float tEnd = X;
		Run("wait 3");
		Assert.True(Player.alive);
		Assert.True(X > tEnd + 10);
		Assert.Null(GameObject.Find("ParticleFlamingoFeather_Prefab(Clone)"));
	}

	// A jump ends the rex's dash and its speed; the next dash is as fast as the first.
	[Fact]
	public void TheRexDashSpeedsUpUntilAJumpEndsIt() {
		StartRun("\"SideKick\":\"Rex\"");
		RexScript tRex = GameObject.Find("Rex_Prefab(Clone)").GetComponent<RexScript>();
		float tRun = tRex.pRunSpeed;
		RunTo(22);
		Run("key right", "wait 0.1");
		float tDash = tRex.pRunSpeed;
		Assert.True(tDash > tRun);
		Run("key up", "wait 0.1");
		Assert.Equal(tRun, tRex.pRunSpeed);
		Run("wait 0.8", "key right", "wait 0.1");
		Assert.Equal(tDash, tRex.pRunSpeed);
	}

	// Over its own tile's water at 105, after jumping the start stone and the tile's cactus at 85.
	[Fact]
	public void ARideInTheWaterDiesThereAndTheRhinoRunsOnWithItsMusic() {
		StartRun("\"SideKick\":\"Jeep\"");
		RunTo(49);
		Run("key up");
		RunTo(79);
		Run("key up");
		RunWhile(Player.isSideKickActive);
		Assert.True(Logged("Flurry: rhino death {Value1=Water"));
		Assert.True(Logged("Audio: play Player/JeepDeath"));
		Assert.False(Logged("Audio: music RhinoDown"));
		float tEnd = X;
		Run("wait 1");
		Assert.True(Player.alive);
		Assert.True(X > tEnd + 5);
	}

	[Fact]
	public void TheFlamingoWalksOnTheWater() {
		StartRun("\"SideKick\":\"Flamingo\"");
		RunTo(60);
		Assert.True(Player.isSideKickActive());
		Assert.True(Player.PlayerTransform.position.y < 0);
	}

	// A flying ride meets the Fly patterns (a stone in the air on each of its tiles); the dragon's fireballs blow
	// them up, and 1000 m on one ride count for its medal.
	[Fact]
	public void AFlyingRideFiresThroughItsPatternsAndItsThousandMetresCountForTheMedal() {
		StartRun("\"SideKick\":\"Dragon\"");
		RunTo(45);
		Run("key up", "hold right", "wait 0.3");
		Assert.Equal(Vector3.one, GameObject.Find("DragonFireball").transform.GetChild(0).localScale);
		RunWhile(() => X < 120);
		Assert.Contains(Scripts.obstacleManager.getObstacleList(), o => o.name == "Shared_Object_BlockStoneA" && o.transform.position.y == 1f);
		Assert.True(Logged("Audio: play Misc/Explosion"));
		RunWhile(() => !GameData.medalProgression["8"].d["Awarded"].b);
		Assert.Equal("Dragon", Player.SideKickSetting);
		Assert.True(GameData.medalProgression["8"].d["Awarded"].b);
	}

	// The wings catch the rhino on the Rhino tile's cage at 80 (jumping the start stone first) and, with the
	// double wings bought, once more in its water at 108.
	[Theory]
	[InlineData("", 1)]
	[InlineData("\"DoubleWings\"", 2)]
	public void WingsGiveASecondTryAndTheDoubleWingsAThird(string aUpgrades, int aTries) {
		StartRun("\"GadgetSetting\":\"Wings\",\"AvailableUpgrade\":[" + aUpgrades + "]");
		Assert.True(Logged("Audio: play Misc/WingsSpawn"));
		RunTo(49);
		Run("key up");
		RunTo(115);
		Assert.Equal(aTries, Engine.Log.FindAll(l => l == "Audio: play Misc/WingsActivate").Count);
		Assert.Equal(aTries == 2, Player.alive);
		Assert.Equal("none", Player.pGadgetSetting);
		Assert.Null(GameObject.Find("Wings_Prefab(Clone)"));
	}

	// Bought together with the Superman boost: the rhino flies at 13 m over the boost tiles' fruit at 5 m, which
	// the fruit bird collects and the magnet pulls in only with its upgrade.
	[Theory]
	[InlineData("FruitBird", "", true)]
	[InlineData("FruitMagnet", "", false)]
	[InlineData("FruitMagnet", "\"MagnetSuperStrength\"", true)]
	public void TheFruitBirdAndTheStrongMagnetBringInFruitOutOfReach(string aGadget, string aUpgrades, bool aCollects) {
		StartRun("\"BoostSetting\":\"Superman\",\"GadgetSetting\":\"" + aGadget + "\",\"AvailableUpgrade\":[" + aUpgrades + "]");
		RunTo(100);
		int tFruit = Player.getMoney("Banana");
		RunTo(300);
		Assert.True(Player.PlayerTransform.position.y > 10);
		Assert.Equal(aCollects, Player.getMoney("Banana") > tFruit);
	}

	// The Superman boost from the shop: its music, a 500 m flight over boost tiles that spawn their fruit but not
	// their cactus, then the rhino lands and runs on.
	[Fact]
	public void TheBoostFliesItsDistanceOverOnlyPickupsThenTheRunGoesOn() {
		StartRun("\"BoostSetting\":\"Superman\"");
		RunTo(100);
		Assert.True(Player.isBoostActive());
		Assert.True(Logged("Audio: music Superman"));
		RunTo(400);
		Assert.DoesNotContain(Scripts.obstacleManager.getObstacleList(), o => o.transform.position.x > 100);
		Assert.True(Scripts.pickupManager.GetPickupList().Exists(p => p.transform.position.x > 400));
		RunTo(540);
		Assert.False(Player.isBoostActive());
		Assert.True(Logged("Audio: stop Superman"));
		Assert.True(Player.alive);
		Assert.True(Player.PlayerTransform.position.y < 1);
	}

	// The UFO lasers the start stone out of the rhino's way (it leaves cages alone) and goes with the run.
	[Fact]
	public void TheUfoShootsObstaclesAheadAndEndsWithTheRun() {
		StartRun("\"GadgetSetting\":\"UFO\"");
		RunTo(60);
		Assert.True(Logged("Audio: play Misc/UFOLaser"));
		Assert.True(Player.alive);
		RunTo(100);
		Assert.False(Player.alive);
		Run("wait 4", "click ResultsStartGameButton", "wait 1");
		Assert.True(Logged("Audio: stop UFOActive"));
		Assert.Null(GameObject.Find("UFO_Prefab(Clone)"));
		Assert.Equal("none", GameData.gadgetSetting);
	}

	// The hippo's suck (its own SuckFruits magnet) pulls the fruit ahead toward its mouth.
	[Fact]
	public void TheHipposSuckPullsTheFruitAheadIn() {
		StartRun("\"SideKick\":\"Hippo\"");
		RunTo(34);
		GameObject tFruit = Scripts.pickupManager.GetPickupList().Find(p => p.transform.position.x == 41f);
		Run("hold right", "wait 0.4");
		Assert.True(tFruit.transform.position.x < 41f);
	}
}
