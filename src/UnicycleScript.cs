/*
 * Drives the unicycle sidekick. SpecificInit loads settings for the player's sidekick setting and
 * hangs an umbrella prefab on the player's right-hand bone. It also moves the Wheel under the
 * unicycle bone, creates the shadow and walk-smoke objects and starts the run sound. SwitchState
 * moves between RUN, JUMP (umbrella open, run sound muted), CHILD (a dash started by the action
 * input) and the DIE to DEATH sequence, changing sounds, animations and the umbrella each time.
 * pGlide is set by a ground jump or resetChild and cleared by HandleAction; while it is set,
 * FixedUpdate caps the fall speed.
 */
using UnityEngine;


public class UnicycleScript : GenericPlayerScript 
{

	
	bool pDestroyed;
	
	Transform pBoneTransform;
	GameObject pWheel;
	GameObject pUmbrella;
	GameObject pLink;
	bool pGlide;	
	bool pLinked;
	float pMaxFallSpeed;
	bool pGlideSound;
	AudioSource pRunSound;
	
	float pDestroyTimer = 5f;
	
	
	
	protected override void SpecificInit ()
	{
		//Layer
		gameObject.layer = LayerMask.NameToLayer("Player");
		gameObject.SetLayerRecursively(LayerMask.NameToLayer("Player"));
		
		//Import Player data
		pPlayerData = Data.Shared["PlayerSettings"].d[pPlayer.SideKickSetting].d;
		pPlayerSetting = pPlayer.SideKickSetting;
		//Set the animation mode.
		animation.wrapMode = WrapMode.Loop;
	
		//Set the different variables from XML file.
		pJumpForce = pPlayerData["JumpForce"].f;
		pMaxSpeed = pPlayerData["MaxSpeed"].f;
		// Stored negated so FixedUpdate can compare it directly with a downward y velocity.
		pMaxFallSpeed = -pPlayerData["maxFallSpeed"].f;
		pRunSpeed = pMaxSpeed + GameData.vehicleSpeed;
		pDeathCounter[0] = pPlayerData["DeathCounter"].f;
		pDeathCounter[1] = pPlayerData["DeathCounter"].f;
		
		pState = STATE.RUN;
		
		pStartLocation = new Vector3(0f,2.15f,0f);
		SideKickActive = true;
		
		//Float distance
		pFloatDistance = pPlayerData["FloatDistance"].f;
		pMinFloatDistance = pPlayerData["minFloat"].f;
		pFloatDist = pFloatDistance - (pFloatDist - pMinFloatDistance);
		pForceStrength = 0.18f;
		
		
		//Set the animation and play it.
		animation.CrossFade(pPlayerSetting + "Run",0.25f);
		
		//Create the umbrella and attach it to the player's hand.
		pUmbrella = Loader.LoadGameObject("Shared", "Vehicles/Unicycle/Umbrella_Prefab");
		
		// The umbrella is parented to a bone found in the player's hierarchy and rotated 90
		// degrees about x, so it follows the player's hand.
		pLink = GenericFunctionsScript.FindChild(pPlayer.PlayerTransform.gameObject,"RhinoPlayer R Hand");
		
		pUmbrella.transform.parent = pLink.transform;
		pUmbrella.transform.localPosition = Vector3.zero;
		pUmbrella.transform.localRotation = Quaternion.Euler(90,0,0);
		
		pWheel = GenericFunctionsScript.FindChild(gameObject,"Wheel");
		
		pBoneTransform = GenericFunctionsScript.FindChild(gameObject,"Unicycle_Bone01").transform;
		
		// The wheel is reparented to the unicycle bone at zero offset, so it moves with that bone.
		pWheel.transform.parent = pBoneTransform.transform;
		pWheel.transform.localPosition = Vector3.zero;
		pWheel.transform.localRotation = Quaternion.Euler(90,0,0);
		
		
		pShadowModel = Loader.LoadGameObject("Shared", "DefaultShadowModel_Prefab");
		pShadowModel.transform.position = transform.position;
		pShadowModel.layer = LayerMask.NameToLayer("Player");
		
		pWalkParticle = Loader.LoadGameObject("Shared", "Effects/ParticleSmokeWalk_Prefab");
		pWalkParticleSystem = pWalkParticle.transform.GetChild(0).particleSystem;
		pDestoryAll = false;
		
		Scripts.audioManager.PlaySFX("Player/"+pPlayerSetting+"Run",1.0f,-1);
		
		// PlaySFX takes a path under Player/ while GetSound and StopSound take the bare name. This
		// handle is kept so SwitchState can mute and restore the run sound by volume.
		pRunSound = Scripts.audioManager.GetSound(pPlayerSetting + "Run");
		
		
		Scripts.audioManager.PlaySFX("Player/UnicycleSpawn");
		
		pGlideSound = false;
	}
	
	protected override void RunState()
	{	
		pAirborne = (rigidbody.velocity.y < -0.05f || rigidbody.velocity.y > 0.05f);
		if(pOnGround) pAirborne = false;
		
		// Any loss of ground contact with vertical speed enters JUMP, not only a jump input.
		if(pAirborne && !pOnGround)
		{
			pNextState = STATE.JUMP;
			SwitchState();	
		}
		
		//Rotate Shadow Model.
		if(pLastRayHit.distance != -1.0f && pOnGround)
		{
			Quaternion rotate = Quaternion.FromToRotation(Vector3.up, pLastRayHit.normal);
			
			pShadowModel.transform.rotation = Quaternion.Slerp(pShadowModel.transform.rotation,rotate,Time.deltaTime*10.0f);
		}
		
		else if (pLastRayHit.distance > 3.0f)
		{
			pShadowModel.transform.eulerAngles = Vector3.zero;
		}
		
	}
	
	protected override void JumpState()
	{
		// The falling animation and glide sound start only once the jump turns into a fall; the
		// flag keeps the sound from restarting each frame.
		if(rigidbody.velocity.y < 0.0f )
		{
			pNextAnimation = "Jump";
			SetNextAnimation(0.25f);
			
			if(!pGlideSound)
			{
				Scripts.audioManager.PlaySFX("Player/"+pPlayerSetting+"Glide",1.0f,-1);
			}
			
			pGlideSound = true;
		}
		
		
		// pJumpIgnoreDamp, set to 0.5 by HandleJump, must be zero or below before ground contact
		// ends the jump.
		if(pOnGround && pJumpIgnoreDamp <= 0)
		{	
			pJumping = false;
			pNextState = STATE.RUN;
			SwitchState();
			pFootStepTimer = 0f;
			Scripts.audioManager.PlaySFX("Player/"+pPlayerSetting+"Land");
			Scripts.audioManager.StopSound(pPlayerSetting+"Glide");
			
			if(pGlideSound)
			{		
				
				Scripts.audioManager.StopSound(pPlayerSetting+"Glide");
				
			}
			
			pGlideSound = false;
		}
		
		//Reset Rotation loss
		if(pLastRayHit.distance > 3.0f)
		{
			pShadowModel.transform.eulerAngles = Vector3.zero;
		}
		
		
	}
	
	
	protected override void HandleJump ()
	{
		// A jump needs ground contact, no pending pJump and pAbleToJump; pJumping then blocks a
		// second launch until RUN clears it. pGlide is turned on here so the later fall is capped.
		if(pOnGround && !pJump && pAbleToJump)
		{	
			pGlide = true;
			
			pJump = true;
			if(pJump == true)
			{
				pJump = false;
				if(!pJumping)
				{
					pJumping = true;
					rigidbody.velocity = new Vector3(rigidbody.velocity.x,
												pJumpForce,
												rigidbody.velocity.z);
					
					pJumpIgnoreDamp = 0.5f;
					
					pNextState = STATE.JUMP;
					SwitchState();
					
					
					Scripts.audioManager.PlaySFX("Player/"+pPlayerSetting+"Jump");				
					
				}
				
			}
			
		}
	}
	
	protected override void HandleAction ()
	{
		pGlide = false;
		// Acts only on edges of the action input: the frame it turns on enters the CHILD dash, and
		// the frame it turns off returns to RUN. Every call also clears pGlide, ending the fall
		// cap.
		if (pPlayer.pPrevAction == false && pPlayer.pUpdateAction == true)
		{
			pNextState = STATE.CHILD;
			SwitchState();
		}
		else if (pPlayer.pPrevAction == true && pPlayer.pUpdateAction == false)
		{
			pNextState = STATE.RUN;
			SwitchState();
		}
	}
	
	protected override void DieState ()
	{
		pDeathCounter[0] -= Time.deltaTime;
		if(pDeathCounter[0] < 0)
		{
			pNextState = STATE.DEATH;
			SwitchState();
		}
	}
	
	protected override void SwitchState ()
	{
		
		// pLinked is set on the first state switch and is not cleared anywhere in this class.
		if(!pLinked)
		{
			pLinked = true;	
		}
		
		// DIE leads only to DEATH and DEATH only to IDLE; any other request is ignored.
		if(pState == STATE.DIE && pNextState != STATE.DEATH)
		{
			return;	
		}

		if(pState == STATE.DEATH && pNextState != STATE.IDLE)
		{
			return;
		}
		
		pMaterial = MaterialState.NORMAL;
		switch(pNextState)
		{
			case STATE.IDLE:
				break;
			case STATE.RUN:
				// Restores the run sound that JUMP muted. The umbrella plays its close clip, and
				// UmbrellaClosed, queued with CompleteOthers, starts only after that clip ends.
				pRunSound.volume = 1.0f;
				
				if(pGlideSound)
				{
				
					Scripts.audioManager.StopSound("UnicycleGlide");
				}
				
				pGlideSound = false;
			
				Scripts.audioManager.StopSound("UnicycleGlide");
			
				pGlideSound = false;
			
				pNextAnimation = "Run";
				pPlayer.setNewAnimation(pNextAnimation);
				
				pUmbrella.animation.Play("UmbrellaClose");
				
				pUmbrella.animation.CrossFadeQueued("UmbrellaClosed",0.3f,QueueMode.CompleteOthers, PlayMode.StopAll);
				
				//Reset any jump,,,
				pJumping = false;
				
				break;
			case STATE.JUMP:
				
				// The run sound is silenced by volume rather than stopped, so RUN can bring it
				// back.
				pRunSound.volume = 0.0f;
				
				pNextAnimation = "Jump";
				pPlayer.setNewAnimation(pNextAnimation);
				
				//Open Umbrella.
				pUmbrella.animation.Play("UmbrellaOpen");
				pUmbrella.animation.CrossFadeQueued("UmbrellaOpened",0.3f,QueueMode.CompleteOthers, PlayMode.StopAll);
				
				Scripts.audioManager.PlaySFX("Player/"+pPlayerSetting+"UmbrellaOpen");
				
				break;
			case STATE.CHILD:
				
				if(pGlideSound)
				{			
					Scripts.audioManager.StopSound("UnicycleGlide");	
				}
				
				pGlideSound = false;
				
				
				Scripts.audioManager.PlaySFX("Player/"+pPlayerSetting+"Dash");
				
				pNextAnimation = "Dash";
				pPlayer.setNewAnimation(pNextAnimation);
				
				pUmbrella.animation.Play("UmbrellaClose");
				// PlayNow starts the closed pose at once instead of waiting for the close clip.
				pUmbrella.animation.CrossFadeQueued("UmbrellaClosed",0.3f,QueueMode.PlayNow, PlayMode.StopAll);
				
				break;
			case STATE.DIE:
			
				Scripts.audioManager.PlaySFX("Player/"+pPlayerSetting+"Death");
			
				
				//Set the animation.
				pNextAnimation = "Death";
				
				//Reset the sidekick data in player.
				pPlayer.ResetFromSideKick();
				
				//Set Destroy animation played bool.
				pDestroyed = true;
				
				//Stop the player and freeze its rotation.
				
				rigidbody.velocity = new Vector3(0,0,0);
				rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
				break;
			
			
			
			
			
			case STATE.DEATH:
				
				//Check if the player is destroyed, then remove the sidekick from the player.
				if(!pDestroyed)
				{
					pPlayer.ResetFromSideKick();
				}
				//Reset and remove any references to the current sidekick.
				Reset();
				break;
		}
		
		pState = pNextState;
		
		SetNextAnimation();
	}

	public override void Reset ()
	{
		DestroyMe();
	}
	
	protected override void Update ()
	{
		base.Update();
	}
	
	/// <summary>
	/// Returns from the dash to RUN and turns gliding back on.
	/// </summary>
	public override void resetChild ()
	{
		pNextState = STATE.RUN;
		SwitchState();
		pGlide = true;
	}
	
	protected override void FixedUpdate ()
	{
		
		base.FixedUpdate ();
		
		// pMaxFallSpeed is negative, so this caps descent: with maxFallSpeed 3, a y velocity of -5
		// becomes -3 while gliding.
		if (rigidbody.velocity.y < pMaxFallSpeed && pGlide)
		{
			rigidbody.velocity = new Vector3(rigidbody.velocity.x, 
				pMaxFallSpeed,
				rigidbody.velocity.z);
		}
		
		
	}
	
	/// <summary>
	/// Destroy takes effect at the end of the frame, so pDestroyed is still set. The null check
	/// skips the umbrella if it is already gone.
	/// </summary>
	public override void DestroyMe ()
	{
		Scripts.audioManager.StopSound("UnicycleRun");
		Scripts.audioManager.StopSound("UnicycleGlide");
		
		Loader.LoadParticle("Hit",transform);
		
		//Destroy all game objects of the sidekick.
		Destroy(pWalkParticle);
		Destroy(gameObject);
		if(pUmbrella != null){Destroy(pUmbrella);}
		Destroy(pShadowModel);
		
		//Set bool to true.
		pDestroyed = true;
	}
	
	/// <summary>
	/// Removes the umbrella and stops both sounds whichever path destroys this object, since the
	/// umbrella is parented into the player's hierarchy.
	/// </summary>
	void OnDestroy () {
		if(pUmbrella != null){Destroy(pUmbrella);}
		
		Scripts.audioManager.StopSound("UnicycleRun");
		Scripts.audioManager.StopSound("UnicycleGlide");
	}
	
}
