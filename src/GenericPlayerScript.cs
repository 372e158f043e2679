using System;
using UnityEngine;
using System.Collections.Generic;

public class GenericPlayerScript : MonoBehaviour {
	protected enum MaterialState { NORMAL, BERSERK, HULK, STAR };
	//State Machine States.
	protected enum STATE {IDLE, RUN, JUMP, CHILD, DASH, WINGS, DIE, DEATH};
	
	//Dictionary for Player Data
	protected Dictionary<string, DicEntry> pPlayerData;

	//Dictionary for Animation Data.
	protected Dictionary<string, DicEntry> pAnimationData;
	protected Dictionary<string, DicEntry> pPowerupData;

	//Variables for state tracking.
	public bool pAlive;
	protected string pAnimation = string.Empty;
	protected string pNextAnimation = string.Empty;
	
	/* Controller Reference for Later				*/
	protected PlayerController pPlayer;

	/* Material Related Variables */
	protected bool pMaterialChange;
	protected MaterialState pMaterial;

	/* FSM Related Variables */
	protected STATE pState;
	protected STATE pNextState;
	
	/* Face Related Variables*/
	protected string pFaceSetting = "Normal";
	protected string pNextFace = "Normal";
	protected int pBodyIndex = 1;
	
	/* Shadow */
	protected GameObject pShadowModel;
	
	/* Walk Particle, Smoke behind player on ramps, etc.	 */
	protected GameObject pWalkParticle;
	protected ParticleSystem pWalkParticleSystem;
	
	/* Referencing Variables	*/
	protected bool pFaceChange;

	protected Transform pHeadTransform;
	protected bool pRightFootSound;

	protected float pFootStepTimer;
	protected string pPlayerSetting = "RhinoPlayer";
	protected string pRhino = "Rhino";
	protected float pConstRayCastDist;
	protected RaycastHit pLastRayHit;

	protected float[] cDeathState = new float[2];
	protected float[] pDeathCounter = new float[2];
	protected float[] pWaitTimer = new float[2];
	protected float pJumpForce = 11.0f;
	
	public float pRunSpeed = 7.0f;
	protected float pMaxSpeed = 7.0f;
	protected Vector3 pStartLocation = new Vector3();
	protected Vector3 pPrevVelocity = new Vector3();
	protected Vector3 pPrevPosition = new Vector3();

	protected float pRayCastDistance = 0.4f;
	protected float pJumpIgnoreDamp = 0.0f;
	
	protected float pFloatDist = 0.4f;
	protected float pFloatDistance = 0.35f;
	protected float pMinFloatDistance = 0.3f;
	protected float pForceStrength = 0.25f;
	
	protected float pGravityMagnitude;

	public bool pOnGround = false;
	protected bool pAirborne = false;
	protected bool pJump = false;
	protected bool pJumping = false;
	protected bool pChangeFace = false;
	protected bool pAction = false;
	protected bool pAbleToJump = true;
	public bool pPlayAble = true;
	protected bool pAbleAction = true;
	protected bool SideKickActive = false;
	protected bool pFallThrough = false;
	
	protected bool pCameraShake = false;
	
	protected string SideKickSetting = string.Empty;
	
	//Boost Variables
	protected bool pBoostActive = false;
	protected string pBoostType = string.Empty;
	
	protected float pStuckCounter = 0.0f;
	protected float pInvincibleCounter = 0.0f;
	protected bool pInvincible = false;
	protected bool pDestoryAll = false;
	protected int pCastLayer;
	
	//Wings Variables.
	protected float pWingsCounter = 0.35f;
	
	//Gadget Variables
	protected GameObject pGadgetObject;
	protected Gadget pGadgetScript;
	
	protected string pPowerup = "None";
	protected string pPowerupSetting = "None";
	
	protected string pLastPowerup = "None";
	
	//The Splash Variable.
	protected bool pWaterSplash = false;
	protected RigidbodyConstraints pPrefabContraint;
	// Use this for initialization
	void Awake () {
		//Controller.
		pPlayer = GameData.player.playerScript;
		
		//Setting up gravity Variables
		pGravityMagnitude = Physics.gravity.magnitude;
		// With the defaults this is 0.4 - 0.35 = 0.05.
		pConstRayCastDist = pRayCastDistance - pFloatDistance;
		
		transform.rotation = Quaternion.Euler(0.0f,270.0f,0.0f);	
		// Bitmask over the Default, obstacle and level layers; the ground ray hits only these.
		pCastLayer = (1 << LayerMask.NameToLayer("Default") | 1 << GameData.obstacleLayer | 1 << GameData.levelLayer);
		pAlive = true;
		//Getting the Sidekick Val, For ease.
		SideKickSetting = GameData.sidekickSetting;
		SpecificInit();
	}
	
	protected virtual void SpecificInit(){
		gameObject.layer = LayerMask.NameToLayer("Player");
		//Shadow
		pShadowModel = Loader.LoadGameObject("Shared","DefaultShadowModel_Prefab");
		pShadowModel.transform.position = transform.position;
		pShadowModel.layer = LayerMask.NameToLayer("Player");
		//Walk Particle
		pWalkParticle = Loader.LoadGameObject("Shared","Effects/ParticleSmokeWalk_Prefab");
		pWalkParticleSystem = pWalkParticle.transform.GetChild(0).particleSystem;
		Debug.Log("No Specific Init?");
	}
	
	/*Update is called here once per physics call. As long as you stay in the Fixed Range.*/
	protected virtual void FixedUpdate(){		
		/*If The game is not updating it shouldn't update it's movement. */
		if(GameData.updateGame == false && pState != STATE.IDLE && !this.rigidbody.isKinematic){
			rigidbody.velocity = new Vector3(0.0f,0.3f,0.0f);
		}
		
		// WINGS skips all ground, speed and death logic below.
		if(pState == STATE.WINGS){
			rigidbody.velocity = new Vector3(0.0f,0.3f,0.0f);
			return;
		}
		
		if(!pPlayAble){
			return;
		}
		
		/* Top Shadow and Floating Over Water*/
		RaycastHit vHit;
		bool vIsOnMinDist = false;
		
		/* Can check layer, water and Obstacles. */
		if(Physics.Raycast(transform.position + new Vector3(0.0f,0.2f,0.0f),Vector3.down, out vHit, 10.0f, pCastLayer)){
			if(GameData.debugLines){
				Debug.DrawLine(transform.position + new Vector3(0.0f,0.25f,0.0f), transform.position + Vector3.down * 5.0f, Color.red, 5.0f);
			}
			
			if(vHit.distance <= pFloatDistance){
				
				// Ground contact is ignored while idle or during the jump grace time, so the
				// player can leave the ground after a jump.
				if(pState != STATE.IDLE && pJumpIgnoreDamp <= 0.0f){
					pOnGround = true;
					TurnSpecificParticleOn();
				}
				else{
					pOnGround = false;
				}
				
				// These obstacle names are never counted as ground, and the early return skips the
				// hover force, shadow and speed work for this frame.
				if((vHit.transform.gameObject.name.Contains("CactusA")) || (vHit.transform.gameObject.name.Contains("Armadillo"))){
					pOnGround = false;
					return;
				}
				
				pLastRayHit = vHit;
				
				// Hover spring: the closer the ground, the harder the push. With pFloatDist 0.4,
				// pForceStrength 0.25 and a hit at 0.3, vForce = 0.5 + (0.1/0.05)*0.25 = 1.0, so
				// the upward push equals the body's weight.
				float vMultiplier = pFloatDist - vHit.distance;
				float vForce = 0.5f + (vMultiplier / 0.05f) * pForceStrength;
 				
				// Below pMinFloatDistance an extra push is added, three times stronger below 0.18
				// (0.3 * 0.6), so the body is pushed back up faster the lower it sinks.
				if(vHit.distance < pMinFloatDistance){
					
					if(vHit.distance < pMinFloatDistance * 0.6f){
						vForce += ((pMinFloatDistance - vHit.distance) * (pForceStrength * 3.0f));
					}
					else{
						vForce += ((pMinFloatDistance - vHit.distance) * (pForceStrength));
					}
					
					if(pState == STATE.CHILD && !pPlayer.isSideKickActive()){
						rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
						vIsOnMinDist = true;
					}
				}
				else{
					//This needs refactoring.. Wings Check.
					if(pState == STATE.CHILD && !pPlayer.isSideKickActive()){
						rigidbody.constraints = RigidbodyConstraints.FreezePositionY |
												RigidbodyConstraints.FreezeRotation  | 
												RigidbodyConstraints.FreezePositionZ;
					}
				}
				
				// While falling, the downward speed adds to the force (Dot with down is positive
				// when falling), which damps the landing. This is skipped during the jump grace
				// time so a fresh jump is not pulled back down.
				if(pJumpIgnoreDamp <= 0.0f){
					 Vector3 vVelocity = rigidbody.velocity;
                     float vYCos = Vector3.Dot(vVelocity, Vector3.down);
					 vForce = vForce + (0.8f * vYCos);
				}
				
				// vForce is scaled by mass times gravity, so vForce 1.0 cancels gravity for any
				// mass.
				Vector3 vFinalForceVector = Vector3.up * (vForce * (rigidbody.mass * pGravityMagnitude));
				
				if(SideKickActive){
					
					if(rigidbody.velocity.y < -0.9f && vHit.transform.gameObject.layer == GameData.obstacleLayer){
						if(pFallThrough){
							pOnGround = false;
							return;
						}
					}
				}
				
				rigidbody.AddForce(vFinalForceVector);
				
				// At minimum distance in CHILD state the same force is applied twice, doubling the
				// lift for that frame.
				if(vIsOnMinDist){
					rigidbody.AddForce(vFinalForceVector);
				}
				
				// Very close hits snap the body to 0.1 above the hit point and clear vertical
				// speed, so the spring alone never lets it sink through the ground.
				if(vHit.distance < 0.1f && !pFallThrough){
					rigidbody.velocity = new Vector3(rigidbody.velocity.x,
												0.0f, 
                                                rigidbody.velocity.z);
					
					rigidbody.position = new Vector3(rigidbody.position.x, 
                                                vHit.point.y + 0.1f,
                                                rigidbody.position.z);
				}
			}else{
				/* If the distance is greater than or equal to Regular Distance + Some Value */
				if(vHit.distance >= pFloatDistance + (pFloatDistance * 0.5f)){
					pLastRayHit.distance = -1;
					pOnGround = false;
					
					if(pState == STATE.CHILD && !pPlayer.isSideKickActive()){
						rigidbody.constraints = RigidbodyConstraints.FreezePositionY |
												RigidbodyConstraints.FreezeRotation  | 
												RigidbodyConstraints.FreezePositionZ;
					}
				}
			}
			
			pShadowModel.transform.position = new Vector3(pShadowModel.transform.position.x, vHit.point.y + 0.05f,pShadowModel.transform.position.z);
			
			pLastRayHit = vHit;
		}else{
			/* Gliding over water. */	
			if(pState == STATE.CHILD && !pPlayer.isSideKickActive()){
				rigidbody.constraints = RigidbodyConstraints.FreezePositionY |
										RigidbodyConstraints.FreezeRotation  | 
										RigidbodyConstraints.FreezePositionZ;
			}
			else if(!pPlayer.isSideKickActive() && pState != STATE.CHILD && pState != STATE.DIE && pState != STATE.DEATH){
					rigidbody.constraints = RigidbodyConstraints.FreezePositionZ |
										RigidbodyConstraints.FreezeRotation;	
			}
			
			pLastRayHit.distance = -1;
			pOnGround = false;

			pShadowModel.transform.position = new Vector3(pShadowModel.transform.position.x, -4.0f,pShadowModel.transform.position.z);
		}
		
		// The collider comes back once ground is within 1.5. When the ray misses, vHit.distance is
		// 0, so this also holds.
		if(!collider.enabled && vHit.distance < 1.5f){
			collider.enabled = true;
		}
		
		if(!GameData.updateGame){
			return;
		}
		
		/* So the walk Particles don't appear in the air	*/
		if(!pOnGround ){
			TurnSpecificParticleOff();
		}
		
		/* Level Player Speed*/
		if(pState != STATE.IDLE && pState != STATE.DIE && pState != STATE.DEATH){
			rigidbody.velocity = new Vector3(pRunSpeed, rigidbody.velocity.y, 0.0f);
		}
		else if(pState == STATE.IDLE){
			rigidbody.velocity = new Vector3(0.0f, rigidbody.velocity.y, 0.0f);	
		}
		
		// Falls are capped at 13 units per second.
		if(rigidbody.velocity.y < -13.0f){
			rigidbody.velocity = new Vector3(pRunSpeed, -13.0f, rigidbody.velocity.z);
		}
		
		/* Player Should Die here */
		if(rigidbody.transform.position.y <= -2.0f && pState != STATE.DIE && pState != STATE.DEATH){
			if(!collider.enabled){
				Debug.Log("DEBUG");	
			}
			
			if(SideKickActive == false){
				
				/* Casting for the one Side Kick that can go into the water*/
				if(Physics.Raycast(transform.position + new Vector3(0.0f,0.75f,0.0f),Vector3.down, out vHit, 10.0f, 1 << LayerMask.NameToLayer("Water"))){
						pNextAnimation = "Drown";
						Scripts.audioManager.PlaySFX("Player/RhinoSplash");
						Scripts.audioManager.PlaySFX("Player/RhinoDeath");
						Loader.LoadParticle("WaterSplashSmall",this.transform);
				}

				//Wings Special Case.
				if(pPlayer.pGadgetSetting == "Wings"){
					if(pGadgetScript.isUseable()){
						pGadgetScript.UseGadget();
						GameData.player.playerScript.SecondTry();
						pInvincibleCounter = 0.25f;
					}
					else{
						pGadgetScript.UseGadget();
						GameData.player.playerScript.SecondTry();
						GameData.player.playerScript.ResetGadget();
						pInvincibleCounter = 0.25f;
						pGadgetScript = null;
					}
					
					return;
				}
				
				/* Stop the Music, */
				Scripts.audioManager.PlayMusic("RhinoDown",Data.Shared["Misc"].d["MusicVolume"].f);	
				AudioSource vMusic = Scripts.audioManager.GetSound("Jungle");
				if(vMusic){
					vMusic.volume = 0.0f;
				}
				
				/* Change State. */
				pNextState = STATE.DEATH;
				SwitchState();
				
				rigidbody.velocity = new Vector3(0.0f,0.0f,0.0f);
				
			}
			else{
				
				/* If Playing as a Side Kick, and you hit the water say died. */
				if(!pWaterSplash){
					Loader.LoadParticle("WaterSplashMedium",this.transform);
				}
				pWaterSplash = true;
				
				/* visible distance. */
				if(SideKickSetting != "Flamingo"){
					// Distance is rounded up to the next 500 for the analytics bucket, for example
					// 1234 gives "Under1500" and 0 gives "Under0".
					string vDistance = "Under" + (Mathf.CeilToInt((GameData.player.distance / 500.0f)) * 500);
					FlurryScript.LogEvent("rhino death",new String[] {"Water", vDistance});
					
					pNextState = STATE.DIE;
					SwitchState();
				}
			}
			
		}
		UpdateParticle();
		
		// These values feed the collision handlers, which use them to restore the body after a
		// non-fatal hit.
		pPrevVelocity = rigidbody.velocity;
		pPrevPosition = transform.position;
	}
	
	
	protected virtual void UpdateParticle(){
		pWalkParticle.transform.position = transform.position;
	}
	
	/* Turns off the Particle System Base on the Player Model Usage. */
	protected virtual void TurnSpecificParticleOff(){
		if(pWalkParticleSystem.enableEmission){
			pWalkParticleSystem.enableEmission = false;		
		}
	}
	
	/* Turns on the Particle System Base on the Player Model Usage. */
	protected virtual void TurnSpecificParticleOn(){
		if(!pWalkParticleSystem.enableEmission){
			pWalkParticleSystem.enableEmission = true;
		}
	}
	
	protected virtual void ResetSpecificParticle(){
		pWalkParticleSystem.Clear();
		pWalkParticleSystem.enableEmission = false;
		pWalkParticle.transform.position = new Vector3(pStartLocation.x,0.05f,pStartLocation.z);
		pWalkParticleSystem.enableEmission = false;
		pWalkParticleSystem.Clear();
	}
	
	//Call through Scripts, Passes On Key Input, From East Key Manager
	public void InputManager(string aKeyInput){
		
		// Input is dropped while paused, not playable, idle or dead.
		if(!pPlayAble || !GameData.updateGame){
			return;
		}
		
		if(pState == STATE.IDLE || pState == STATE.DIE || pState == STATE.DEATH){
			return;
		}
		
		switch(aKeyInput){
			case "Jump":
				if(pAbleToJump){
					HandleJump();	
				}
			break;	
			case "Action":
				if(pAbleAction){
					HandleAction();
				}
			break;
		}
	}

	
	/* Rotation And, Animations. */
	protected virtual void Update () {
		if(!pPlayAble || !GameData.updateGame){
			return;
		}
		
		StateMachine(pState);
		
		if(pJumpIgnoreDamp > 0.0f){
			pJumpIgnoreDamp -= Time.deltaTime;
		}

		// While the invincibility timer runs, obstacles are destroyed instead of killing. Once the
		// timer drops below zero both flags clear, and an active powerup keeps pDestoryAll on for
		// that frame.
		if(pInvincibleCounter > 0.0f){
			pDestoryAll = true;
			pInvincible = true;
			pInvincibleCounter -= Time.deltaTime;
			if(pInvincibleCounter < 0.0f){
				pInvincible = false;
				pDestoryAll = false;
			}
			
			if(pPowerupSetting != string.Empty && pPowerupSetting != "None" && pPowerupSetting != "none"){
				pDestoryAll = true;
			}
		}
		
		/* Updating Shadow*/
		pShadowModel.transform.position = new Vector3(transform.position.x,pShadowModel.transform.position.y,transform.position.z);
	}
	
	/* Comunicates with the derived player class to handle logic. */
	protected void StateMachine(STATE aState){
		switch(aState){
			case STATE.IDLE:
				IdleState();
				break;
			case STATE.RUN:
				RunState();
			break;
			case STATE.JUMP:
				JumpState();
			break;
			case STATE.WINGS:
				WingsState();
			break;
			case STATE.DIE:
				DieState();
			break;
			case STATE.DEATH:
				DeathState();
			break;
			case STATE.CHILD:
				SpecificStateUpdater();
			break;
			default:
				Debug.Log("NO SUCH STATE");
			break;
		}
	}
	
	/* Typically Left to Rhino who handles th switch Characters and go into and out of child*/
	protected virtual void SpecificStateUpdater(){}
	
	/* At the start of all levels after the player runs.	*/
	protected virtual void IdleState(){
		pNextState = STATE.RUN;
		SwitchState();
	}
	
	/* When Wings are Activated */
	protected virtual void WingsState(){}
	
	protected virtual void RunState(){}
	
	protected virtual void JumpState(){
		if(pOnGround && pJumpIgnoreDamp <= 0.01f){
			pJumping = false;
			pJump = false;
			pNextState = STATE.RUN;
			SwitchState();
			pFootStepTimer = 0.0f;
			
			if(SideKickActive){
				Scripts.audioManager.PlaySFX("Player/" + pPlayerSetting + "Land");
			}
			else{
				Scripts.audioManager.PlaySFX("Player/" + pRhino + "Land");	
			}
			
			Loader.LoadParticle("LandDustSmall",this.transform);
			
			if(pCameraShake){
				Scripts.cameraScript.AddCameraShake(new CameraShake("HulkRun"));
			}
		}
	}
	
	/* Same as, Death State, except here we wait for wings. */
	protected virtual void DieState(){
		pAlive = false;
		this.collider.enabled = false;
		pNextState = STATE.DEATH;
		SwitchState();
		TurnSpecificParticleOff();
	}
	
	/* DIE state, said UR DEAD children. */
	protected virtual void DeathState(){
		rigidbody.velocity = new Vector3(0.0f,0.0f,0.0f);
	}
	
	/* Here is the 1st layer of Input Management. */
	protected virtual void HandleJump(){}
	
	/* Here is the 2nd layer of Input Management. */
	protected virtual void HandleAction(){}
	
	/*Animation INQ: NOTE Some sidekicks don't like being told what to do for animations, whatever they say. */
	protected virtual void SetNextAnimation(){
		SetNextAnimation(0.15f);
	}
	
	/* Plays Animation On Character Besed on pNextAnimation	/ pAnimationSetting*/	
	protected virtual void SetNextAnimation(float aBlend){
		// The clip is started only when the animation name changes, so calling this every frame
		// does not restart it.
		if(pAnimation != pNextAnimation){
			pAnimation = pNextAnimation;
			
			/*Not Everyone has an Animation */
			if(!animation.GetClip(pPlayerSetting + pAnimation)){
				Debug.Log("CANT FIND THE ANIMATION: " + pPlayerSetting + pAnimation);
				return;
			}
			
			animation.CrossFade(pPlayerSetting + pAnimation,aBlend);
		}
	}
	
	/* Powerup Material Management: Someone else Manages your Powerup State  */
	protected virtual void materialChange(MaterialState aState	){
		pMaterialChange = false;
		
		GameObject vPlayerModel = GenericFunctionsScript.FindChild(this.gameObject, "RhinoPlayer");
		
		switch(aState){
		case MaterialState.NORMAL:
			vPlayerModel.renderer.material = Loader.LoadMaterial("Shared","Characters/" + pPlayerSetting + "_Material");
			break;
		case MaterialState.BERSERK:
			vPlayerModel.renderer.material = Loader.LoadMaterial("Shared","Characters/" + pPlayerSetting + "RedChili_Material");
			break;
		case MaterialState.HULK:
			vPlayerModel.renderer.material = Loader.LoadMaterial("Shared","Characters/" + pPlayerSetting + "GreenChili_Material");
			break;
		case MaterialState.STAR:
			vPlayerModel.renderer.material = Loader.LoadMaterial("Shared","Characters/" + pPlayerSetting + "YellowChili_Material");
			break;
		}
	}
	
	
	/* Face Changing Managment :) */
	public void changeFace(string aFace){
		// Does nothing when the face is unchanged or face changes are turned off.
		if(pFaceSetting == aFace || !pChangeFace){
			return;
		}
		
		GameObject vFace = Loader.LoadChildObject("Shared","Characters/" + pPlayerSetting + "/" + pPlayerSetting + "Faces_Prefab", "RhinoFace" + aFace);
		Mesh vMesh = pHeadTransform.gameObject.GetComponent<MeshFilter>().mesh;
		
		// The loaded face object is only used as a mesh source. The old head mesh is destroyed
		// because reading MeshFilter.mesh made an instance this object now owns.
		pHeadTransform.gameObject.GetComponent<MeshFilter>().mesh = vFace.GetComponent<MeshFilter>().mesh;
		
		Destroy(vFace);
		Destroy(vMesh);
		
		pFaceSetting = aFace;
	}
	
	/* Used by Derived classes when changing states to handle timers or any leftovers*/
	protected virtual void SwitchState(){
		//Checks if your change, is valid, You Can't change to the Same State
		if(pState == pNextState){
			return;
		}
		
		//If you have Died, and go on a boost, 
		if(pState == STATE.DIE && pNextState != STATE.DEATH){
			return;
		}
		
		if(pState == STATE.DEATH && pNextState != STATE.IDLE){
			return;
		}
		
		//Reseting Varibles for the new State. 
		switch(pNextState){
			case STATE.IDLE:
				//Empty
			break;
			case STATE.RUN:
				//Empty
			break;
			case STATE.JUMP:
			break;
			case STATE.CHILD:
			break;
			case STATE.DIE:
			break;
			case STATE.DEATH:
			break;
		}
		pState = pNextState;
	}
	
	/* Collision Stay with, Level Geometry or Obstacles */
	protected virtual void OnCollisionStay(Collision aCollision){
		if(!collider.enabled){ //Fix Bug with Collsion Stay...
			return;
		}

		if(aCollision.gameObject.layer == GameData.levelLayer){
			// Moving less than 0.015 since the last physics step while touching the level counts
			// as stuck. Any real movement resets the counter.
			if(Vector3.Distance(pPrevPosition, transform.position) < 0.015f){
				pStuckCounter += Time.deltaTime;
				if(pStuckCounter > 0.015f){
					//FLURRY COUNTER
					string vDistance = "Under" + (Mathf.CeilToInt((GameData.player.distance / 500.0f)) * 500);
					FlurryScript.LogEvent("rhino death",new String[] {"Stuck", vDistance});
					
					pNextState = STATE.DIE;
					SwitchState();
					Scripts.audioManager.PlaySFX("Player/RhinoImpact",1.0f);
				}
			}
			else{
				pStuckCounter = 0.0f;
			}
		}else if(aCollision.gameObject.layer == GameData.obstacleLayer){
			// A sidekick smashes any obstacle it leans on, except cactus.
			if(SideKickActive && !(aCollision.gameObject.name.Contains("CactusA"))){
				string[] vParsedName = aCollision.gameObject.name.Split('_');
				string vType;
				// Obstacle names are split on '_'. The type is the third part when there is one,
				// otherwise the second, so "X_Y_Type" gives Type. A name with no '_' would make
				// index 1 go out of range.
				if(vParsedName.Length > 2){
					vType = vParsedName[2];
				}else{
					vType = vParsedName[1];
				}
				Scripts.obstacleManager.DestroyObstacle(aCollision.gameObject, vType);
				return;
			}
			
			if(Vector3.Distance(pPrevPosition, transform.position) < 0.015f){
				pStuckCounter += Time.deltaTime;
				if(pStuckCounter > 0.02f){
					Debug.Log("GOT STUCK? FIX THIS");
					Debug.Log("|| WE DIE || " + aCollision.gameObject.name);
					
					//FLURRY COUNTER
					string vDistance = "Under" + (Mathf.CeilToInt((GameData.player.distance / 500.0f)) * 500);
					FlurryScript.LogEvent("rhino death",new String[] {"Stuck", vDistance});
					
					pNextState = STATE.DIE;
					SwitchState();
				}
			}
			else{
				pStuckCounter = 0.0f;
			}
		}
	}
	
	/* All Collision with Level Geometry and Obstacles. */
	protected virtual void OnCollisionEnter(Collision aCollision){	
		// While idle or dead, level hits are ignored. Dead players also turn off the collider they
		// hit, so they do not keep bumping into it.
		if(pState == STATE.IDLE || pState == STATE.DIE || pState == STATE.DEATH){
			if(aCollision.gameObject.layer == GameData.levelLayer){
				return;
			}
			
			/* If only Rhino if your Colliding with the wall, hitting something over and over. */
			if(pState == STATE.DIE || pState == STATE.DEATH)
			{
				aCollision.gameObject.collider.enabled = false;
			}
			
			return;
		}
		
		/* If this is an Obstacle. */
		if(aCollision.gameObject.layer == LayerMask.NameToLayer("Obstacles")){
			//PICKING MORE DATA FROM THE GAME. HERE 
			GameObject vObstacle = aCollision.gameObject;
			string[] vParsedName = vObstacle.name.Split('_');
			string vType;
			if(vParsedName.Length > 2){
				vType = vParsedName[2];
			}else{
				vType = vParsedName[1];
			}
			
			if (vType == string.Empty){
				return;
			}
			
			/* Hit Detect Normal */
			ContactPoint vHitNormal = aCollision.contacts[0];
			bool vHitTop = false;
			bool vHitBottom = false;
			bool vHitSide = false;
			bool vDestory = pDestoryAll;
			
			bool vDeath = false;

			//VERY IMPORTANT
			if((SideKickSetting == string.Empty || 
				SideKickSetting == "none"  ||
				SideKickSetting == "None")  &&
				(pPowerup == string.Empty ||
				pPowerup == "none" ||
				pPowerup == "None")){
				if(pState != STATE.DASH || pState != STATE.CHILD){
					vDestory = false;

					if(pState != STATE.DASH && pInvincibleCounter > 0.0f){
						vDestory = true;
					}
				} 
			}
			
			if(SideKickActive && vType == "CactusA"){
				vDestory = false;
				vDeath = true; // SideKicks Die when Hitting cactus
			}
			
			if(pPowerup != string.Empty && 
				pPowerup != "none" && 
				pPowerup != "None" && 
				vType == "CactusA"){
				Scripts.obstacleManager.DestroyObstacle(vObstacle, vType);
				return;
			}
			
			/* If in one of these state, sure why not Destory, Yo*/
			if(pState == STATE.DASH || pState == STATE.CHILD || pInvincibleCounter > 0.0f){
				vDestory = true;
			}
			
			if(vHitNormal.normal.x <= -0.3f){
				vHitSide = true;
			}
			
			if(vHitNormal.normal.y > 0.3f){
				vHitTop = true;
			}
			/* NOTE: THIS IS BAD I HATE IT! */
			else if(vHitNormal.normal.y < -0.6f){
				vHitBottom = true;
			}
			
			Vector3 vObjectDirection = pPrevPosition - vHitNormal.point;
			
			// For nearly axis-aligned normals the side is judged by the direction from the last
			// position to the contact point instead, measured in the contact's Z plane.
			// pPrevPosition.z is restored afterwards.
			if(vHitNormal.normal.x <= -0.9f || 
				vHitNormal.normal.y <= -0.9f || vHitNormal.normal.y >= 0.9f){
				float vTempZ = pPrevPosition.z;
				pPrevPosition = new Vector3(pPrevPosition.x, pPrevPosition.y, vHitNormal.point.z);
				vObjectDirection = pPrevPosition - vHitNormal.point;
				vObjectDirection.Normalize();
				
				vHitTop = false;
				vHitSide = false;
				vHitBottom = false;
				
				
				
				if(vObjectDirection.x <= -0.3f){
					vHitSide = true;
				}
				
				if(vObjectDirection.y > 0.4f){
					vHitTop = true;		
				}else if(vObjectDirection.y < -0.6f){
					vHitBottom = true;
				}
				
				if(SideKickSetting == "Hippo" && vObjectDirection.y > -0.25f){
					vHitTop = true;
				}
				else if(SideKickSetting == "Hippo" && vObjectDirection.y < -0.9f){
					vHitBottom = true;
				}
				
				pPrevPosition = new Vector3(pPrevPosition.x, pPrevPosition.y, vTempZ);
			}
			
			/* Hit by a platform, but it's 'fall through able' as in you can move around it and not die with it. */
			if(vType == "PlatformPassA" && 
				vHitSide && 
				SideKickSetting != "Dragon" && 
				SideKickSetting != "Rocket" &&
				SideKickSetting != "Balloons"){
				/* Actual Platform, meaning there is something above you*/
				RaycastHit vHit;
				if(Physics.Raycast(pPrevPosition - new Vector3(0.0f,1.0f,0.0f),Vector3.up,out vHit,4.0f, (1 << LayerMask.NameToLayer("Default") | 1 << GameData.obstacleLayer | 1 << GameData.levelLayer))){
					
				} else {
					vObstacle.collider.enabled = false;	//NOTE You should turn the collider off when managed to get past the obstacle.
					vHitSide = false;
					vHitBottom = false;
					vHitTop = false;
					rigidbody.velocity = pPrevVelocity;
					transform.position = pPrevPosition + pPrevVelocity * Time.deltaTime;
					if(vDestory){
						Scripts.obstacleManager.DestroyObstacle(vObstacle, vType);
					}
					return;
				}
				
				/* Notes on the Platform, |NOTE: This is messy, the colliders are messing with my calculatoins.... because of scale also limits gravity. */
				if(rigidbody.velocity.y < -2.0f && !vHitTop){
					vObstacle.collider.enabled = false;
					vHitSide = false;
					vHitBottom = false;
					vHitTop = false;
					
					rigidbody.velocity = pPrevVelocity;
					transform.position = pPrevPosition + pPrevVelocity * Time.deltaTime;
					return;
				}
			}else if(vType == "PlatformPassA" && vHitTop && SideKickSetting != "Dragon" &&
						SideKickSetting != "Rocket" &&
						SideKickSetting != "Balloons"){
				RaycastHit vHit;
				if(Physics.Raycast(pPrevPosition + new Vector3(0.0f,1.0f,0.0f),Vector3.down,out vHit,4.0f, (1 << LayerMask.NameToLayer("Default") | 1 << GameData.obstacleLayer | 1 << GameData.levelLayer))){
				} else {
					vObstacle.collider.enabled = false;
					vHitSide = false;
					vHitBottom = false;
					vHitTop = false;
					rigidbody.velocity = pPrevVelocity;
					transform.position = pPrevPosition + pPrevVelocity * Time.deltaTime;
					return;
				}
			}else if(vType == "PlatformPassA"){
				if(vHitNormal.normal.x < -0.75f || vObjectDirection.x < 0.5f){
					vObstacle.collider.enabled = false;
					rigidbody.velocity = pPrevVelocity;
					transform.position = pPrevPosition + pPrevVelocity * Time.deltaTime;
					if(vDestory){
						Scripts.obstacleManager.DestroyObstacle(vObstacle, vType);
					}
				}
			}
			
			
			/* Nested if here... */
			if(vHitTop){
				
				/* If Its Destoryable Walkable Destory It // Also handle THIS walkable platform, special case.*/
				if(Scripts.obstacleManager.isWalkable(vType)){
					bool vIsLikeRex = pPlayer.SideKickSetting == "Rex";
					if(vIsLikeRex){
						Scripts.obstacleManager.DestroyObstacle(vObstacle,vType);
					}
					
				}else{
					vDeath = true;
				}
				
				
			}else if(!vHitTop && vHitSide) {
				
				/* If its destoryable, you have to, destory it, else if we can't We are here Destory THIS Platform-of-DOOOOOM! */
				if(Scripts.obstacleManager.isDestroyable(vType)&& vDestory){
					Scripts.obstacleManager.DestroyObstacle(vObstacle,vType);
				}
				else if(Scripts.obstacleManager.isDestroyable(vType)) {
					
					/* Normally Can't Kill this way...  */
					if(vHitBottom){
						
					} else {
						vDeath = true;
					}
					/************************************/
					
				} else {    /* NOT Destroyable, Std death. */
					vDeath = true;
				}
				
			}else if(!vHitTop && !vHitSide){
				
				/* Same as above, Except You don't DIE! */
				if(Scripts.obstacleManager.isDestroyable(vType)&& vDestory){
					Scripts.obstacleManager.DestroyObstacle(vObstacle,vType);
				}
				else if(Scripts.obstacleManager.isDestroyable(vType)) {
					
					if(vType == "CactusA" || vType == "Armadillo"){ /*Cactus Should Always, your death. */
						vDeath = true;
					}
					else if(vType != "PlatformPassA"){
						if(vHitNormal.normal.x <= -0.3f){
							Scripts.obstacleManager.DestroyObstacle(vObstacle,vType);
						}
					}
				} else { 
 					Debug.Log("DIE?");
					vDeath = true;
				}
			}
			
			/* DEATH DEATH DEATH DEATH DEAKTH DEATH DEATH DEATH DEAKTH DEATH DEATH DEATH DEAKTH DEATH DEATH DEATH DEATH DEATH */
			if(vDeath){
				
				if(vHitNormal.normal == new Vector3(-1.0f,0.0f,0.0f) || 
					vHitNormal.normal == new Vector3(-1.0f,-0.1f, 0.0f) ||
					vHitNormal.normal == new Vector3(-1.0f,0.1f,0.0f) ||
					vHitNormal.normal.x <= -0.9f){
					bool vNearHitTop = false;
					bool vNearHitSide = false;
					vObjectDirection = pPrevPosition - vHitNormal.point;
					vObjectDirection.Normalize();
					
					vNearHitTop = false;
					vNearHitSide = false;
					
					if(vObjectDirection.x < -0.5f){
						vNearHitSide = true;
					}
					
					if(vObjectDirection.y > 0.4f){
						vNearHitTop = true;		
					}
					
					
					
					vDeath = false;
					if(vHitTop && vHitTop == vNearHitTop){
						vDeath = true;
					}
					else if (vHitTop && vHitTop != vNearHitTop){
						vDeath = false;
					}
					
					if(vHitSide && vNearHitSide == vHitSide){
						vDeath = true;
					}
					else if (vHitSide && vHitSide != vNearHitSide){
						vDeath = false;
					}
				}
			}
			if(vDeath){
				
				//FLURRY COUNTER
				string vDistance = "Under" + (Mathf.CeilToInt((GameData.player.distance / 500.0f)) * 500);
				FlurryScript.LogEvent("rhino death",new String[] {vType, vDistance});
				
				pNextState = STATE.DIE;
				SwitchState();
				
				// Random.Range with ints excludes the max, so this picks hit sound 1 to 3.
				int vAudio = UnityEngine.Random.Range(1,4);
				
				Scripts.audioManager.PlaySFX("Player/" + pRhino + "Hit" + vAudio);
				
				aCollision.gameObject.collider.enabled = false;
				
				if(!pPlayer.isSideKickActive()){
					Scripts.audioManager.PlaySFX("Player/RhinoImpact");
				}
				
			}else{
				if(!pPlayAble){
					return;
				}
				
				/* STAY ON THE GROUND! DAMN IT ALREADY! */
				rigidbody.velocity = pPrevVelocity;
				transform.position = pPrevPosition + pPrevVelocity * Time.deltaTime;
			}
		}
		
	}
	
	/* Here we manage what should happen when we collide with Pickups */
	protected virtual void OnTriggerEnter(Collider aCollider){
		/* Conditional,for the 2 states where we need 2 pickups. */
		if(aCollider.gameObject.layer == GameData.pickupsLayer){
			GameObject vPickup = aCollider.gameObject;
			string[] vParsedName = vPickup.gameObject.name.Split('_');
			// Pickup names must have at least three '_' parts. The third part is the key into the
			// Pickups data for type, score and particle.
			string vId = vParsedName[2];
			
			pPlayer.scorePickup(Data.Shared["Pickups"].d[vId].d["Type"].s,Data.Shared["Pickups"].d[vId].d["Score"].i,vId);
			Scripts.pickupManager.DestroyPickup(vPickup, Data.Shared["Pickups"].d[vId].d["Particle"].s);		
		}
	}
	
	/*RESET */
	public virtual void Reset(){
		pDeathCounter[0] = pPlayerData["DeathCounter"].f;
		pDeathCounter[1] = pPlayerData["DeathCounter"].f;
		
		pJump = false;
		pJumping = false;
		pAirborne = false;
		pOnGround = true;
		
		pPlayAble = true;
		pWingsCounter = 0.35f;
 		
		// Setting IDLE works only from a state SwitchState allows. From DIE it is refused, because
		// DIE may only go to DEATH.
		pNextState = STATE.IDLE;
		SwitchState();
		transform.rotation = Quaternion.Euler(0.0f,270.0f,0.0f);
		transform.position = pStartLocation;
		pMaxSpeed = pPlayerData["MaxSpeed"].f;
		// Run speed is the character's max speed plus the global movement speed; UpdateSpeed uses
		// vehicleSpeed instead for sidekicks.
		pRunSpeed = pMaxSpeed + GameData.movementSpeed;
		pWalkParticleSystem.enableEmission = false;
		
		if(rigidbody.isKinematic){
			rigidbody.isKinematic = false;
		}
		rigidbody.velocity = new Vector3(0.0f,0.0f,0.0f);
		
		rigidbody.constraints = pPrefabContraint;
		pShadowModel.transform.position = new Vector3(pStartLocation.x, 0.05f,pStartLocation.z);
		collider.enabled = true;
		
		//Resets particle for the controller.
		Scripts.levelScript.resetController();
		pAlive = true;
		
		//Reset stuckCounter.
		pStuckCounter = 0.0f;
	}
	
	/* Pickup Control, from SideKicks. */
	public virtual void AcitvatePickup(string aPowerup, string aSetting){
		Debug.Log("WE DONT ANYTHING WITH THAT");
	}
	
	/* Used to, Handle the different Sidekicks. WIP,*/
	public virtual void ActivateSideKick(Transform aLink){
		Debug.Log("Let Rhino handle this, should not be called by others... but who knows:)");
	}
	
	/* Used to, Handle the different Sidekicks. WIP,*/
	public virtual void DeActivateSideKick(){
		Debug.Log("Rhino will reset itself");
	}
	
	/* Used With the Timer, Destorys Player Mesh*/
	public virtual void DestroyMe(){
		Debug.Log("YOU WILL BE TERMINATED!!");
	}
	
	/* Manages the Switch From Player too Side-kick */
	public virtual void resetFromPowerup(){
		Debug.Log("Rhino function");
	}
	
	/* Called after dead player regains state, for Cheating (DUH!). */
	public virtual void FinishDash(){
		
	}
	
	public virtual void SecondTry(){
		
	}
	
	public virtual void setGadget(){
		
	}
	
	public virtual void setBoost(){
		
	}
	
	public virtual void ResetBoost(){
	}
	
	public virtual void ActivateBoost(){
	}
	
	public virtual void resetChild(){
		
	}
	
	/* A special case, but really what does this do to the play experience...*/
	public virtual void SetHat(){
		
	}

	public virtual void ResetJump(){

	}
	
	/* MOVEMENT, */
	public virtual void UpdateSpeed(){
		if(pPlayer.isSideKickActive()){
			pMaxSpeed = pPlayerData["MaxSpeed"].f;
			pRunSpeed = pMaxSpeed + GameData.vehicleSpeed;
		}
		
	}
	
	public void SetSidekickAnimation(string aAnimation){
		pNextAnimation = aAnimation;
		SetNextAnimation();
		
		
	}
}
