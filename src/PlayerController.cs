using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Owns the rhino, the ridden sidekick or vehicle, the gadget, the boost and the fruit purse of the
/// running level, and passes input, pickups and speed changes on to them.
/// </summary>
public class PlayerController : MonoBehaviour {
	
	// Mini pieces that make one whole star piece; the sprites StarPieces0..4 show the progress.
	private const int pMiniPiecesPerStar = 5;
	// Seconds the pickup window of a new sidekick stays up while the run waits.
	private const float pSideKickWindowTime = 2.0f;
	private const float pStarPieceShowTime = 2.0f;
	
	public Transform PlayerTransform;
	public string SideKickSetting = string.Empty;
	public string pGadgetSetting = "none";
	public string pBoostSetting = "none";
	public bool pBoostActive;
	public string PowerUp = string.Empty;
	
	// Filled by the input manager each frame before it calls HandleInput.
	public bool pUpdateJump;
	public bool pPrevJump;
	public bool pUpdateAction;
	public bool pPrevAction;
	
	private RhinoScript pRhino;
	private GameObject pSideKickObject;
	private GenericPlayerScript pSideKickScript;
	private Gadget pGadget;
	private Boost pBoost;
	
	private Currency pCurrency;
	private Currency pTotalCurrency;
	// Fruit of this run only, shown on the interface.
	private Currency pRunFruit;
	
	private bool pWasAlive = true;
	
	// A fall into the water goes straight to DEATH, which stops the rhino (pPlayAble) but leaves pAlive
	// set; riding a sidekick stops it too.
	public bool alive {
		get { return pRhino.pAlive && (pRhino.pPlayAble || isSideKickActive()); }
	}
	
	public void SetPlayer(string aPlayerSetting){
		GameObject lPlayer = Loader.LoadGameObject("Shared", "Characters/" + aPlayerSetting + "/" + aPlayerSetting + "_Prefab");
		PlayerTransform = lPlayer.transform;
		// RhinoScript's Awake takes this controller from GameData.player.playerScript.
		pRhino = lPlayer.AddComponent<RhinoScript>();
		// The name contains "Player", so the pickup manager culls pickups left behind it.
		Scripts.pickupManager.addTransform(PlayerTransform);
		
		pCurrency = new Currency();
		pTotalCurrency = new Currency();
		pRunFruit = new Currency();
		foreach(KeyValuePair<string, DicEntry> lFruit in GameData.pCurrency){
			pCurrency.setMoney(lFruit.Key, lFruit.Value.i);
		}
		foreach(KeyValuePair<string, DicEntry> lFruit in GameData.pTotalCurrency){
			pTotalCurrency.setMoney(lFruit.Key, lFruit.Value.i);
		}
	}
	
	// The rhino follows the seat of a ridden sidekick, so it stays the target throughout.
	public GameObject GetCameraTarget(){
		return PlayerTransform.gameObject;
	}
	
	void Update(){
		if(pWasAlive && !alive){
			Scripts.interfaceScript.PlayerDied();
		}
		pWasAlive = alive;
		
		if(!GameData.updateGame || !alive){
			return;
		}
		// The run starts at x = 0, so the x position is the distance in metres.
		GameData.player.distance = Mathf.FloorToInt(PlayerTransform.position.x);
		Scripts.interfaceScript.updateDistance();
	}
	
	// Called by the input manager once the four flags hold this frame's input.
	public void HandleInput(){
		GenericPlayerScript lScript = isSideKickActive() ? pSideKickScript : pRhino;
		if(pUpdateJump){
			lScript.InputManager("Jump");
		}
		// The frame of release is passed on too: the sidekicks end their action on it.
		if(pUpdateAction || pPrevAction){
			lScript.InputManager("Action");
		}
	}
	
	public void reset(){
		// A pending sidekick window would resume the game after the reset.
		CancelInvoke();
		if(isSideKickActive()){
			SideKickSetting = string.Empty;
			GameData.sidekickSetting = string.Empty;
			pRhino.DeActivateSideKick();
		}
		// Also a dying sidekick, or popped balloons that stay behind.
		if(pSideKickObject){
			pSideKickScript.Reset();
			Destroy(pSideKickObject);
		}
		if(pBoostActive){
			ResetBoost();
		}
		ResetGadget();
		// Resets the powerup and calls back resetGame through the level script.
		pRhino.Reset();
	}
	
	public void resetGame(){
		pUpdateJump = false;
		pPrevJump = false;
		pUpdateAction = false;
		pPrevAction = false;
		
		GameData.player.distance = 0;
		Scripts.interfaceScript.updateDistance();
		pRunFruit = new Currency();
		Scripts.interfaceScript.resetInterfaceScore();
		Scripts.interfaceScript.hideStarPiece();
	}
	
	public void updateSpeed(){
		pRhino.UpdateSpeed();
		if(isSideKickActive()){
			pSideKickScript.UpdateSpeed();
		}
	}
	
	// At the start of a run: what was bought in the shop.
	public void checkSettings(){
		if(GameData.sidekickSetting != string.Empty && GameData.sidekickSetting != "none"){
			SetSideKick(GameData.sidekickSetting);
		}
		if(GameData.gadgetSetting != string.Empty && GameData.gadgetSetting != "none"){
			SetGadget(GameData.gadgetSetting);
		}
		pRhino.SetHat();
		// The rhino starts the boost itself when its wait ends, which a ridden sidekick skips.
		if(GameData.boostSetting != string.Empty && GameData.boostSetting != "none" && !isSideKickActive()){
			pRhino.setBoost();
		}
	}
	
	public void CheckHat(){
		pRhino.SetHat();
	}
	
	public bool isSideKickActive(){
		return SideKickSetting != string.Empty;
	}
	
	public bool isBoostActive(){
		return pBoostActive;
	}
	
	public bool isPowerUpActive(){
		return PowerUp != string.Empty && PowerUp != "None";
	}
	
	public void ResetPowerup(){
		PowerUp = string.Empty;
	}
	
	public void scorePickup(string aType, int aScore, string aName){
		switch(aType){
		case "Powerup":
			// The Powerup entry of a pepper names its colour: PepperRed is "Red".
			pRhino.AcitvatePickup(Data.Shared["Powerup"].d[aName].d["Type"].s, aName);
			Scripts.interfaceScript.PickUp(aName, aType);
			break;
		case "StarPiece":
			GameData.player.starMiniPieces += aScore;
			while(GameData.player.starMiniPieces >= pMiniPiecesPerStar){
				GameData.player.starMiniPieces -= pMiniPiecesPerStar;
				GameData.player.starPieces++;
			}
			Scripts.interfaceScript.updateStarPieceIcon(GameData.player.starMiniPieces.ToString());
			Scripts.interfaceScript.updateStarPieceLabel(GameData.player.starPieces.ToString());
			Scripts.interfaceScript.showStarPiece();
			CancelInvoke("HideStarPiece");
			Invoke("HideStarPiece", pStarPieceShowTime);
			break;
		case "Score":
			AddMoney(aName, aScore);
			pRunFruit.addMoney(aName, aScore);
			if(!GameData.obtainedFruits.Contains(aName)){
				GameData.obtainedFruits.Add(aName);
			}
			Scripts.interfaceScript.updateScore(aName, pRunFruit.GetMoney(aName));
			break;
		}
	}
	
	void HideStarPiece(){
		Scripts.interfaceScript.hideStarPiece();
	}
	
	#region SideKick
	
	public void SetSideKick(string aSideKick){
		// A cage can hand out a second sidekick in the same frame; the first one is kept.
		if(isSideKickActive()){
			return;
		}
		if(pSideKickObject){
			Destroy(pSideKickObject);
		}
		// Both are read while the sidekick script and the rhino set themselves up.
		GameData.sidekickSetting = aSideKick;
		SideKickSetting = aSideKick;
		
		switch(aSideKick){
		case "Rex":
			pSideKickScript = LoadSideKick("Characters", aSideKick).AddComponent<RexScript>();
			break;
		case "Flamingo":
			pSideKickScript = LoadSideKick("Characters", aSideKick).AddComponent<FlamingoScript>();
			break;
		case "Hippo":
			pSideKickScript = LoadSideKick("Characters", aSideKick).AddComponent<HippoScript>();
			break;
		case "Dragon":
			pSideKickScript = LoadSideKick("Characters", aSideKick).AddComponent<DragonScript>();
			break;
		case "Jeep":
			pSideKickScript = LoadSideKick("Vehicles", aSideKick).AddComponent<JeepScript>();
			break;
		case "Rocket":
			pSideKickScript = LoadSideKick("Vehicles", aSideKick).AddComponent<RocketScript>();
			break;
		case "Unicycle":
			pSideKickScript = LoadSideKick("Vehicles", aSideKick).AddComponent<UnicycleScript>();
			break;
		case "Balloons":
			pSideKickScript = LoadSideKick("Vehicles", aSideKick).AddComponent<BalloonsScript>();
			break;
		}
		// Rex puts itself at the level start while it sets up.
		pSideKickObject.transform.position = PlayerTransform.position;
		pRhino.ActivateSideKick(pSideKickObject.transform.Find("Seat"));
		
		Scripts.levelScript.spawnNewSideKickSet();
		GameData.player.sidekickStartdist = GameData.player.distance;
		GameData.player.usedSidekickThisRun = true;
		if(!GameData.riddenSidekicksAndVehicles.Contains(aSideKick)){
			GameData.riddenSidekicksAndVehicles.Add(aSideKick);
		}
		
		// The run waits while the window shows what was given.
		Scripts.interfaceScript.PickUp(aSideKick, "Sidekick");
		Scripts.interfaceScript.showSidekick();
		Invoke("HideSideKickWindow", pSideKickWindowTime);
	}
	
	GameObject LoadSideKick(string aFolder, string aSideKick){
		pSideKickObject = Loader.LoadGameObject("Shared", aFolder + "/" + aSideKick + "/" + aSideKick + "_Prefab");
		pSideKickObject.transform.position = PlayerTransform.position;
		return pSideKickObject;
	}
	
	void HideSideKickWindow(){
		Scripts.interfaceScript.hideSidekick();
	}
	
	// Called by the sidekick when it dies; it removes itself afterwards.
	public void ResetFromSideKick(){
		SideKickSetting = string.Empty;
		GameData.sidekickSetting = string.Empty;
		pRhino.DeActivateSideKick();
		Scripts.levelScript.SpawnNewRhino();
	}
	
	public void setNewAnimation(string aAnimation){
		if(isSideKickActive()){
			pRhino.SetSidekickAnimation(SideKickSetting + aAnimation);
		}
	}
	
	#endregion
	
	#region Gadget
	
	public void SetGadget(string aGadget){
		ResetGadget();
		// Gadget.Awake takes its type from here.
		GameData.gadgetSetting = aGadget;
		pGadgetSetting = aGadget;
		
		GameObject lGadget = Loader.LoadGameObject("Shared", "Gadgets/" + aGadget + "_Prefab");
		switch(aGadget){
		case "Wings":
			pGadget = lGadget.AddComponent<WingsScript>();
			break;
		case "FruitMagnet":
			pGadget = lGadget.AddComponent<FruitMagnetScript>();
			break;
		case "FruitBird":
			pGadget = lGadget.AddComponent<FruitBirdScript>();
			break;
		case "UFO":
			pGadget = lGadget.AddComponent<UFOScript>();
			break;
		}
		pRhino.setGadget();
		pGadget.ActivateGadget();
		Scripts.interfaceScript.PickUp(aGadget, "Gadget");
	}
	
	public Gadget getGadgetScript(){
		return pGadget;
	}
	
	public void ResetGadget(){
		// A gadget in use is used up; one chosen in the shop and not yet given stays chosen.
		if(pGadget){
			pGadget.DestroyMe();
			GameData.gadgetSetting = "none";
		}
		pGadget = null;
		pGadgetSetting = "none";
		pRhino.setGadget();
	}
	
	// The wings catch a fall: the rhino is put back above the track.
	public void SecondTry(){
		pRhino.SecondTry();
	}
	
	#endregion
	
	#region Boost
	
	// Called by the rhino when its wait ends with a boost set.
	public void ActivateBoost(){
		// Boost.Awake reads the setting.
		pBoostSetting = GameData.boostSetting;
		pBoost = new GameObject("Boost").AddComponent<Boost>();
		pBoost.ActivateBoost();
		pBoostActive = true;
	}
	
	public void ResetBoost(){
		pRhino.ResetBoost();
		pBoostActive = false;
		pBoostSetting = "none";
		GameData.boostSetting = "none";
		// Also stops the flight sound, which the boost's own end leaves running.
		if(pBoost){
			pBoost.Destroy();
		}
		pBoost = null;
	}
	
	#endregion
	
	#region Money
	
	public int getMoney(string aFruit){
		return pCurrency.GetMoney(aFruit);
	}
	
	public bool checkCurreny(string aFruit, int aAmount){
		return pCurrency.CheckInventory(aFruit, aAmount);
	}
	
	public void UseMoney(string aFruit, int aAmount){
		pCurrency.UseMoney(aFruit, aAmount);
	}
	
	// Fruit collected or bought: the balance and the lifetime total.
	public void AddMoney(string aFruit, int aAmount){
		pCurrency.addMoney(aFruit, aAmount);
		pTotalCurrency.addMoney(aFruit, aAmount);
	}
	
	public void ResetMoney(){
		foreach(string lFruit in new List<string>(pCurrency.getCurrency().Keys)){
			pCurrency.setMoney(lFruit, 0);
		}
	}
	
	public void CheatMoney(){
		foreach(DicEntry lFruit in Data.Shared["ShopData"].d["InventoryOrder1"].l){
			pCurrency.addMoney(lFruit.s, 1000);
		}
		foreach(DicEntry lFruit in Data.Shared["ShopData"].d["InventoryOrder2"].l){
			pCurrency.addMoney(lFruit.s, 1000);
		}
	}
	
	public Dictionary<string, DicEntry> getCurrency(){
		return pCurrency.getCurrency();
	}
	
	public Dictionary<string, DicEntry> getTotalCurrency(){
		return pTotalCurrency.getCurrency();
	}
	
	#endregion
}
