/*
 * Spawns, tracks and recycles pooled obstacle objects that are laid out in block prefabs, and
 * grants sidekicks, vehicles or gadgets when some obstacles are destroyed. StoreObjectSet must run
 * first for a block: it records each set's template transforms in pObstacleDic and its set names
 * in pObstacleSets, and SpawnObstacleGroup returns early for blocks it has not stored.
 * SpawnObstacleGroup picks one set and places a pooled copy of each template, shifted 50 units
 * along x per multiplier step, into pActiveObstacles, the list that Update, ResetObstacles,
 * DestroyChildren and the destroy methods walk when returning objects to the pool. A sidekick
 * counter, advanced per group only after SetPlayer, limits how often sidekick or vehicle cages are
 * built.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObstacleManager : MonoBehaviour {
	
	public bool ObstacleActive = false;
	/// <summary>
	/// Parent for every spawned obstacle, created once in Awake at the origin.
	/// </summary>
	private GameObject pObstacleGroup;
	/// <summary>
	/// Live obstacles in spawn order. Removal always goes through the pool manager so pooled
	/// objects are not lost.
	/// </summary>
	private List<GameObject> pActiveObstacles;
	/// <summary>
	/// Name of the last sidekick or vehicle cage BuildCheck allowed, so the same cage is not built
	/// twice in a row.
	/// </summary>
	private string pBuildedCage = "ItemCageA";
	private int pDefaultLayerMask;

	/// <summary>
	/// Sidekick and vehicle names already granted by GiveSecret; they are cleared once every
	/// available name has been drawn.
	/// </summary>
	private List<string> pRunSidekicks;
	private List<string> pRunVehicles;
	private List<string> pDestructList;
	private List<string> pWalkList;
	private List<string> pSideKickList;
	private List<string> pVehicleList;
	private List<string> pGadgetList;
	
	/// <summary>
	/// The counters count down by one per spawned group and wrap back to their max; a sidekick cage
	/// may be built only while pSidekickCounter equals pSidekickMax.
	/// </summary>
	private int pSidekickMax;
	private int pSidekickCounter;
	private int pPowerupMax;
	private int pPowerupCounter;
	
	/// <summary>
	/// Block name to set family (such as Set or Fly) to the set keys found for it; the key count
	/// sets the range of the random set pick.
	/// </summary>
	public Dictionary<string, Dictionary<string,List<string>>> pObstacleSets = new Dictionary<string, Dictionary<string, List<string>>>();
	/// <summary>
	/// Block name to set key (such as Set3) to the template transforms that CreateObstacle copies.
	/// </summary>
	public Dictionary<string, Dictionary<string, List<Transform>>> pObstacleDic;

	private PlayerController pPlayer;
	private bool pBlockCage;
	/// <summary>
	/// Set when a pickup in the current group asks to block cages; cleared per group in
	/// SpawnObstacleGroup.
	/// </summary>
	private bool pOverrideCage;
	/// <summary>
	/// True once a sidekick or vehicle cage has been allowed in the current group, which stops
	/// BuildCheck from allowing a second one.
	/// </summary>
	private bool pBuildSidekick;
	
	void Awake() {
		Debug.Log("-- INIT OBSTACLE MANAGER --");
		pActiveObstacles = new List<GameObject>();
		
		pObstacleGroup = new GameObject("ObstacleGroup");
		pObstacleGroup.transform.position = new Vector3(0, 0, 0);
		pObstacleGroup.layer = GameData.obstacleLayer;
		
		pDefaultLayerMask = 1 << LayerMask.NameToLayer("Default");
		
		pObstacleDic = new Dictionary<string, Dictionary<string, List<Transform>>>();
		
		
		// The five lookup lists are copied out of Data.Shared once here, so later checks work on
		// these local string lists.
		List<DicEntry> valueList = Data.Shared["Objects"].d["Destructable"].l;
		pDestructList = new List<string>();
		foreach( DicEntry value in valueList )
        {
			pDestructList.Add(value.s);
        }
        valueList = null;
		
		valueList = Data.Shared["Objects"].d["Walkable"].l;
		pWalkList = new List<string>();
		foreach( DicEntry value in valueList )
        {
			pWalkList.Add(value.s);
        }
        valueList = null;
		
		valueList = Data.Shared["SideKick"].d["SideKickList"].l;
		pSideKickList = new List<string>();
		foreach( DicEntry value in valueList )
        {
			pSideKickList.Add(value.s);
        }
        valueList = null;
		
		valueList = Data.Shared["SideKick"].d["VehiclesList"].l;
		pVehicleList = new List<string>();
		foreach( DicEntry value in valueList )
        {
			pVehicleList.Add(value.s);
        }
        valueList = null;
		
		valueList = Data.Shared["Gadget"].d["List"].l;
		pGadgetList = new List<string>();
		foreach( DicEntry value in valueList )
        {
			pGadgetList.Add(value.s);
        }
		
		// Both counters start at their max, so the first group after startup or a reset may carry
		// a sidekick cage.
		pSidekickMax = Data.Shared["Objects"].d["SidekickCounter"].i;
		pSidekickCounter = pSidekickMax;
		pPowerupMax = Data.Shared["Objects"].d["GadgetCounter"].i;
		pPowerupCounter = pPowerupMax;
		
		pRunVehicles = new List<string>();
		pRunSidekicks = new List<string>();
		
		pBuildSidekick = false;
	}
	
	void Update() {
		// Cleanup pauses while the game is stopped or the player is dead.
		if (!GameData.obstaclesactive || !GameData.updateGame) return;
		
		if (!GameData.player.playerScript.alive) return;
		
		GameObject aChild = null;
		
		// Looping CHILDREN ITEMS
		for ( int i = pActiveObstacles.Count - 1; i >= 0; i-- ) {
			aChild = pActiveObstacles[ i ];
			if( aChild != null ) {
				if( aChild.transform.position.x + 10 <= GameData.player.playerScript.PlayerTransform.transform.position.x ) {
					Scripts.poolManager.ReturnToPool( aChild );
					pActiveObstacles.RemoveAt( i );
				}
			}
		}
	}
	public void SpawnObstacleGroup( int aMultiplier, string aBlockname, int aSetValue ) {
		SpawnObstacleGroup(aMultiplier, aBlockname, aSetValue, false);
	}
	
	/// <summary>
	/// With aOverride true the first set of the chosen family is always used. The group is then
	/// built from its templates, the counters advance, and the fruit type is handed to the pickup
	/// manager.
	/// </summary>
	public void SpawnObstacleGroup( int aMultiplier, string aBlockname, int aSetValue, bool aOverride )
	{
		if (!GameData.obstaclesactive) return;
		if (!pObstacleDic.ContainsKey(aBlockname)) return;
		
		// A sidekick setting picks the family "Set" plus its name, while Rocket, Dragon and
		// Balloons share the Fly family. A family the block lacks falls back to plain Set.
		string aSetName = "Set";
		if(GameData.player.playerScript != null &&
		   GameData.player.playerScript.SideKickSetting != string.Empty){
			aSetName = "Set" + GameData.player.playerScript.SideKickSetting;
			if(GameData.player.playerScript.SideKickSetting == "Rocket" ||
			   GameData.player.playerScript.SideKickSetting == "Dragon" ||
			   GameData.player.playerScript.SideKickSetting == "Balloons"){
				aSetName = "Fly";
			}
		}
		if(!pObstacleSets[aBlockname].ContainsKey(aSetName)){
			aSetName = "Set";
		}
		
		// Set pattern
		int aSetNumber = Random.Range(1, pObstacleSets[aBlockname][aSetName].Count+1);
		
		if(aOverride){
			aSetNumber = 1;
		}
		else if(GameData.player.playerScript != null &&
				GameData.player.playerScript.SideKickSetting != string.Empty){
			// While a sidekick setting is active, blocks whose name contains "01" never use set 1:
			// with 3 keys the draw is 2 or 3.
			if(aBlockname.Contains("01")){
				aSetNumber = Random.Range(2, pObstacleSets[aBlockname][aSetName].Count+1);
			}
			else{
				aSetNumber = Random.Range(1, pObstacleSets[aBlockname][aSetName].Count+1);
			}
		}
				
		string aObstSetName = aSetName + aSetNumber;
		// Repeater mode replaces the chosen key with GameData.repeatSet, which must also exist in
		// pObstacleDic or nothing spawns.
		if(GameData.repeater){
			aObstSetName = GameData.repeatSet;
		}
		if(!pObstacleDic[aBlockname].ContainsKey(aObstSetName)){
			Debug.Log("WE DONT GOT THAT SET");
			return;
		}
		for(int i = 0; i < pObstacleDic[aBlockname][aObstSetName].Count; ++i){
			CreateObstacle(pObstacleDic[aBlockname][aObstSetName][i], aMultiplier);
		}
		
		// Counters and the per-group cage flags change only after SetPlayer has run. Without it
		// pSidekickCounter stays at its max and the counter check in BuildCheck always passes.
		if(pPlayer != null){
			pPowerupCounter -= 1;
			pSidekickCounter -= 1;
			pBlockCage = false;
			pBuildSidekick = false;
		}
		
		// With a max of 5 the counter reads 5 while group 1 is built and then drops to 4. Group 5
		// takes it to 0, which wraps to 5, so cages can appear in groups 1, 6, 11 and so on.
		if(pSidekickCounter <= 0){
			pSidekickCounter = pSidekickMax;
		}
		if(pPowerupCounter <= 0){
			pPowerupCounter = pPowerupMax;
		}
		
		Scripts.pickupManager.SetFruitType(aMultiplier);
	}
	
	private void CreateObstacle(Transform aTransform, int aMultiPlier){
		CreateObstacle(aTransform, aMultiPlier, string.Empty, string.Empty);
	}
	
	private void CreateObstacle(Transform aTransform, int aMultiPlier, string aObstacleType){
		CreateObstacle(aTransform, aMultiPlier, aObstacleType, string.Empty);
	}
	
	/// <summary>
	/// Turns one template transform into a pooled, positioned obstacle. Pickups are handed to the
	/// pickup manager instead, and nothing else spawns while a boost is active.
	/// </summary>
	private void CreateObstacle(Transform aTransform, int aMultiPlier, string aObstacleType, string aObstacleName)
	{
		if (!aTransform){
			Debug.Log("WE ARE TRYING TO CREATE OBJECTS THAT DONT EVEN EXIST");
			return;
		}
		
		// Check for Pickup spawn
		if(aTransform.name.Contains("Pickup")){
			// The pickup manager may ask to block cages. Once set, pBlockCage stays true for the
			// rest of the group, so it only affects cages whose templates come later in the set's
			// order.
			bool aBlock = Scripts.pickupManager.addPickup(aTransform, aMultiPlier, pPowerupCounter, pBuildSidekick);
			if(!pBlockCage){
				pBlockCage = aBlock;
			}
			return;
		}

		if(GameData.player.playerScript.pBoostActive){
			return;
		}
		
		GameObject aObjectFromPool = null;
		// Template names must have at least three underscore-separated parts. The third part is
		// the spawn name, as in Shared_Object_Armadillo giving Armadillo.
		string[] aSpawnSplit = aTransform.gameObject.name.Split('_');
		string aSpawnName = aSpawnSplit[2];
		
		// Special Armadillo restriction
		if(aMultiPlier < 11 && aSpawnName == "Armadillo"){
			return;
		}
		
		// Special check for CrystalA
		if(aSpawnName == "CrystalA"){
			aSpawnName = "CactusA";
		}
		
		if(aSpawnName == "Crate"){
			aSpawnName = "ItemCageC";
		}
		
		// Runs after the renames above, so the cage rules apply to the renamed object.
		if(!BuildCheck(aSpawnName)){
			return;
		}

		// Four pool names are tried in turn, and the obstacle is skipped if none returns an
		// object. The Armadillo child reset runs only when the last pattern matched.
		aObjectFromPool = Scripts.poolManager.GetObject("Shared_Object_" + aSpawnName, true);
		if(aObjectFromPool == null){
			aObjectFromPool = Scripts.poolManager.GetObject("Shared_Object_" + aSpawnName + "_Prefab", true);
			if(aObjectFromPool == null){
				aObjectFromPool = Scripts.poolManager.GetObject("Object_" + aSpawnName, true);
				if(aObjectFromPool == null){
					aObjectFromPool = Scripts.poolManager.GetObject(aSpawnName + "_Prefab", true);
					if(aObjectFromPool == null){
						return;
					}
					
					if(aSpawnName == "Armadillo"){
						GameObject aChildObj = GenericFunctionsScript.FindChild(aObjectFromPool, "Shared_Object_ArmadilloDeath");
						aChildObj.SetActive(false);
						
						aChildObj = GenericFunctionsScript.FindChild(aObjectFromPool, "Shared_Object_Armadillo");
						aChildObj.SetActive(true);
					}
				}
			}
		}
		
		// A cage with no AudioSource gets its sound through the audio manager. One that already
		// carries an AudioSource is restarted from the start below.
		if(aSpawnName == "ItemCageA" && aObjectFromPool.GetComponent<AudioSource>() == null){
			Scripts.audioManager.PlaySFX("Misc/Crate", 1, -1, aObjectFromPool);
		}
		else if(aSpawnName == "ItemCageB" && aObjectFromPool.GetComponent<AudioSource>() == null){
			Scripts.audioManager.PlaySFX("Misc/Cage", 1, -1, aObjectFromPool);
		}
		
		if(aSpawnName == "ItemCageA" || aSpawnName == "ItemCageB"){
			if(aObjectFromPool.GetComponent<AudioSource>() != null){
				aObjectFromPool.GetComponent<AudioSource>().Stop();
				aObjectFromPool.GetComponent<AudioSource>().Play();
			}
		}
		
		aObjectFromPool.transform.position = Vector3.zero;
		aObjectFromPool.layer = GameData.obstacleLayer;
		aObjectFromPool.SetLayerRecursively(GameData.obstacleLayer);
		
		if(aObstacleName != string.Empty){
			aObjectFromPool.name = aObstacleName;
		}
		
		// The final x is the template x plus 50 per multiplier step: a template at x 12 with
		// multiplier 3 lands at x 162.
		Vector3 aSpawnPos = new Vector3(aMultiPlier * 50, 0, 0);
		aObjectFromPool.transform.position = aTransform.position;
		aObjectFromPool.transform.position += aSpawnPos;
		aObjectFromPool.SetActive(true);
		
		if(aSpawnName.Contains("Cage")){
			aObjectFromPool.transform.rotation = Quaternion.Euler(0, 180, 0);
		}
		else if(aSpawnName.Contains("Armadillo")){
			aObjectFromPool.transform.rotation = Quaternion.Euler(0, 90, 0);
		}
		else{
			aObjectFromPool.transform.rotation = aTransform.rotation;
		}
		
		aObjectFromPool.transform.parent = pObstacleGroup.transform;
		
		// The object's own collider is enabled, or else that of a child named Shared_Proxy_ plus
		// the spawn name, since pooled objects may come back with colliders off.
		if(aObjectFromPool.collider != null){
			aObjectFromPool.collider.enabled = true;
		}
		else if(GenericFunctionsScript.FindChild(aObjectFromPool, "Shared_Proxy_" + aSpawnName) != null){
			GameObject aProxy = GenericFunctionsScript.FindChild(aObjectFromPool, "Shared_Proxy_" + aSpawnName);
			aProxy.collider.enabled = true;
		}
		
		pActiveObstacles.Add(aObjectFromPool);
	}
	
	/// <summary>
	/// Only acts while obstacles are active. Returns every tracked object to the pool, starts a
	/// fresh list (which also drops null entries), and restores the counters and the last-cage
	/// name.
	/// </summary>
	public void ResetObstacles(){	
		if (!GameData.obstaclesactive) return;
		
		GameObject aChild = null;
		for( int i = pActiveObstacles.Count - 1; i >= 0; i-- ) {
			if (i < 0) continue;
			aChild = pActiveObstacles[ i ];
			if( aChild != null ) {
				Scripts.poolManager.ReturnToPool( aChild );
				pActiveObstacles.RemoveAt( i );
			}
		}
		
		// Any list obtained earlier through getObstacleList still points at the old list after
		// this.
		pActiveObstacles = new List<GameObject>();

		// Sidekick Counter RESET
		pSidekickCounter = pSidekickMax;
		pPowerupCounter = pPowerupMax;
		// Restoring ItemCageA means an ItemCageA sidekick or vehicle cage is refused until a
		// different cage has been built.
		pBuildedCage = "ItemCageA";
	}
	
	// Runs on init for store blocks in dict
	public void StoreObjectSet(string aBlockname, GameObject aBlock){
		if (!GameData.obstaclesactive) return;
		
		// A block is stored only once; later calls for the same name are ignored.
		if(pObstacleDic.ContainsKey(aBlockname)) return;
		
		Dictionary<string, List<Transform>> aHolder = new Dictionary<string, List<Transform>>();
		Dictionary<string, List<string>> aSetHolder = new Dictionary<string, List<string>>();
		GameObject aObstacleSetPrefab;
		
		aObstacleSetPrefab = Resources.Load("BundleAssets/World" + GameData.world + "/Prefabs/WorldJungle/" + aBlockname + "_Prefab") as GameObject;
		if(!aObstacleSetPrefab){
			Debug.Log("NOTHING FOUND");
			return;
		}
		
		foreach(Transform aObject in aObstacleSetPrefab.transform){
			// Looking babies in block
			if(aObject.name.Contains("BlockAsset")){
				// A child named like BlockAsset_Set3 gives the key Set3 and, by dropping its last
				// character, the family Set.
				string[] aSplitArray = aObject.name.Split('_');
				string aSetNumber = aSplitArray[1];
				string aSetName = aSetNumber.Substring(0, aSetNumber.Length-1);
				if(!aHolder.ContainsKey(aSetNumber)){
					aHolder[aSetNumber] = new List<Transform>();
				}
				if(!aSetHolder.ContainsKey(aSetName)){
					aSetHolder[aSetName] = new List<string>();
				}
				aSetHolder[aSetName].Add(aSetNumber);
				// Children and their direct children are collected in hierarchy order, and their
				// renderers are turned off. Deeper levels are not collected.
				foreach(Transform oneChild in aObject.transform){
					aHolder[aSetNumber].Add(oneChild);
					// Disable mesh renderer when setting!
					if(oneChild.renderer != null){
						oneChild.renderer.enabled = false;
					}
					if(oneChild.childCount > 0){
						for(int i = 0; i < oneChild.childCount; i++){
							Transform aWalkerObj = oneChild.GetChild(i);
							aHolder[aSetNumber].Add(aWalkerObj);
							// Disable mesh renderer when setting!
							if(aWalkerObj.renderer != null){
								aWalkerObj.renderer.enabled = false;
							}
						}
					}
				}
			}
		}
		if(pObstacleSets.ContainsKey(aBlockname)){
			pObstacleSets[aBlockname] = new Dictionary<string, List<string>>();
		}
		pObstacleSets[aBlockname] = aSetHolder;
		
		if(!pObstacleDic.ContainsKey(aBlockname)){
			pObstacleDic[aBlockname] = new Dictionary<string, List<Transform>>();
		}
		pObstacleDic[aBlockname] = aHolder;
	}
	
	/// <summary>
	/// The next three methods are plain membership checks against the lists copied in Awake.
	/// </summary>
	public bool isDestroyable(string aName){
		if(pDestructList.IndexOf(aName) != -1){
			return true;
		}
		return false;
	}
	
	public bool isDeathOnHit(string aName){
		if(pDestructList.IndexOf(aName) != -1){
			return true;
		}
		return false;
	}
	
	public bool isWalkable(string aName){
		if(pWalkList.IndexOf(aName) != -1){
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Names not listed under Objects always pass. Listed names pass only when they are SideKick or
	/// Vehicles entries and all gates hold: no cage blocked or already built this group, no
	/// sidekick or power-up active, the sidekick counter at its max, and a different name than the
	/// last cage. Every other listed name returns false.
	/// </summary>
	private bool BuildCheck(string aName){
		if(!Data.Shared["Objects"].d.ContainsKey(aName)){
			// Return true, we didnt find any entry meaning its a default object
			return true;
		}
		
		bool aFlipFlop = false;
		if(!aFlipFlop){
			aFlipFlop = Data.Shared["Objects"].d[aName].s == "SideKick" || Data.Shared["Objects"].d[aName].s == "Vehicles";
			if(aFlipFlop){
				if(!pBlockCage && !pBuildSidekick){
					if(GameData.player.playerScript.isSideKickActive()){
						return false;
					}
					if(GameData.player.playerScript.isPowerUpActive()){
						return false;
					}
					if(pSidekickCounter != pSidekickMax){
						return false;
					}
					if(pBuildedCage == aName){
						return false;
					}
					// Allowing a cage records it and blocks any further sidekick or vehicle cage
					// in this group.
					pBuildedCage = aName;
					pBuildSidekick = true;
					return true;
				}
			}	
		}

		if(!aFlipFlop){
			aFlipFlop = Data.Shared["Objects"].d[aName].s == "Gadget";
		}
		
		if(aFlipFlop){
			return false;
		}
		
		return false;
	}
	
	public void DestroyObstacle(GameObject aObstacle, string aName){
		// FIRST CHECK IF THE OBSTACLE IS PROXY
		// IF THE OBSTACLE IS A PROXY WE TARGET THE PARENT INSTEAD
		// SINCE WE RELY ON THE PARENT REFERENCE TO KILL PROPERLY
		if(aObstacle.name.Contains("Proxy")){
			aObstacle = aObstacle.transform.parent.gameObject;
		}
		
		int aObstacleIndex = pActiveObstacles.IndexOf(aObstacle);
		// Objects this manager does not track are still returned to the pool, but they play no
		// sound and grant nothing.
		if(aObstacleIndex < 0){
			Scripts.poolManager.ReturnToPool(aObstacle);
			return;
		}
		
		GameObject aManagerObstacle = pActiveObstacles[aObstacleIndex];
		if( aManagerObstacle != null ) {
			if(aObstacleIndex >= pActiveObstacles.Count) return;
			if(aObstacleIndex < 0) return;
			
			pActiveObstacles.RemoveAt(aObstacleIndex);
			
			int aRandomNumber = Random.Range(1, 4);
			if(aName == "Cage"){
				Scripts.audioManager.PlaySFX("Misc/CageDestruct");
			}
			else if(aName == "Armadillo"){
				Scripts.audioManager.PlaySFX("Misc/ArmadilloDeath");
				Scripts.audioManager.PlaySFX("Player/RhinoImpact");
			}
			else if(aName == "BlockStoneA"){
				aRandomNumber = Random.Range(1, 5);
				if(!Scripts.audioManager.GetSound("StoneBlockDestruct" + aRandomNumber)){
					Scripts.audioManager.PlaySFX("Misc/StoneBlockDestruct" + aRandomNumber);
				}
			}
			else{
				aRandomNumber = Random.Range(1, 5);
				if(!Scripts.audioManager.GetSound("WoodBlockDestruct" + aRandomNumber)){
					Scripts.audioManager.PlaySFX("Misc/WoodBlockDestruct" + aRandomNumber);
				}
			}
			
			// When the name has an Objects entry, its value decides what GiveSecret grants.
			if(Data.Shared["Objects"].d.ContainsKey(aName)){
				GiveSecret(Data.Shared["Objects"].d[aName].s);
			}
			
			Scripts.poolManager.ReturnToPool( aManagerObstacle );
			
			// Particles load at the obstacle's transform after it has gone back to the pool, using
			// either the Particle entry's list or the name itself.
			if(Data.Shared["Particle"].d.ContainsKey(aName)){
				foreach(DicEntry aParticleObj in Data.Shared["Particle"].d[aName].l){
					Loader.LoadParticle(aParticleObj.s, aManagerObstacle.transform);
				}
			}
			else{
				Loader.LoadParticle(aName, aManagerObstacle.transform);
			}
		}
	}
	
	public void SpawnInRangeParticles(){
		SpawnInRangeParticles(40f);
	}
	
	/// <summary>
	/// Scans backwards from the newest obstacle and plays particles on those within aRange of the
	/// player. The whole scan stops at the first obstacle more than 15 units behind the player, or
	/// at one whose name has fewer than three parts.
	/// </summary>
	public void SpawnInRangeParticles(float aRange){
		GameObject aChild;
		Transform aTransform = GameData.player.playerScript.PlayerTransform;
		for( int i = pActiveObstacles.Count - 1; i >= 0; i-- ) {
			if (i < 0) continue;
			aChild = pActiveObstacles[ i ];
			
			if(aChild.transform.position.x < aTransform.position.x - 15){
				return;
			}
			
			if(Vector3.Distance(aChild.transform.position, aTransform.position) <= aRange){
				string[] pSplitName = aChild.name.Split('_');
				if(pSplitName.Length < 3) return;
				string aName = pSplitName[2];
				
				if(Data.Shared["Particle"].d.ContainsKey(aName)){
					foreach(DicEntry aParticleObj in Data.Shared["Particle"].d[aName].l){
						Loader.LoadParticle(aParticleObj.s, aChild.transform);
					}
				}
				else{
					Loader.LoadParticle(aName, aChild.transform);
				}
			}
		}
	}
	
	public void DestroyInRange(float aRange)
	{
	  DestroyInRange(aRange, GameData.player.playerScript.PlayerTransform);
	}

	/// <summary>
	/// Destroys every tracked obstacle within aRange of aTransform, with sound (only while the game
	/// updates) and particles, but grants nothing.
	/// </summary>
	public void DestroyInRange(float aRange, Transform aTransform)
	{
	  GameObject aChild;
	  for (int i = pActiveObstacles.Count - 1; i >= 0; i--)
	  {
		aChild = pActiveObstacles[i];
		
		if (aChild == null) continue;
		
		if (Vector3.Distance(aChild.transform.position, aTransform.position) <= aRange)
		{
		  string[] pSplitName = aChild.name.Split('_');
		  
			if (pSplitName.Length <= 2) continue;
			
		  string aName = pSplitName[2];
		  
		  int aRandomNumber = 0;
			  if (aName == "Cage")
			  {
				  if (GameData.updateGame)
				  {
					  Scripts.audioManager.PlaySFX("Misc/CageDestruct");
				  }
			  }
			  else if (aName == "BlockStoneA")
			  {
				  aRandomNumber = Random.Range(1, 5);
				  if (!Scripts.audioManager.GetSound("StoneBlockDestruct" + aRandomNumber) && GameData.updateGame)
				  {
					  Scripts.audioManager.PlaySFX("Misc/StoneBlockDestruct" + aRandomNumber);
				  }
			  }
			  else
			  {
				  aRandomNumber = Random.Range(1, 5);
				  if (!Scripts.audioManager.GetSound("WoodBlockDestruct" + aRandomNumber) && GameData.updateGame)
				  {
					  Scripts.audioManager.PlaySFX("Misc/WoodBlockDestruct" + aRandomNumber);
				  }
			  }

		  if (Data.Shared["Particle"].d.ContainsKey(aName))
		  {
			foreach (DicEntry aParticleObj in Data.Shared["Particle"].d[aName].l)
			{
			  Loader.LoadParticle(aParticleObj.s, aChild.transform);
			}
		  }
		  else
		  {
			Loader.LoadParticle(aName, aChild.transform);
		  }
		  
		  pActiveObstacles.Remove(aChild);
		  Scripts.poolManager.ReturnToPool(aChild);
		  // After a removal the backward scan restarts from the new last entry, so entries shifted
		  // by the removal are checked again.
		  if(pActiveObstacles.Count > 0){
		  	i = pActiveObstacles.Count;
		  }
		}
	  }
	}
	
	/// <summary>
	/// Returns the live list rather than a copy, so callers see later additions and removals.
	/// </summary>
	public List<GameObject> getObstacleList(){
		return pActiveObstacles;
	}
	
	private void GiveSecret(string aName){
		GiveSecret(aName, false);
	}
	
	/// <summary>
	/// Grants a reward by type. Forced sidekick or vehicle queues are used first, one entry per
	/// call. Otherwise a random choice is made from the configured names that also appear in
	/// GameData.sidekickStringList.
	/// </summary>
	private void GiveSecret(string aName, bool aOverride){
		List<string> aList = new List<string>();
		switch(aName){
			case "SideKick":
				aList = GameData.sidekickStringList;
				break;
			case "Vehicles":
				aList = GameData.sidekickStringList;
				break;
			case "Gadget":
				aList = GameData.gadgetStringList;
				break;
			case "Hat":
				aList = GameData.hatStringList;
				break;
			case "Upgrade":
				aList = GameData.upgradeStringList;
				break;
		}
		List<string> aCurrentList = aList;
		// Check the length of the list
		int aLength = aCurrentList.Count;
		// An empty list for the type ends the call before any grant.
		if(aLength <= 0) return;
		int aRandom = Random.Range(1, aLength+1);
		
		if(aName == "SideKick" || aName == "Vehicles"){
			string aSidekickName = string.Empty;
			if(aName == "SideKick"){
				// Check for forced Sidekick
				if(GameData.forcedSideKickList.Count > 0){
					GameData.player.playerScript.SetSideKick(GameData.forcedSideKickList[0]);
					GameData.forcedSideKickList.RemoveAt(0);
					return;
				}
				
				bool aToggled = false;
				List<string> pRunSideKicks = new List<string>();
				foreach(string aName1 in pSideKickList){ // Check list filled with available sidekicks
					if(GameData.sidekickStringList.Contains(aName1)){
						aToggled = true;
						pRunSideKicks.Add(aName1);
					}
					aSidekickName = string.Empty;
				}
				// With no eligible sidekick, vehicles are tried once with aOverride true; that
				// call cannot bounce back, so the fallback ends after one hop.
				if(!aToggled){ // No Sidekicks?! Lets give vehicles instead
					if(!aOverride){
						GiveSecret("Vehicles", true);	
					}
				}
				else{
					int aRandom2 = 0;
					aRandom2 = Random.Range(0, pRunSideKicks.Count);
					//Run list
					if(pRunSidekicks.Count >= pRunSideKicks.Count){
						pRunSidekicks = new List<string>();
					}
					else if(pRunSidekicks.Count < pRunSideKicks.Count){
						if(pRunSidekicks.Contains(pRunSideKicks[aRandom2])){
							// A repeat draws again instead, and that draw grants the sidekick.
							GiveSecret("SideKick", false);
							return;
						}
					}
					pRunSidekicks.Add(pRunSideKicks[aRandom2]);
					GameData.player.playerScript.SetSideKick(pRunSideKicks[aRandom2]);
				}
			}
			else if(aName == "Vehicles"){
				// Check for forced vehicle
				if(GameData.forcedVehicleList.Count > 0){
					GameData.player.playerScript.SetSideKick(GameData.forcedVehicleList[0]);
					GameData.forcedVehicleList.RemoveAt(0);
					return;
				}
				
				bool aToggled = false;
				List<string> aAvailableVehicles = new List<string>();
				foreach(string aName1 in pVehicleList){ // Check list filled with available vehicles
					if(GameData.sidekickStringList.Contains(aName1)){
						aToggled = true;
						aAvailableVehicles.Add(aName1);
					}
					aSidekickName = string.Empty;
				}
				if(!aToggled){ // No vehicles?! Lets give sidekicks instead
					if(!aOverride){
						GiveSecret("SideKick", true);	
					}
				}
				else{				
					int aRandom2 = 0;
					aRandom2 = Random.Range(0, aAvailableVehicles.Count);
					//Run list
					if(pRunVehicles.Count >= aAvailableVehicles.Count){
						pRunVehicles = new List<string>();
					}
					else if(pRunVehicles.Count < aAvailableVehicles.Count){
						// A vehicle already granted in this run makes the method draw again in a
						// fresh call, which then does the grant.
						if(pRunVehicles.Contains(aAvailableVehicles[aRandom2])){
							GiveSecret("Vehicles", false);
							return;
						}
					}
					pRunVehicles.Add(aAvailableVehicles[aRandom2]);
					GameData.player.playerScript.SetSideKick(aAvailableVehicles[aRandom2]);
				}
			}
		}
		else if(aName == "Gadget"){
			// aRandom runs from 1 to the list length, so subtracting one gives a valid index.
			GameData.player.playerScript.SetGadget(aCurrentList[aRandom-1]);
		}
	}
	
	/// <summary>
	/// Returns every tracked object whose name contains Cage to the pool.
	/// </summary>
	public void DestroySidekicks(){
		GameObject aChild = null;
		for( int i = pActiveObstacles.Count - 1; i >= 0; i-- ) {
			if (i < 0) continue;
			aChild = pActiveObstacles[ i ];
			if(aChild.name.Contains("Cage")) {
				Scripts.poolManager.ReturnToPool( aChild );
				pActiveObstacles.Remove(aChild);
				// After a removal the index is stepped up when more than one entry remains and i +
				// 1 is in range, so the next decrement revisits position i, which now holds the
				// entry after the removed one.
				if(pActiveObstacles.Count > 1){
					if(i+1 <= pActiveObstacles.Count-1){
						i++;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Must be called for the per-group counters in SpawnObstacleGroup to advance.
	/// </summary>
	public void SetPlayer(){
		pPlayer = GameData.player.playerScript;
	}
	
	/// <summary>
	/// Recycles obstacles placed beyond the start of the given multiplier's 50-unit span: with
	/// multiplier 4, every obstacle past x 150 is returned.
	/// </summary>
	public void DestroyChildren( int aMultiplier ){
		GameObject aChild = null;
		
		// Looping CHILDREN ITEMS
		for( int i = pActiveObstacles.Count - 1; i >= 0; i-- ) {
			if (i < 0) continue;
			aChild = pActiveObstacles[ i ];
			if( aChild.transform.position.x > (aMultiplier - 1) * 50 ) {
				pActiveObstacles.Remove( aChild );
				
				Scripts.poolManager.ReturnToPool( aChild );
			}
		}
	}
}
