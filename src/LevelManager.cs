/*
 * Builds and recycles an endless run of level tiles, each 50 units wide, along with matching
 * background pieces, and keeps a short queue of each in pBlockList and pBackGroundList. Awake
 * probes the pool for the prefab variants of ten block names, stores an obstacle set for each one
 * found and records which variants exist. InitBlocks then places three start tiles at x = -50, 0
 * and 50. Each frame, Update watches the Target's x; when it passes a threshold, the oldest tile
 * is dropped, a new one is appended further on, speed rises and the background theme steps through
 * the configured list. The sidekick and rhino methods replace the newest tiles, and
 * removeAllBlocks clears everything for a new run.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelManager : MonoBehaviour
{
	// Game Settings
	private List<GameObject> pBlockList;
	/// <summary>
	/// Background pieces appended alongside tiles; moveAllBlocks indexes this list with
	/// pBlockList's indices, so it must hold at least as many entries.
	/// </summary>
	private List<GameObject> pBackGroundList;
	/// <summary>
	/// Slot index of the next tile to spawn; that tile's x position is pTileMultiplier * 50.
	/// </summary>
	private int pTileMultiplier;
	private int pTileIndex;
	/// <summary>
	/// Number of tile thresholds the Target has crossed so far.
	/// </summary>
	private int pTileNumber;
	/// <summary>
	/// X coordinate the Target must reach to trigger the next tile swap.
	/// </summary>
	private int pTileUpdatePosition;
	private Dictionary<string, DicEntry>pData;

	private List<DicEntry>pBlockOrder;
	/// <summary>
	/// Maps each block name to the base names of the prefab variants found by SearchForMore;
	/// InitNewBlock picks one of them by index.
	/// </summary>
	private Dictionary<string, List<string>> pTileList;

	/// <summary>
	/// Variant index chosen for the latest tile, with pPrevRandom holding the one chosen before it.
	/// </summary>
	private int pNextRandom;
	private int pPrevRandom;
	private int pLevelLayer;

	private List<DicEntry>pBackList;
	/// <summary>
	/// Index into pBackList of the current background theme.
	/// </summary>
	private int pBackgroundNR;
	/// <summary>
	/// Direction of background travel: true steps forward through pBackList, false steps back.
	/// </summary>
	private bool bBackground;
	private int pBackgroundChange;
	/// <summary>
	/// Tiles passed since the last background change; for the Cave theme it also supplies the
	/// background variant number.
	/// </summary>
	private int pBackgroundTile;
	private bool bChangeBackground;
	private Material pBackgroundMaterial;

	/// <summary>
	/// Its x position drives tile advancing in Update and the one-or-two-tile choice in the spawn
	/// methods.
	/// </summary>
	public GameObject Target;//the enemy's target

	/// <summary>
	/// Destructible ground children of active tiles, which DestroyInRange can knock out.
	/// </summary>
	private List<GameObject> pDestructGroundList;

	private Material pWaveMaterial;
	private float pScroll;

	private string pNextBlock = "Rhino";

	private float pIncreasePerBlock = 0.1f;
	private float pIncreaseSidekick = 0.1f;

	private string pBackground = "Start";

	private bool pFirstBlock = true; // THe initial platform
	private int pIncreaseSpeed = 5;

	/// <summary>
	/// Registers obstacle sets and fills pTileList before any tile is spawned, because
	/// initStartBlocks and InitNewBlock depend on both.
	/// </summary>
	void Awake()
	{
		Debug.Log("-- INIT LEVEL MANAGER --");
		pData = Data.Shared["LevelSettings"].d;
		pBlockOrder = pData["BlockOrder"].l;

		pLevelLayer = GameData.levelLayer;

		pBlockList = new List<GameObject>();
		pBackGroundList = new List<GameObject>();

		pIncreasePerBlock = GameData.increasement;
		pIncreaseSidekick = GameData.increasementSidekick;

		pBackList = new List<DicEntry>();
		pBackList = pData["Background"].l;
		pBackgroundChange = pData["BackgroundChange"].i;

		pTileList = new Dictionary<string, List<string>>();

		pBackgroundTile = 0;

		GameObject lObject;
		string lString = string.Empty;

		List<string> lBlocks = new List<string>();
		lBlocks.Add("Balloons");
		lBlocks.Add("Boost");
		lBlocks.Add("Dragon");
		lBlocks.Add("Flamingo");
		lBlocks.Add("Hippo");
		lBlocks.Add("Jeep");
		lBlocks.Add("Rex");
		lBlocks.Add("Rhino");
		lBlocks.Add("Rocket");
		lBlocks.Add("Unicycle");

		// Each block is probed through its _01 prefab, and a block without one gets no pTileList
		// entry, so any name InitNewBlock asks for must have an _01 prefab.
		foreach(string lBlock in lBlocks)
		{
			lObject = Scripts.poolManager.GetObject(GameData.world + "_" + lBlock + "_01_Prefab", true);

			if (lObject)
			{
				lString = GameData.world + "_" + lBlock;
				Scripts.obstacleManager.StoreObjectSet(lString + "_01", lObject);
				SearchForMore(lString, lBlock);
				Scripts.poolManager.ReturnToPool(lObject);
			}
		}

		pDestructGroundList = new List<GameObject>();

		// Start tiles are loaded directly rather than pooled, so once their obstacle sets are
		// stored the temporary instances are destroyed.
		lObject = Loader.LoadGameObject("WorldJungle" ,GameData.world + "_Type_Start_01_Prefab");
		Scripts.obstacleManager.StoreObjectSet(GameData.world + "_Type_Start_01", lObject);
		Destroy(lObject);

		lObject = Loader.LoadGameObject("WorldJungle" ,GameData.world + "_TypeA_Start_02_Prefab");
		Scripts.obstacleManager.StoreObjectSet(GameData.world + "_TypeA_Start_02", lObject);
		Destroy(lObject);

		lObject = Loader.LoadGameObject("WorldJungle" ,GameData.world + "_TypeA_Start_03_Prefab");
		Scripts.obstacleManager.StoreObjectSet(GameData.world + "_TypeA_Start_03", lObject);
		Destroy(lObject);

		pBackgroundMaterial = Loader.LoadMaterial("WorldJungle", "JungleSkyGradient_Material");
		pWaveMaterial = Loader.LoadMaterial("WorldJungle", "JungleWater_Material");
	}

	public void InitBlocks()
	{
		initStartBlocks();
		pFirstBlock = true;
	}

	/// <summary>
	/// Probes variants _01 to _04 of one block and registers each prefab it finds; missing numbers
	/// are skipped, so if only _01 and _03 exist they end up at list indices 0 and 1.
	/// </summary>
	private void SearchForMore(string aString, string aBlockname)
	{
		string lNext = string.Empty;

		if(!pTileList.ContainsKey(aBlockname))
		{
			pTileList.Add(aBlockname, new List<string>());
		}

		GameObject lObject;
		for (int i = 1; i < 5; i++)
		{
			lNext = aString + "_0" + i;
			lObject = Scripts.poolManager.GetObject(lNext + "_Prefab", true);
			if (lObject)
			{
				Scripts.obstacleManager.StoreObjectSet(lNext, lObject);
				pTileList[aBlockname].Add(lNext);
				Scripts.poolManager.ReturnToPool(lObject);
			}
			lNext = string.Empty;
		}
	}

	/// <summary>
	/// Sets speed to zero and lays down three start tiles with backgrounds at the origin;
	/// moveAllBlocks then spreads them out and leaves pTileMultiplier at 2, so the next tile lands
	/// at x = 100.
	/// </summary>
	public void initStartBlocks()
	{
		GameData.movementSpeed = 0f;
		List<DicEntry> lOrder = Data.Shared["LevelSettings"].d["BlockOrder"].l;
		List<string> lOrderList = new List<string>();

		for (int i = 0; i < 3; i++)// First 3 tiles are different for start of the game (returning players)
		{
			lOrderList.Add(lOrder[i].s);
		}

		int lRandom = 0;
		string lBGNRString = "01";

		int j;
		int k;
		for (int i = 0; i < 3; i++)
		{
			j = i + 1;
			k = i - 1;
			GameObject lObject = Loader.LoadGameObject("WorldJungle", "WorldJungle/Jungle_TypeA_Start_0" + j + "_Prefab");
			lObject.transform.position = Vector3.zero;
			lObject.layer = pLevelLayer;
			pBlockList.Add(lObject);

			// The first start tile gets no obstacles; the second and third spawn groups at slots 0
			// and 1, which matches the x = 0 and 50 that moveAllBlocks gives them.
			if (i > 0)
			{
				Scripts.obstacleManager.SpawnObstacleGroup(k, "Jungle_TypeA_Start_0" + j, 1);
			}

			// Integer Random.Range excludes its upper bound, so this yields 1 or 2, but the fixed
			// 02, 01, 02 pattern below replaces it.
			lRandom = UnityEngine.Random.Range(1, 3);

			if (lRandom > 9)
			{
				lBGNRString = lRandom.ToString();
			}
			else
			{
				lBGNRString = "0" + lRandom.ToString();
			}

			if (i == 0)
			{
				lBGNRString = "02";
			}
			else if (i == 1)
			{
				lBGNRString = "01";
			}
			else if (i == 2)
			{
				lBGNRString = "02";
			}

			lObject = Scripts.poolManager.GetObject(GameData.world + "_" + pBackground + "_Background_" + lBGNRString + "_Prefab", true);
			lObject.transform.position = Vector3.zero;
			lObject.transform.rotation = Quaternion.Euler(270, -180, 0);

			string lTemp = pBackground;

			// The Start and Cave themes share the Normal sky texture.
			if (lTemp == "Start")
			{
				lTemp = "Normal";
			}

			if (lTemp == "Cave")
			{
				lTemp = "Normal";
			}

			pBackgroundMaterial.SetTexture("_MainTex", Loader.LoadTexture("WorldJungle", "JungleSky_" + lTemp + "_Texture"));

			pBackGroundList.Add(lObject);
		}

		// After the start tiles, the theme switches to the first configured background.
		pBackground = pBackList[0].s;
		moveAllBlocks(); // Move all blocks using the tile size as the increment.
	}

	private void InitNewBlock()
	{
		InitNewBlock(false, true);
	}

	private void InitNewBlock(bool aOverride)
	{
		InitNewBlock(aOverride, true);
	}

	/// <summary>
	/// Appends one tile at slot pTileMultiplier and, when aBackground is set, a background piece at
	/// the same x, then advances the slot.
	/// </summary>
	private void InitNewBlock(bool aOverride, bool aBackground)
	{ 
		// Background a flag to whether to add a background or not.

		pTileIndex++;

		if (pTileIndex >= pBlockOrder.Count)
		{
			pTileIndex = 0;
		}

		int lRandom = 0;
		string lBGNRString = "01";
		string lType = pBlockOrder[pTileIndex].s;

		string lKey = null;
		string[] lString = null;

		// The block comes from player state: Boost if it is active, otherwise the sidekick's
		// setting, otherwise Rhino. Any pNextBlock a caller set beforehand is overwritten here.
		pNextBlock = (GameData.player.playerScript.isSideKickActive()) ? GameData.player.playerScript.SideKickSetting : "Rhino" ;

		if(GameData.player.playerScript.isBoostActive())
		{
			pNextBlock = "Boost";
		}

		if(!aOverride)
		{
			// Picks an index from 0 to Count-1; with four variants, Range(1, 5) gives 1 to 4, and
			// subtracting one gives 0 to 3.
			lRandom = UnityEngine.Random.Range(1, pTileList[pNextBlock].Count+1) - 1;
		}
		else
		{
			lRandom = 0;
		}
		
		// Later checks win: the first block always uses variant 0, then the repeat setting
		// applies, then the override or random pick.
		if(GameData.repeater)
		{
			lRandom = GameData.repeatBlock - 1;
		}
		
		if(pFirstBlock)
		{
			lRandom = 0;
		}
		
		pPrevRandom = pNextRandom;
		pNextRandom = lRandom;
		
		GameObject lObject = Scripts.poolManager.GetObject(pTileList[pNextBlock][lRandom] + "_Prefab", true);

		// Add Destruction ground list
		foreach(Transform child in lObject.transform)
		{
			if(child.name.Contains("Destruct"))
			{
				pDestructGroundList.Add(child.gameObject);
				child.gameObject.SetActive(true);// in case we return gameobjects with destructable ground back to the pool, activate them.
			}
		}
		// End


		lObject.transform.position = new Vector3((pTileMultiplier) * 50, 0, 0);
		lObject.layer = pLevelLayer;
		pBlockList.Add(lObject);

		// Obstacles are keyed by the same slot index that SpawnNewRhino later passes to
		// DestroyChildren.
		Scripts.obstacleManager.SpawnObstacleGroup(pTileMultiplier, pTileList[pNextBlock][lRandom], 1, aOverride);

		lObject = null;

		# region Background Initialization
		if (aBackground) // Just a flag so i can opt put of adding background to the environment.
		{
			// Volcano draws from three background variants (Range gives 1 to 3); other themes draw
			// from two.
			if(pBackground == "Volcano")
			{
				lRandom = UnityEngine.Random.Range(1, 4);
			}
			else
			{
				lRandom = UnityEngine.Random.Range(1, 3);
			}
			
			// After a change, Cave holds for only 2 tiles, while other themes use the configured
			// interval that Update compares pBackgroundTile against.
			if(bChangeBackground)
			{
				if(pBackground == "Cave")
				{
					pBackgroundChange = 2;
				}
				else
				{
					pBackgroundChange = pData["BackgroundChange"].i;
				}
			}
			
			// Pads the variant number to two digits, so 2 becomes 02.
			if(lRandom > 9)
			{
				lBGNRString = lRandom.ToString();
			}
			else
			{
				lBGNRString = "0" + lRandom.ToString();
			}
			
			// Cave pieces follow the tile counter, so consecutive cave tiles use 01, 02 and so on
			// in order.
			if(pBackground == "Cave")
			{
				lBGNRString = "0" + pBackgroundTile;
			}
			
		string lTemp = pBackground;
		
		if (lTemp == "Start")
		{
			lTemp = "Normal";
		}
		
		if(lTemp == "Cave")
		{
			lTemp = "Normal";
		}

		if(pBackground != "Cave")
		{
			pBackgroundMaterial.SetTexture("_MainTex", Loader.LoadTexture("WorldJungle", "JungleSky_" + lTemp + "_Texture"));
		}
		
		lObject = Scripts.poolManager.GetObject(GameData.world + "_" + pBackground + "_Background_" + lBGNRString + "_Prefab", true);
		
			// If the numbered piece is not in the pool, the counter restarts at 1 and variant 01
			// is used, so the cave cycles back to its first piece.
			if(lObject == null)
			{
				pBackgroundTile = 1;
				lObject = Scripts.poolManager.GetObject(GameData.world + "_" + pBackground + "_Background_0" + pBackgroundTile + "_Prefab", true);
			}
			
			lObject.transform.position = new Vector3((pTileMultiplier) * 50, 0, 0);	
			
			pBackGroundList.Add(lObject);
			
			lObject.transform.rotation = Quaternion.Euler(270, -180, 0);
		}
		#endregion 

		// Only the first tile after a reset is forced to variant 0.
		pFirstBlock = false;
		pTileMultiplier++;
	}

	private void Update()
	{
        if (!GameData.updateGame) return;
        if (!GameData.player.playerScript.alive) return;
		pScroll +=Time.deltaTime;
		pWaveMaterial.SetTextureOffset("_MainTex", new Vector2(0.2f, 0) * pScroll);
		// Fires once per tile; after the third crossing, pTileNumber is 3 and the next threshold
		// is 3 * 50 + 15 = 165.
		if (Target.transform.position.x >= pTileUpdatePosition)
		{
			pTileNumber++;
			pBackgroundTile++;
			
			pTileUpdatePosition = (pTileNumber * 50) + 15;

			// RemoveOldBlock also spawns the replacement, so the number of active tiles stays
			// constant.
			RemoveOldBlock(); // Remove the tile behind the player

			// Speed rises only once more than three slots have been used and no boost is running;
			// with a sidekick, vehicle speed grows instead of running speed.
			if(pTileMultiplier > 3)
			{
                if (GameData.player.playerScript.pBoostSetting == "none" || GameData.player.playerScript.pBoostSetting == string.Empty)
				{
					if(!GameData.player.sidekickActive)
					{
						GameData.movementSpeed += pIncreasePerBlock;
					}
					else
					{
						GameData.vehicleSpeed += pIncreaseSidekick;
					}
					GameData.player.playerScript.updateSpeed();
				}
			}
			
			// The theme moves back and forth through pBackList; with three entries the index goes
			// 0, 1, 2, 1, 0, 1, and each step happens once pBackgroundTile exceeds
			// pBackgroundChange.
			if(pBackgroundTile > pBackgroundChange && bBackground)
			{
				pBackgroundNR ++;
				bChangeBackground = true;
				pBackgroundTile = 0;
			}
			else if(pBackgroundTile > pBackgroundChange && !bBackground)
			{
				pBackgroundNR --;
				bChangeBackground = true;
				pBackgroundTile = 0;
			}

			// RemoveOldBlock has already spawned this crossing's tile, so a theme change first
			// shows on the following tile.
			pBackground = pBackList[pBackgroundNR].s;

			if(pBackgroundNR >= pBackList.Count - 1)
			{
				bBackground = false;
			}
			else if (pBackgroundNR <= 0)
			{
				bBackground = true;
			}
		}

		// Each distance medal is given once per run, guarded by its passed flag.
		if(!GameData.player.passed2500Meters && GameData.player.distance >= 2500)
		{
			GameData.player.passed2500Meters = true;
			Scripts.medalsManager.UpdateMedal(2, 1);
		}
		
		if(!GameData.player.passed5000Meters && GameData.player.distance >= 5000)
		{
			GameData.player.passed5000Meters = true;
			Scripts.medalsManager.UpdateMedal(3, 1);
		}
		
		// A sidekickStartdist of -999 marks this medal as already given; values above -998 mean it
		// is still pending.
		if(GameData.player.playerScript.SideKickSetting != string.Empty && GameData.player.sidekickStartdist > -998 && GameData.player.distance - GameData.player.sidekickStartdist >= 1000)
		{
			GameData.player.sidekickStartdist = -999;
			Scripts.medalsManager.UpdateMedal(8, 1);
		}
		
		if(!GameData.player.passed3000Meters && GameData.player.distance >= 3000)
		{
			GameData.player.passed3000Meters = true;
			if(!GameData.player.usedSidekickThisRun)
			{
				Scripts.medalsManager.UpdateMedal(10, 1);
			}
		}
	}

	/// <summary>
	/// Places tiles and backgrounds from x = -50 in 50-unit steps and leaves pTileMultiplier and
	/// pTileIndex at the last slot used. The first threshold uses an offset of 25 instead of the
	/// usual 15.
	/// </summary>
	private void moveAllBlocks()
	{
		int lCountUp = -1;

		for (int i = 0; i < pBlockList.Count; i++)
		{
			pBlockList[i].transform.position = new Vector3(lCountUp * 50, 0, 0);
			pBackGroundList[i].transform.position = new Vector3(lCountUp * 50, 0, 0);
			lCountUp++;
			pTileMultiplier = lCountUp;
			pTileIndex = lCountUp;
		}

		pTileUpdatePosition = (pTileNumber * 50) + 25;
	}

	/// <summary>
	/// Start tiles came from Loader rather than the pool, so they are destroyed instead of
	/// returned.
	/// </summary>
	private void RemoveOldBlock()
	{
		GameObject lTile = pBlockList[0];
		if (lTile.name.Contains("Start"))
		{
			Destroy(lTile);
		}
		else
		{
			Scripts.poolManager.ReturnToPool(lTile);
		}

		// Remove Desturct Ground First
			foreach(Transform child in lTile.transform)
			{
				if(child.name.Contains("Destruct"))
				{
					pDestructGroundList.Remove(child.gameObject);
				}
			}
		// End
		pBlockList.RemoveAt(0);

		
		lTile = pBackGroundList[0];
		Scripts.poolManager.ReturnToPool(lTile);
		pBackGroundList.RemoveAt(0);

		InitNewBlock();
	}

	/// <summary>
	/// Removes the newest tile and, if asked, the newest background; callers must lower
	/// pTileMultiplier themselves so that the next InitNewBlock reuses the freed slot.
	/// </summary>
	private void RemoveNewBlock(bool aBackground)
	{
		GameObject lTile = pBlockList[pBlockList.Count - 1];
		if (lTile.name.Contains("Start"))
		{
			Destroy(lTile);
		}
		else
		{
			Scripts.poolManager.ReturnToPool(lTile);
		}

		// Remove Desturct Ground First
		foreach(Transform child in lTile.transform)
		{
			if(child.name.Contains("Destruct"))
			{
				pDestructGroundList.Remove(child.gameObject);
			}
		}
		// End

		pBlockList.RemoveAt(pBlockList.Count - 1);
		
		if (aBackground)
		{
			lTile = pBackGroundList[pBackGroundList.Count - 1];
			Scripts.poolManager.ReturnToPool(lTile);
			pBackGroundList.RemoveAt(pBackGroundList.Count - 1);
		}
	}

	/// <summary>
	/// Works like RemoveNewBlock called twice, removing the two newest tiles.
	/// </summary>
	private void RemoveNewBlocks(bool aBackground)
	{
		GameObject lTile = pBlockList[pBlockList.Count - 1];
		
		if (lTile.name.Contains("Start"))
		{
			Destroy(lTile);
		}
		else
		{
			Scripts.poolManager.ReturnToPool(lTile);
		}
		
		// Remove Desturct Ground First
		foreach(Transform child in lTile.transform)
		{
			if(child.name.Contains("Destruct"))
			{
				pDestructGroundList.Remove(child.gameObject);
			}
		}
		// End

		pBlockList.RemoveAt(pBlockList.Count - 1);

		if (aBackground)
		{
			lTile = pBackGroundList[pBackGroundList.Count - 1];
			Scripts.poolManager.ReturnToPool(lTile);
			pBackGroundList.RemoveAt(pBackGroundList.Count - 1);
		}

		lTile = pBlockList[pBlockList.Count - 1];
		
		if (lTile.name.Contains("Start"))
		{
			Destroy(lTile);
		}
		else
		{
			Scripts.poolManager.ReturnToPool(lTile);
		}

		// Remove Desturct Ground First
		foreach(Transform child in lTile.transform)
		{
			if(child.name.Contains("Destruct"))
			{
				pDestructGroundList.Remove(child.gameObject);
			}
		}
		// End

		pBlockList.RemoveAt(pBlockList.Count - 1);

		if (aBackground)
		{
			lTile = pBackGroundList[pBackGroundList.Count - 1];
			Scripts.poolManager.ReturnToPool(lTile);
			pBackGroundList.RemoveAt(pBackGroundList.Count - 1);
		}
		
	}
	/// <summary>
	/// Moves the oldest tile to the next slot without pooling it, and advances pTileMultiplier.
	/// </summary>
	private void ResetOldBlock()
	{
		GameObject lTile = pBlockList[0];
		
		pBlockList.RemoveAt(0);
		
		pBlockList.Add(lTile);
		
		lTile.transform.position = new Vector3((pTileMultiplier) * 50, 0, 0);
		
		pTileMultiplier++;
	}

	public void removeAllBlocks()
	{
		GameObject lTile = null;

		// Walks backwards so RemoveAt does not shift entries not yet visited; null entries are
		// skipped and stay in the list.
		for (int i = pBlockList.Count - 1; i >= 0; i--)
		{
			lTile = pBlockList[i];
            if (lTile != null)
            {
                if (lTile.name.Contains("Start"))
                {
                    Destroy(lTile);
                }
                else
                {
                    Scripts.poolManager.ReturnToPool(lTile);
                }

                pBlockList.RemoveAt(i);
            }
		}

		lTile = null;
		
		for (int i = pBackGroundList.Count - 1; i >= 0; i--)
		{
			lTile = pBackGroundList[i];
            if (lTile != null)
            {
                Scripts.poolManager.ReturnToPool(lTile);
                pBackGroundList.RemoveAt(i);
            }
		}
		
		pDestructGroundList = new List<GameObject>();
		
		// Resets counters, speeds and background state to their start values so initStartBlocks
		// can lay out a fresh run.
		pTileMultiplier = 0;
		pTileIndex = 0;
		pTileNumber = 0;
		pTileUpdatePosition = 0;
		pNextBlock = "Rhino";
		
		GameData.movementSpeed = 0;
		GameData.vehicleSpeed = 0;
		GameData.player.playerScript.updateSpeed();
		
		pBackgroundNR = 0;
		bBackground = true;
		pBackground = "Start";
		pBackgroundChange = pData["BackgroundChange"].i;
		pBackgroundTile = 0;
		
		pFirstBlock = true;
	}

	/// <summary>
	/// If the Target is more than 40 units short of the threshold (for example, threshold 65 and
	/// Target at 20), the two newest tiles are rebuilt; otherwise only the newest is. Existing
	/// backgrounds are kept for the reused slots.
	/// </summary>
	public void SpawnSideKickObstacle()
	{
		bool lOverride = false;
		if(pTileUpdatePosition - Target.transform.position.x > 40)
		{
			RemoveNewBlocks(false);
			pTileMultiplier-=2;
			pNextBlock = GameData.player.playerScript.SideKickSetting;
			lOverride = true;
			InitNewBlock(lOverride, false);
		}
		else
		{
			lOverride = true;
			pTileMultiplier--;
			RemoveNewBlock(false);
		}

		pNextBlock = GameData.player.playerScript.SideKickSetting;
		InitNewBlock(lOverride, false);
	}

	/// <summary>
	/// Same slot logic as SpawnSideKickObstacle, but it also clears obstacles and pickups at each
	/// freed slot before rebuilding it.
	/// </summary>
	public void SpawnNewRhino()
	{
		if(pTileUpdatePosition - Target.transform.position.x > 40)
		{
			RemoveNewBlock(false);
			pTileMultiplier--;
			Scripts.obstacleManager.DestroyChildren(pTileMultiplier);
			Scripts.pickupManager.DestroyChildren(pTileMultiplier);

			RemoveNewBlock(false);
			pTileMultiplier--;
			Scripts.obstacleManager.DestroyChildren(pTileMultiplier);
			Scripts.pickupManager.DestroyChildren(pTileMultiplier);
			InitNewBlock(true, false);
		}
		else
		{
			RemoveNewBlock(false);
			pTileMultiplier--;
			Scripts.obstacleManager.DestroyChildren(pTileMultiplier);
			Scripts.pickupManager.DestroyChildren(pTileMultiplier);
		}

		InitNewBlock(true, false);
	}

	/// <summary>
	/// Iterates backwards because matches are removed during the loop; each piece within aRange of
	/// the player is hidden, dropped from tracking and given a particle at its transform.
	/// </summary>
	public void DestroyInRange(float aRange)
	{
		GameObject lDestructGround;
		Transform lPlayer = GameData.player.playerScript.PlayerTransform;
		if(pDestructGroundList.Count < 1) return;
		for(int i = pDestructGroundList.Count - 1; i >= 0 ; i--)
		{
			lDestructGround = pDestructGroundList[i];
			if(Vector3.Distance(lDestructGround.transform.position, lPlayer.position) <= aRange)
			{
				lDestructGround.SetActive(false);
				pDestructGroundList.Remove(lDestructGround);
				Loader.LoadParticle("BlockStoneA", lDestructGround.transform);
			}
		}
	}
	
	/// <summary>
	/// Adopts aList as the tile list and lays it out; pBackGroundList must already hold at least as
	/// many entries.
	/// </summary>
	public void addObjects(List<GameObject> aList)
	{
		pBlockList = aList;
		moveAllBlocks();
	}

	public void setTarget(GameObject aTarget)
	{
		Target = aTarget;
	}
}
