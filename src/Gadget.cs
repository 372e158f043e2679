/*
 * Base class for player gadgets. Awake caches the player, reads the gadget type, puts the whole
 * hierarchy on the gadget layer and then calls SpecificInit for subclass setup. Update does
 * nothing until ActivateGadget is called, and it pauses while the game is stopped or the player is
 * dead. It pulls nearby pickups when the magnet is on, follows the player when linked, runs
 * SpecificUpdate and keeps pParticle on the gadget. Pickups entering its trigger are scored and
 * destroyed; DestroyMe removes the gadget with a particle and stops the gadget loop sounds.
 */
using UnityEngine;
using System.Collections.Generic;

public class Gadget : MonoBehaviour {
	protected enum STATE{
	    IDLE,
	    RUN,
	    JUMP,
	    SHOOT,
		GLIDE
	}
	
	protected STATE pState;
	protected bool pPickups;
	protected bool pAnimated;
	/// <summary>
	/// Put in front of animation clip names in swtichAnimation and in SpecificInit.
	/// </summary>
	protected string pType = string.Empty;
	protected string pSetting = string.Empty;
	protected string pAnimation = string.Empty;
	protected string pNextAnimation = string.Empty;
	protected bool pMagnetEnabled;
	/// <summary>
	/// Added to the gadget position to give the point pickups are pulled toward.
	/// </summary>
	protected Vector3 pSuckOffset = Vector3.zero;
	protected bool pLinked;
	protected GameObject pParticle;
	public Vector3 pOffset;
	public bool pUpdate;
	protected GameObject pPlayer;
	protected Transform pPlayerTransform;
	protected float pMagnetSpeed;
	protected float pMagnetRange;
	protected List<GameObject> pPickupList;
	/// <summary>
	/// When set, pickups more than 2 units lower in x than the pull point are skipped.
	/// </summary>
	protected bool pFrontOnly;

	void Awake () {
		pPlayer = GameData.player.playerScript.PlayerTransform.gameObject;
		pType = GameData.gadgetSetting;
		gameObject.layer = GameData.gadgetLayer;
		GameObjectExtensions.SetLayerRecursively(gameObject, GameData.gadgetLayer);
		pPlayerTransform = GameData.player.playerScript.PlayerTransform;
		// Runs last, so subclasses can already use pPlayerTransform and pType.
		SpecificInit();
	}
	
	protected virtual void SpecificInit (){}

	// Update is called once per frame
	void Update ()
    {
		if(!GameData.updateGame || !pUpdate)
			return;
		if(!GameData.player.playerScript.alive)
			return;
		if(pMagnetEnabled)
        {
	    	pPickupList = Scripts.pickupManager.GetPickupList();
			foreach (GameObject pickup in pPickupList)
            {
				// Pickups whose name contains "Pepper" are never pulled.
				if(pickup.name.Contains("Pepper")){
				}else if(pickup != null){
					// The squared distance is compared with pMagnetRange directly, so the range is
					// in squared units.
					if((pickup.transform.position-transform.position).sqrMagnitude > pMagnetRange){ continue;}
					Vector3 _dir = (transform.position+pSuckOffset)-pickup.transform.position;
					if(pFrontOnly && _dir.x > 2.0f){ continue;}
					// Each frame a pickup moves a share of the gap to the pull point. With speed
					// 0.3 and a gap of 5, a pickup lower in x moves 4.5 units and any other moves
					// 1.5.
					if(_dir.x > 0.0f){
						_dir.Scale(new Vector3(pMagnetSpeed*3.0f, pMagnetSpeed*3.0f, pMagnetSpeed*3.0f));
					}
					else{
						_dir.Scale(new Vector3(pMagnetSpeed, pMagnetSpeed, pMagnetSpeed));
					}
					pickup.transform.position += _dir;
				}
			}
		}
		if(pLinked)
        {
			transform.position = pPlayerTransform.position;
		}
		SpecificUpdate();
		if(pParticle)
        {
			pParticle.transform.position = transform.position;
		}
	}
	
	protected virtual void SpecificUpdate (){}
	
	protected virtual void updateStateMachine (){}
	
	protected virtual void switchState(STATE aState){
		if(pState != aState)
        {
            switch(aState)
            {
            case STATE.IDLE:
                {
                   
                }
                break;
            case STATE.JUMP:
                {
                
                }
                break;
            case STATE.RUN:
                   
                    break;
            case STATE.SHOOT:
                    
                break;
			case STATE.GLIDE:
	
	            break;
            }
            pState = aState;
       } 
	}

	protected void swtichAnimation(){
		if(pAnimated && pAnimation != pNextAnimation){
			// The clip name is pType followed by the next animation name; nothing happens if the
			// gadget is not animated or the animation is already playing.
			animation.CrossFade(pType+pNextAnimation);
			pAnimation = pNextAnimation;
		}
	}

	public void ActivateGadget(){
		pUpdate = true;
	}
	
	public void DeActivateGadget(){
		pUpdate = false;
	}

	public virtual void UseGadget(){}
	
	void OnTriggerEnter(Collider aCollider){
		if(aCollider.gameObject.layer == GameData.pickupsLayer){
			GameObject tempPickup = aCollider.gameObject;
			// The name needs at least three '_'-separated parts. The third part, minus its last
			// three characters, is the key into the Pickups data.
			string[] tempStrings = tempPickup.name.Split('_');
			string tempName = tempStrings[2];
			tempName = tempName.Substring(0, tempName.Length-3);
			GameData.player.playerScript.scorePickup(Data.Shared["Pickups"].d[tempName].d["Type"].s, Data.Shared["Pickups"].d[tempName].d["Score"].i, tempName);
			Scripts.pickupManager.DestroyPickup(tempPickup, Data.Shared["Pickups"].d[tempName].d["Particle"].s);
		}
	}
	
	/// <summary>
	/// Unregisters the transform only when pPickups is set. It spawns the particle named by
	/// pSetting and stops both loop sounds whatever the gadget type.
	/// </summary>
	public virtual void DestroyMe(){
		if(pPickups)
			Scripts.pickupManager.removeTransform(transform);
		Loader.LoadParticle(pSetting, transform);
		Destroy(gameObject);
		if(pParticle)
			Destroy(pParticle);
		Scripts.audioManager.StopSound("FruitBirdFly");
		Scripts.audioManager.StopSound("UFOActive");
	}
	
	public virtual bool isUseable(){
		return false;
	}
}
