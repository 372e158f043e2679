/*
 * Drives a new player's run with scripted clicks, keys, swipes and short waits, then checks the
 * player state, the labels, the save file and the log. Each test starts with Play, moves the rhino
 * to chosen x positions with RunTo and JumpAt, and reads the player through the static Player and
 * Rhino properties. Audio and event checks match exact log lines, so Count and Logged see
 * everything logged since the game started. Most tests end with NoExceptions, which fails if
 * Logged finds "Exception:".
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The run of a new player. The start tiles hold a stone block at x = 55; every Rhino tile (at x = 100, 150, ...)
// holds a cage 20 m before its middle (built in some tiles only), fruit, a star piece and a pepper (both from the
// second one on), a cactus 5 m past its middle and a gap with water right after it.
public class RunTests : GameTest
{
	/// <summary>
	/// Read anew on every use, so after a retry or a restart these follow whichever player GameData
	/// holds at that moment.
	/// </summary>
	static PlayerController Player { get { return GameData.player.playerScript; } }
	static Transform Rhino { get { return Player.PlayerTransform; } }

	/// <summary>
	/// Starts on the given platform, waits a second, clicks play and waits again, so every test
	/// begins about a second into a run; touch tests pass "Android".
	/// </summary>
	void Play(string aPlatform = "PC")
	{
		Start(aPlatform, "wait 1", "click MenuPlayButton", "wait 1");
	}

	// Runs frame by frame until the rhino reaches x or the run ends.
	void RunTo(float aX)
	{
		// The cap of 5000 steps of 0.02 s, about 100 s of game time, keeps a rhino that never
		// reaches x from hanging the test. The loop also stops as soon as the player dies, so
		// callers must check alive themselves.
		for (int i = 0; i < 5000 && Rhino.position.x < aX && Player.alive; i++)
		{
			Run("wait 0.02");
		}
	}

	/// <summary>
	/// The positions must rise, since each one is reached before the up key is sent; after a death
	/// RunTo returns at once and the remaining keys still go out.
	/// </summary>
	void JumpAt(params float[] aXs)
	{
		foreach (float x in aXs)
		{
			RunTo(x);
			Run("key up");
		}
	}

	static int Count(string aLine)
	{
		// Counts exact matches only, so a line with a suffix such as " (muted)" is not counted.
		return Engine.Log.Count(line => line == aLine);
	}

	static void NoExceptions()
	{
		Assert.False(Logged("Exception:"));
	}

	[Fact]
	public void PlayRunsOverTilesSpawnedAheadAndPooledBehind()
	{
		Play();
		Assert.True(Logged("Audio: music Jungle"));
		Assert.True(Logged("Audio: play Player/RhinoCheer"));
		Assert.True(Active("InterfacePanel"));
		Run("wait 4");
		Assert.True(GameData.player.distance > 20);
		// The distance is the floor of the rhino's x: at x = 27.8 it is 27 and the label reads
		// "27m".
		Assert.Equal(Mathf.FloorToInt(Rhino.position.x), GameData.player.distance);
		Assert.Equal(GameData.player.distance + "m", Label("DistanceLabel"));

		// 45 clears the stone block at 55, 74 comes before the cage at 80, and 100 and 152 clear
		// the cacti at 105 and 155 and the gaps after them.
		JumpAt(45, 74, 100, 152);
		RunTo(170);
		Assert.True(Player.alive);
		// The tile passed at 100 went back to the pool and came out again at 250.
		GameObject[] tiles = Engine.AllObjects().Where(o => o.name == "Jungle_Rhino_01_Prefab").ToArray();
		// With the rhino at 170 only three instances exist, so the one passed at 100 must have
		// been reused rather than a fourth one built.
		Assert.Equal(3, tiles.Length);
		// Sorted so that the check does not depend on the order of the object list.
		Assert.Equal(new[] { 150f, 200f, 250f }, tiles.Select(o => o.transform.position.x).OrderBy(x => x));
		// A cactus at 255 is 5 m past the middle of the tile at 250, which shows that objects are
		// placed again when a tile comes out of the pool.
		Assert.Contains(Scripts.obstacleManager.getObstacleList(), o => o.name == "Shared_Object_CactusA" && o.transform.position.x == 255f);
		Assert.Contains(Scripts.pickupManager.GetPickupList(), o => o.transform.position.x > 230f);
		// Nothing 10 m or more behind the rhino may stay in either list: with the rhino at 170, an
		// obstacle at 160 fails the check.
		Assert.DoesNotContain(Scripts.obstacleManager.getObstacleList(), o => o.transform.position.x + 10 <= Rhino.position.x);
		Assert.DoesNotContain(Scripts.pickupManager.GetPickupList(), o => o.transform.position.x + 10 <= Rhino.position.x);
		NoExceptions();
	}

	[Fact]
	public void KeysJumpAndDashAndSwitchedControlsSwapThem()
	{
		Play();
		RunTo(25);
		Run("key up");
		Assert.True(Rhino.rigidbody.velocity.y > 5f);
		Assert.Equal(1, Count("Audio: play Player/RhinoJump"));

		// The dash runs at twice the speed and breaks the stone block.
		RunTo(46);
		Run("key right");
		// Exactly 14 means the dash is twice a run speed of 7.
		Assert.Equal(14f, Rhino.rigidbody.velocity.x);
		RunTo(60);
		Assert.True(Player.alive);
		Assert.True(Logged("Audio: play Misc/StoneBlockDestruct"));

		// The switch button is reached through the pause panel, so the order is pause, switch,
		// continue.
		Run("click PauseButton", "click InterfaceSwitchButton", "click ContinueButton");
		Assert.True(GameData.switchControls);
		RunTo(74);
		// With switched controls right jumps and up dashes, which brings both counts to 2 with the
		// first dash at 46.
		Run("key right");
		Assert.Equal(2, Count("Audio: play Player/RhinoJump"));
		RunTo(95);
		Run("key up");
		Assert.Equal(2, Count("Audio: play Player/RhinoDash"));
		NoExceptions();
	}

	[Fact]
	public void SwipesAndOnScreenButtonsJumpAndDashOnTouchDevices()
	{
		Play("Android");
		RunTo(25);
		Run("swipe up");
		Assert.Equal(1, Count("Audio: play Player/RhinoJump"));
		RunTo(46);
		Run("swipe right");
		Assert.Equal(1, Count("Audio: play Player/RhinoDash"));
		RunTo(74);
		// Press and unpress make a full tap; the left button jumps and the right one dashes.
		Run("press InterfaceLeftButton", "unpress InterfaceLeftButton");
		Assert.Equal(2, Count("Audio: play Player/RhinoJump"));
		RunTo(95);
		Run("press InterfaceRightButton", "unpress InterfaceRightButton");
		Assert.Equal(2, Count("Audio: play Player/RhinoDash"));
		NoExceptions();
	}

	[Fact]
	public void FruitStarPieceAndPepperArePickedUp()
	{
		Play();
		// Bananas lie before the stone block.
		RunTo(45);
		// The running count, the purse total and the stack label must all show the same number.
		int bananas = Player.getMoney("Banana");
		Assert.True(bananas >= 3);
		Assert.Equal(bananas, Player.getTotalCurrency()["Banana"].i);
		Assert.Equal(bananas.ToString(), GameObject.Find("InterfaceFruitIconBanana/InterfaceFruitStack").GetComponent<UILabel>().text);

		JumpAt(45, 74, 100);
		RunTo(149);
		// The star piece and the pepper of the tile at 150 lie before x = 149.
		Assert.Equal(1, GameData.player.starMiniPieces);
		Assert.Equal("StarPieces1", GameObject.Find("StarPieceSprite").GetComponent<UISprite>().spriteName);
		Assert.True(Player.isPowerUpActive());
		Assert.True(Logged("Audio: music RhinoChiliPepper"));

		// The pepper breaks the next cactus and lasts 8 s.
		JumpAt(152, 202);
		Run("wait 1");
		Assert.True(Player.alive);
		// After the jumps at 152 and 202 and one more second, the 8 s have passed.
		Assert.False(Player.isPowerUpActive());
		Assert.True(Logged("Audio: stop RhinoChiliPepper"));
		NoExceptions();
	}

	[Fact]
	public void HittingAWallEndsTheRunWithTheResultsAndANewBest()
	{
		Play();
		// Without a jump the rhino stops at the stone block and is dead well within 12 s; the
		// logged event names the block and a distance band.
		Run("wait 12");
		Assert.False(Player.alive);
		Assert.True(Logged("Flurry: rhino death {Value1=BlockStoneA,Value2=Under500}"));
		Assert.True(Active("ResultsPanel"));
		Assert.True(Active("GameOverPanel"));
		Assert.Equal("53m", GameObject.Find("ResultsPanel/Distance/DistanceLabel").GetComponent<UILabel>().text);
		Assert.True(Active("NewBestRun"));
		// Spaces are removed so the check holds however the save file is spaced.
		Assert.Contains("\"BestDistance\":53", File.ReadAllText(Path.Combine(SaveFolder, "Save.json")).Replace(" ", ""));
		NoExceptions();
	}

	[Fact]
	public void FallingIntoTheWaterEndsTheRun()
	{
		Play();
		// The pepper at 148 breaks the cactus at 155, and the rhino runs on into the gap.
		JumpAt(45, 74, 100);
		RunTo(200);
		Assert.False(Player.alive);
		Assert.True(Logged("Audio: play Player/RhinoSplash"));
		// A y below -2 puts the rhino down in the water gap, not on a tile.
		Assert.True(Rhino.position.y < -2f);
		Run("wait 3");
		Assert.True(Active("ResultsPanel"));
		NoExceptions();
	}

	[Fact]
	public void MilestoneFlagsStandAtEach1000AndDistanceMedalsAreCounted()
	{
		Play();
		// Set down where a long run would be; the level checks the distance each frame.
		Rhino.position = new Vector3(980f, 1f, 0f);
		Run("wait 0.04");
		// Once the rhino is past 980, the next flag already stands at 1000.
		Assert.Equal(1000f, GameObject.Find("Flag1(Clone)").transform.position.x);
		Rhino.position = new Vector3(5000f, 1f, 0f);
		Run("wait 0.04");
		// All three medals are checked after a single jump to 5000, so they are awarded in the
		// same frame checks.
		Assert.True(GameData.medalProgression["2"].d["Awarded"].b);
		Assert.True(GameData.medalProgression["3"].d["Awarded"].b);
		Assert.True(GameData.medalProgression["10"].d["Awarded"].b);
		NoExceptions();
	}

	[Fact]
	public void RetryStartsAFreshRunThatIsHeard()
	{
		Play();
		Run("wait 12");
		// Later checks skip the lines logged up to the death, so they see only the new run.
		int dead = Engine.Log.Count;
		Run("click ResultsStartGameButton", "wait 4");
		Assert.True(Player.alive);
		Assert.True(Rhino.position.x > 5f);
		Assert.False(Active("ResultsPanel") || Active("GameOverPanel"));
		Assert.True(Active("InterfacePanel"));
		// The small sign marks the best distance of the run before, 53 m, at x = 53.
		Assert.Equal(53f, GameObject.Find("Shared_Object_TutorialSignSmall(Clone)").transform.position.x);
		Assert.Equal("53m", GameObject.Find("Shared_Object_TutorialSignSmall(Clone)/DistanceLabel").GetComponent<UILabel>().text);
		Assert.Contains("Audio: play Player/RhinoLand", Engine.Log.Skip(dead));
		// No audio line after the retry may be muted.
		Assert.DoesNotContain(Engine.Log.Skip(dead), line => line.EndsWith("(muted)"));

		Run("wait 2", "click PauseButton", "click RetryButton");
		// A retry from pause puts the rhino back at 0 and time back to normal speed at once.
		Assert.Equal(0f, Rhino.position.x);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Active("Jungle_TypeA_Start_01_Prefab(Clone)"));
		Run("wait 3");
		Assert.True(Rhino.position.x > 5f);
		NoExceptions();
	}

	[Fact]
	public void HomeAsksAndReturnsToTheMenuWithTheRhinoIdling()
	{
		Play();
		Run("wait 12", "click ResultsHomeButton");
		Assert.True(Active("ConfirmationPanel"));
		Run("click ConfirmationYesButton", "wait 1");
		Assert.True(Active("MenuPanel"));
		Assert.False(Active("ResultsPanel"));
		// Menu music is logged once at the first start and once on the return.
		Assert.Equal(2, Count("Audio: music Menu"));
		Assert.Equal(0f, Rhino.position.x);
		// The wave starts 1.5 s after the return.
		Run("wait 1.5");
		Assert.True(Rhino.animation.IsPlaying("RhinoPlayerWait1"));
		NoExceptions();
	}

	[Fact]
	public void PauseStopsTheRunUntilContinueOrSpaceAndQuitAsksFirst()
	{
		Play();
		Run("wait 2", "click PauseButton");
		// While paused, time stands still and the music drops to 0.3; the unchanged x after a
		// second of waiting shows that nothing moves.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Active("PausePanel"));
		Assert.True(Active("ToStartButton"));
		Assert.Equal(0.3f, Scripts.audioManager.GetSound("Jungle").volume);
		float x = Rhino.position.x;
		Run("wait 1");
		Assert.Equal(x, Rhino.position.x);

		Run("click ContinueButton");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(1f, Scripts.audioManager.GetSound("Jungle").volume);
		Assert.False(Active("PausePanel"));

		// Space closes the pause panel just as Continue does.
		Run("click PauseButton", "key space");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Active("PausePanel"));

		Run("click PauseButton", "click QuitButton");
		Assert.True(Active("ConfirmationPanel"));
		NoExceptions();
	}

	[Fact]
	public void CameraFollowsShakesOnADashAndStopsForDeathAndShop()
	{
		Play();
		RunTo(30);
		Transform camera = GameObject.Find("MainCamera").transform;
		// The camera leads the rhino by 4 on x and holds y at 3, checked to three decimals.
		Assert.Equal(Rhino.position.x + 4f, camera.position.x, 3);
		Assert.Equal(3f, camera.position.y, 3);

		RunTo(46);
		Run("key right");
		bool shaken = false;
		// A shake counts if y moves more than 0.01 from 3 in any of ten 0.02 s frames after the
		// dash.
		for (int i = 0; i < 10; i++)
		{
			Run("wait 0.02");
			shaken |= Mathf.Abs(camera.position.y - 3f) > 0.01f;
		}
		Assert.True(shaken);

		// Without a jump the rhino hits the next obstacle; the camera stays where it was.
		RunTo(200);
		Vector3 atDeath = camera.position;
		Run("wait 1");
		Assert.Equal(atDeath, camera.position);
		Run("wait 2", "click ResultsShopButton");
		// Opening the shop moves the camera to x = -45.
		Assert.Equal(-45f, camera.position.x, 3);
		NoExceptions();
	}

	[Fact]
	public void AdsShowAfterADeathAndFromTheSecondStartOn()
	{
		Play();
		// The first start shows no start ad; the death shows one, and after a restart the start ad
		// follows.
		Assert.False(Logged("Chartboost: interstitial StartFromDesk"));
		Run("wait 12");
		Assert.True(Logged("Chartboost: interstitial RhinoDeath"));
		Restart();
		Run("wait 1");
		Assert.True(Logged("Chartboost: interstitial StartFromDesk"));
		NoExceptions();
	}
}
