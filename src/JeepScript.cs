/*
 * Runs a jeep character on the inherited state machine, with a timed speed dash in place of a held
 * ability. SpecificInit reads tuning, including a ChargeMultiplier, and finds four wheel meshes
 * with their bones. It spawns a shadow, walk smoke and a boost effect parented to the jeep, and
 * starts a looping engine sound. An action press enters CHILD, which multiplies max speed, turns
 * on the boost and camera shake and sets a 2 s counter. SpecificStateUpdater calls DashState each
 * update to run that counter down, and resetDash then returns the jeep to RUN. Update follows the
 * base update by moving each wheel onto its bone and spinning it by the run speed.
 */
using UnityEngine;

public class JeepScript : GenericPlayerScript {
	bool pDestroyed = false;
	/// <summary>
	/// The wheel meshes are separate from their bone transforms; each Update copies a bone's
	/// position onto its wheel and then spins the wheel.
	/// </summary>
	GameObject WheelLF;
	GameObject WheelRF;
	GameObject WheelLR;
	GameObject WheelRR;
	Transform WheelLFtransform;
	Transform WheelRFtransform;
	Transform WheelLRtransform;
	Transform WheelRRtransform;

	/// <summary>
	/// pDashEnabled is true only between entering CHILD and resetDash or RUN, and pDashCounter
	/// holds the seconds left in the dash.
	/// </summary>
	bool pDashEnabled;
	float pDashCounter;
	float pDashMultiply;
	GameObject pBoostParticle;

	/// <summary>
	/// Tracks whether the looping dash sound is running, so a press during a dash does not start it
	/// twice and dash end stops it.
	/// </summary>
	bool pDashSound = false;
	float pDestroyTimer = 5f;

	protected override void SpecificInit()
	{
		gameObject.layer = LayerMask.NameToLayer("Player");
		gameObject.SetLayerRecursively(LayerMask.NameToLayer("Player"));

		pPlayerData = Data.Shared["PlayerSettings"].d[pPlayer.SideKickSetting].d;
		pPlayerSetting = pPlayer.SideKickSetting;

		this.animation.wrapMode = WrapMode.Loop;

		pJumpForce = pPlayerData["JumpForce"].f;
		pMaxSpeed = pPlayerData["MaxSpeed"].f;
		pRunSpeed = pMaxSpeed + GameData.vehicleSpeed;
		pDeathCounter[0] = pPlayerData["DeathCounter"].f;
		pDeathCounter[1] = pPlayerData["DeathCounter"].f;
		pDashMultiply = pPlayerData["ChargeMultiplier"].f;

		pState = GenericPlayerScript.STATE.RUN;
		SideKickActive = true;

		pFloatDistance = pPlayerData["FloatDistance"].f;
		pMinFloatDistance = pPlayerData["minFloat"].f;
		pFloatDist = pFloatDistance - (pFloatDist - pMinFloatDistance);

		pForceStrength = 0.52f;

		WheelLF = GenericFunctionsScript.FindChild(gameObject, "JeepWheel_Lf");
		WheelRF = GenericFunctionsScript.FindChild(gameObject, "JeepWheel_Rf");
		WheelLR = GenericFunctionsScript.FindChild(gameObject, "JeepWheel_Lb");
		WheelRR = GenericFunctionsScript.FindChild(gameObject, "JeepWheel_Rb");

		WheelLFtransform = GenericFunctionsScript.FindChild(gameObject, "JeepBone WheelLf").transform;
		WheelRFtransform = GenericFunctionsScript.FindChild(gameObject, "JeepBone WheelRf").transform;
		WheelLRtransform = GenericFunctionsScript.FindChild(gameObject, "JeepBone WheelLb").transform;
		WheelRRtransform = GenericFunctionsScript.FindChild(gameObject, "JeepBone WheelRb").transform;

		pBoostParticle = Loader.LoadGameObject("Shared","Effects/ParticleJeepBoost_Prefab");
		pBoostParticle.SetActive(false);
		pBoostParticle.transform.parent = this.transform;
		pBoostParticle.transform.localScale = new Vector3(1f, 1f, 1f);
		pBoostParticle.transform.localPosition = Vector3.zero;
		pBoostParticle.transform.localRotation = Quaternion.Euler(0, 0, 0);


		this.animation.CrossFade(pPlayerSetting + "Run", 0.25f);


		// Z position and all rotation are frozen; the same constraint is reapplied on dash start
		// and end after DIE changes it.
		pPrefabContraint = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
		pShadowModel = Loader.LoadGameObject("Shared","DefaultShadowModel_Prefab");
		pShadowModel.transform.position = this.transform.position;
		pShadowModel.transform.localScale = new Vector3(4f, 1f, 2f);
		pShadowModel.layer = LayerMask.NameToLayer("Player");

		pWalkParticle = Loader.LoadGameObject("Shared","Effects/ParticleSmokeWalk_Prefab");
		pWalkParticleSystem = this.pWalkParticle.transform.GetChild(0).particleSystem;


		Scripts.audioManager.PlaySFX("Player/JeepSpawn");
		// The engine loop starts at spawn and is stopped only on DIE.
		Scripts.audioManager.PlaySFX("Player/JeepRun", 1f, -1);
		pDashSound = false;

    }



	protected override void RunState()
	{
		pAirborne = (this.rigidbody.velocity.y < -0.05f || this.rigidbody.velocity.y > 0.05f);
		if(pOnGround){
			pAirborne = false;
		}
		if(pAirborne && !pOnGround){
			pNextState = STATE.JUMP;
			SwitchState();
		}

		// The shadow and body are aligned only with a valid ray hit while grounded.
		if(pLastRayHit.distance != -1f){
			if(pOnGround){
			Quaternion OnGroundRotation = Quaternion.FromToRotation(Vector3.up, pLastRayHit.normal);
			pShadowModel.transform.rotation = Quaternion.Slerp(pShadowModel.transform.rotation, OnGroundRotation ,Time.deltaTime * 10);

			
			if(pLastRayHit.transform.gameObject.layer != GameData.levelLayer){
				pShadowModel.transform.eulerAngles = new Vector3(0,270,0);
			}

			OnGroundRotation = Quaternion.FromToRotation(Vector3.up, pLastRayHit.normal);
			transform.rotation = Quaternion.Slerp(transform.rotation, OnGroundRotation ,Time.deltaTime * 10);
			// After easing toward the slope normal, only the X angle is kept, with yaw forced to
			// 270 and roll to 0, so the jeep pitches with slopes but always faces its run
			// direction.
			transform.eulerAngles = new Vector3(transform.rotation.eulerAngles.x,270,0);
			}
		}

	}
	protected override void JumpState()
	{
		if(this.rigidbody.velocity.y < 0f ){
			pNextAnimation = "Down";
			SetNextAnimation(0.2f);
		}
		if(pOnGround){
			if(pJumpIgnoreDamp <= 0f){
				pJumping = false;
				pNextState = STATE.RUN;
				SwitchState();
				pFootStepTimer = 0;
				Scripts.audioManager.PlaySFX("Player/JeepLand");
			}
		}

		Quaternion OnGroundRotation = Quaternion.FromToRotation(Vector3.up, pLastRayHit.normal);
		pShadowModel.transform.rotation = Quaternion.Slerp(pShadowModel.transform.rotation, OnGroundRotation ,Time.deltaTime * 10);

		if(pLastRayHit.distance != -1f && pLastRayHit.transform.gameObject.layer != GameData.levelLayer){
			pShadowModel.transform.eulerAngles = new Vector3(0,270,0);
		}

		// The shadow is not restored here; RUN and CHILD reset it to 4, 1, 2.
		if(pLastRayHit.distance == -1f){
			pShadowModel.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
		}
	}

	protected override void HandleJump()
	{
		if(pOnGround || !pJump || pAbleToJump){
				pJump = true;
			if(pJump){
				pJump = false;
				// Velocity is only set when not already jumping; pJumping is cleared on landing
				// and in resetDash.
				if(!pJumping){
					pJumping = true;
					this.rigidbody.velocity = new Vector3(this.rigidbody.velocity.x, pJumpForce,this.rigidbody.velocity.z);
					pJumpIgnoreDamp = 0.5f;
					pNextState = STATE.JUMP;
					SwitchState();
					Scripts.audioManager.PlaySFX("Player/JeepJump");
				}
			}
		}
	}

	protected override void HandleAction()
	{
		// A dash starts only on a fresh press while not already dashing; releasing does nothing,
		// because the dash ends on its timer.
		if(!pPlayer.pPrevAction && pPlayer.pUpdateAction && !pDashEnabled){
			pNextState = STATE.CHILD;
			SwitchState();
			transform.eulerAngles = new Vector3(0,270,0);
			pBoostParticle.SetActive(true);
			if(!pDashSound){
				Scripts.audioManager.PlaySFX("Player/JeepDash", 1f, -1);
			}
			pDashSound = true;
			Scripts.cameraScript.AddCameraShake(new CameraShake("JeepDash"));
			// Each dash start also shakes the camera and adds an offset of -2 on X.
			Scripts.cameraScript.addMoveOffset(new Vector3(-2,0,0), true);
		}

	}

	protected override void DieState()
	{
		pDeathCounter[0] -= Time.deltaTime;
		if(pDeathCounter[0] < 0){
			pNextState = STATE.DEATH;
			SwitchState();
		}
	}

	protected void DashState()
	{
		// This runs every state update through SpecificStateUpdater but acts only while dashing;
		// with pDashCounter at 2, resetDash runs once about 2 s of frames have passed.
		if(!pDashEnabled){
			return;
		}
		pDashCounter -= Time.deltaTime;

		if(pDashCounter <= 0){
			pDestoryAll = false;
			resetDash();
			pDestoryAll = false;
			if(pDashSound){
				Scripts.audioManager.StopSound("JeepDash");
			}
			pDashSound = false;
			pBoostParticle.SetActive(false);
		}

		Quaternion OnGroundRotation = Quaternion.FromToRotation(Vector3.up, pLastRayHit.normal);
		pShadowModel.transform.rotation = Quaternion.Slerp(pShadowModel.transform.rotation, OnGroundRotation ,Time.deltaTime * 10);
	}

	protected override void SwitchState()
	{
		if(pState == STATE.DIE && pNextState != STATE.DEATH){
			return;
		}
		else if(pState == STATE.DEATH && pNextState != STATE.IDLE){
			return;
		}

		pMaterial = MaterialState.NORMAL;

		switch(pNextState){
			case STATE.IDLE:
				break;
			case STATE.RUN:
				pNextAnimation = "Run";
				pPlayer.setNewAnimation(pNextAnimation);
				UpdateSpeed();
				// Entering RUN reloads max speed from the data and clears the dash flag, so a
				// finished dash loses its multiplier.
				pMaxSpeed = pPlayerData["MaxSpeed"].f;
				UpdateSpeed();
				pDashEnabled = false;
				pDestoryAll = false;
				pShadowModel.transform.localScale = new Vector3(4f, 1f, 2f);
				break;
			case STATE.JUMP:
				pNextAnimation = "Jump";
				pPlayer.setNewAnimation(pNextAnimation);
				pBoostParticle.SetActive(false);
				transform.eulerAngles = new Vector3(0,270,0);
				break;
			case STATE.CHILD:
				pDestoryAll = true;
				pNextAnimation = "Dash";
				pPlayer.setNewAnimation(pNextAnimation);
				pMaxSpeed = pPlayerData["MaxSpeed"].f;
				// E.g. MaxSpeed 10, multiplier 1.5 and vehicleSpeed 5 give pMaxSpeed 15 and
				// pRunSpeed 20, with no 35 cap here as UpdateSpeed applies.
				pMaxSpeed *= pDashMultiply;
				pRunSpeed = pMaxSpeed + GameData.vehicleSpeed;
				pDashCounter = 2f;
				pDashEnabled = true;
				rigidbody.constraints = pPrefabContraint;
				pShadowModel.transform.localScale = new Vector3(4f, 1f, 2f);
				break;
			case STATE.DIE:
				Scripts.cameraScript.ResetCameraShake();
				pPlayer.ResetFromSideKick();
				pDestroyed = true;
				Scripts.audioManager.StopSound("JeepDash");
				Scripts.audioManager.StopSound("JeepRun");
				Scripts.audioManager.PlaySFX("Player/JeepDeath");
				pNextAnimation = "Death";
				rigidbody.velocity = new Vector3(0f,0f,0f);
				// Removing the Y and Z position freezes from FreezeAll leaves X and all rotations
				// locked, and the collider is disabled.
				rigidbody.constraints = RigidbodyConstraints.FreezeAll & ~RigidbodyConstraints.FreezePositionY & ~ RigidbodyConstraints.FreezePositionZ;
				collider.enabled = false;
				break;
			case STATE.DEATH:
				if(!pDestroyed){
					pPlayer.ResetFromSideKick();
				}
				pNextAnimation = "Death";
				this.Reset();
				break;
		}
		pState = pNextState;
		SetNextAnimation();
	}
	protected override void Update () 
	{

		base.Update(); // THIS IS VERY IMPORTANT TO CALL BEFORE UPDATING
		WheelLF.transform.position = WheelLFtransform.position;
		// The two-argument RotateAround turns the wheel by pRunSpeed * deltaTime degrees about the
		// (0, 0, -1) axis, e.g. 20 * 0.02 = 0.4 degrees in a frame.
		WheelLF.transform.RotateAround(new Vector3(0f,0f,-1f),pRunSpeed * Time.deltaTime);
		WheelRF.transform.position = WheelRFtransform.position;
		WheelRF.transform.RotateAround(new Vector3(0f,0f,-1f),pRunSpeed * Time.deltaTime);
		WheelLR.transform.position = WheelLRtransform.position;
		WheelLR.transform.RotateAround(new Vector3(0f,0f,-1f),pRunSpeed * Time.deltaTime);
		WheelRR.transform.position = WheelRRtransform.position;
		WheelRR.transform.RotateAround(new Vector3(0f,0f,-1f),pRunSpeed * Time.deltaTime);

	}

	protected override void SpecificStateUpdater()
	{
		DashState();
	}

	public override void Reset()
	{
		DestroyMe();
		
	}
	/// <summary>
	/// Ends a dash: clears the flags, goes through SwitchState to RUN, recomputes speed, restores
	/// the constraints and turns off the dash sound and boost.
	/// </summary>
	void resetDash()
	{
		pJumping = false;
		pDestoryAll = false;
		pDashEnabled = false;
		pNextState = STATE.RUN;
		SwitchState();
		UpdateSpeed();
		rigidbody.constraints = pPrefabContraint;
		if(pDashSound){
			Scripts.audioManager.StopSound("JeepDash");
		}
		pDashSound = false;
		pBoostParticle.SetActive(false);
		Scripts.audioManager.StopSound("JeepDash");
	}

	public override void UpdateSpeed()
	{
		pMaxSpeed = pPlayerData["MaxSpeed"].f;
		if(pState == STATE.CHILD){
			pMaxSpeed *= pDashMultiply;
		}

		// E.g. MaxSpeed 20 doubled in CHILD is 40; adding vehicleSpeed 5 gives 45, which is capped
		// to 35.
		pRunSpeed = pMaxSpeed + GameData.vehicleSpeed;
		if(pRunSpeed > 35f){
			pRunSpeed = 35f;
		}
	}
	public override void DestroyMe()
	{
		Scripts.audioManager.StopSound("JeepDash");
		Loader.LoadParticle("Hit",this.transform);
		Object.Destroy(pWalkParticle);
		// pBoostParticle is parented to this object, so destroying the jeep removes it, while the
		// shadow and walk smoke are destroyed separately.
		Object.Destroy(this.gameObject);
		Object.Destroy(pShadowModel);
		pDestroyed = true;
	}

}
