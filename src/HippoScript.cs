/*
 * Runs a hippo character on the state machine it inherits. SpecificInit reads tuning from the
 * shared player settings under the player's SideKickSetting. It also spawns a shadow, a walk-smoke
 * effect and a suck effect under HippoRoot that carries a SuckFruits gadget, all starting switched
 * off. Pressing action enters CHILD and turns the gadget, effect and looping suck sound on, and
 * releasing it returns to RUN and turns them off. Every state change goes through SwitchState,
 * where DIE starts a countdown in DieState that ends in DEATH, Reset and destruction.
 */
using UnityEngine;

public class HippoScript : GenericPlayerScript {
	/// <summary>
	/// Set by DIE and by DestroyMe; DEATH reads it to skip a second ResetFromSideKick on the player
	/// when DIE has already made that call.
	/// </summary>
	bool pDestroyed = false;
	Gadget pSuckGadget;
	GameObject pFruitSucker;
	ParticleSystem pFruitSystem = null;
	/// <summary>
	/// True while action is held; JumpState reads it to land back in CHILD instead of RUN, and DIE
	/// and resetChild read it to know the gadget must be switched off.
	/// </summary>
	bool pSuckEnabled;
	float pDestroyTimer = 5f;
	protected override void SpecificInit()
	{
		gameObject.layer = LayerMask.NameToLayer("Player");
		gameObject.SetLayerRecursively(LayerMask.NameToLayer("Player"));

		// The same SideKickSetting string is kept in pPlayerSetting and prefixes animation and
		// sound names below, such as pPlayerSetting + "Run" or "Player/" + pPlayerSetting +
		// "Spawn".
		pPlayerData = Data.Shared["PlayerSettings"].d[pPlayer.SideKickSetting].d;
		pPlayerSetting = pPlayer.SideKickSetting;

		this.animation.wrapMode = WrapMode.Loop;

		pJumpForce = pPlayerData["JumpForce"].f;
		pMaxSpeed = pPlayerData["MaxSpeed"].f;
		// Run speed is the character's own max speed plus the global vehicle speed, e.g. MaxSpeed
		// 10 with vehicleSpeed 5 gives 15.
		pRunSpeed = pMaxSpeed + GameData.vehicleSpeed;
		// Both slots start at the same value, and DieState counts down only index 0.
		pDeathCounter[0] = pPlayerData["DeathCounter"].f;
		pDeathCounter[1] = pPlayerData["DeathCounter"].f;


		pState = GenericPlayerScript.STATE.RUN;
		SideKickActive = true;

		pFloatDistance = pPlayerData["FloatDistance"].f;
		pMinFloatDistance = pPlayerData["minFloat"].f;
		pFloatDist = pFloatDistance - (pFloatDist - pMinFloatDistance);

		pForceStrength = 0.52f;

		this.animation.CrossFade(pPlayerSetting + "Run", 0.25f);

		pShadowModel = Loader.LoadGameObject("Shared","DefaultShadowModel_Prefab");
		pShadowModel.transform.position = this.transform.position;
		pShadowModel.transform.localScale = new Vector3(3.5f, 1f, 2f);
		pShadowModel.layer = LayerMask.NameToLayer("Player");

		pWalkParticle = Loader.LoadGameObject("Shared","Effects/ParticleSmokeWalk_Prefab");
		pWalkParticleSystem = this.pWalkParticle.transform.GetChild(0).particleSystem;

		//Specifics

		pFruitSucker = Loader.LoadGameObject("Shared","Effects/ParticleHippoSuck_Prefab");
		GameObject HippoPosition = GenericFunctionsScript.FindChild(gameObject, "HippoRoot");
		pFruitSucker.transform.parent = HippoPosition.transform;
		pFruitSucker.transform.localPosition = Vector3.zero;
		pFruitSucker.transform.localRotation = Quaternion.Euler(90, 0, 0);
		// The effect starts hidden and its gadget inactive, so sucking begins only on the first
		// action press.
		pFruitSucker.SetActive(false);
		pSuckGadget = pFruitSucker.AddComponent<SuckFruits>();
		pSuckGadget.DeActivateGadget();

		pSuckEnabled = false;

		pDestoryAll = true;
		Scripts.audioManager.PlaySFX("Player/" + pPlayerSetting + "Spawn");
	}

	protected override void RunState()
	{
		// Vertical speed outside ±0.05 counts as airborne, but ground contact overrides it; e.g.
		// vy = -0.1 with pOnGround false switches to JUMP.
		pAirborne = (this.rigidbody.velocity.y < -0.05f || this.rigidbody.velocity.y > 0.05f);
		if(pOnGround){
			pAirborne = false;
		}
		if(pAirborne && !pOnGround){
			pNextState = STATE.JUMP;
			SwitchState();
		}

		// Footstep sounds alternate right and left every 0.25 s; JumpState zeroes the timer on
		// landing so a step plays on the next RUN frame.
		pFootStepTimer -= Time.deltaTime;
		if(pFootStepTimer <= 0f){
			if(pRightFootSound){
				Scripts.audioManager.PlaySFX("Player/" + pPlayerSetting + "StepRight",1f);
			}
			else{
				Scripts.audioManager.PlaySFX("Player/" + pPlayerSetting + "StepLeft",1f);
			}
			pRightFootSound = !pRightFootSound;
			pFootStepTimer = 0.25f;
		}

		// The shadow eases toward the ground normal at a rate of deltaTime * 10 per frame, but on
		// anything outside the level layer it is snapped flat at yaw 270.
		Quaternion OnGroundRotation = Quaternion.FromToRotation(Vector3.up, pLastRayHit.normal);
		pShadowModel.transform.rotation = Quaternion.Slerp(pShadowModel.transform.rotation, OnGroundRotation ,Time.deltaTime * 10);

		if(pLastRayHit.transform.gameObject.layer != GameData.levelLayer){
			pShadowModel.transform.eulerAngles = new Vector3(0,270,0);
		}

	}
	protected override void JumpState()
	{
		if(this.rigidbody.velocity.y < 0f ){
			pNextAnimation = "Fall";
			SetNextAnimation(0.25f);
		}
		if(pOnGround){
			// A landing only counts once pJumpIgnoreDamp, set to 0.5 at takeoff, is zero or below;
			// if action is still held the hippo lands into CHILD.
			if(pJumpIgnoreDamp <= 0f){
				pJumping = false;
				if(pSuckEnabled){
					pNextState = STATE.CHILD;
				}else{
					pNextState = STATE.RUN;
				}
				SwitchState();
				pFootStepTimer = 0;
				Scripts.audioManager.PlaySFX("Player/" + pPlayerSetting + "Land");
			}
		}

		Quaternion OnGroundRotation = Quaternion.FromToRotation(Vector3.up, pLastRayHit.normal);
		pShadowModel.transform.rotation = Quaternion.Slerp(pShadowModel.transform.rotation, OnGroundRotation ,Time.deltaTime * 10);

		// A distance of -1 is treated as no ray hit, which hides the shadow by shrinking it to
		// 0.01 until a hit restores its 3.5, 1, 2 scale.
		if(pLastRayHit.distance != -1f && pLastRayHit.transform.gameObject.layer != GameData.levelLayer){
			pShadowModel.transform.eulerAngles = new Vector3(0,270,0);
		}

		if(pLastRayHit.distance == -1f){
			pShadowModel.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
		}else{
			pShadowModel.transform.localScale = new Vector3(3.5f, 1f, 2f);
		}
	}
	protected override void HandleJump()
	{
		// pJump is set and cleared within this block, so the jump fires when the hippo is on the
		// ground, able to jump and not already jumping.
		if(pOnGround && !pJump && pAbleToJump){
				pJump = true;
			if(pJump){
				pJump = false;
				if(!pJumping){
					pJumping = true;
					this.rigidbody.velocity = new Vector3(this.rigidbody.velocity.x, pJumpForce,this.rigidbody.velocity.z);
					pJumpIgnoreDamp = 0.5f;
					pNextState = STATE.JUMP;
					SwitchState();
					Scripts.audioManager.PlaySFX("Player/" + pPlayerSetting + "Jump");
				}
			}
		}
	}

	protected override void HandleAction()
	{
		// Comparing the previous and current action flags finds edges: a press starts sucking and
		// a release stops it, and frames where the button is held or idle do nothing.
		if(!pPlayer.pPrevAction && pPlayer.pUpdateAction){
			pNextState = STATE.CHILD;
			SwitchState();
			pSuckEnabled = true;
			pSuckGadget.ActivateGadget();

			pFruitSucker.SetActive(true);
			Scripts.audioManager.PlaySFX("Player/" + pPlayerSetting + "Dash");
			// The looping suck sound is stopped by the name pPlayerSetting + "Suck" on release, in
			// resetChild and in Reset.
			Scripts.audioManager.PlaySFX("Player/" + pPlayerSetting + "Suck", 1f, -1);
		}
		else if(pPlayer.pPrevAction && !pPlayer.pUpdateAction){
			pSuckEnabled = false;
			pSuckGadget.DeActivateGadget();
			pNextState = STATE.RUN;
			SwitchState();
			pFruitSucker.SetActive(false);
			Scripts.audioManager.StopSound(pPlayerSetting + "Suck");
		}

	}

	protected override void DieState()
	{
		pDeathCounter[0] -= Time.deltaTime;
		// With a DeathCounter of 1.5, DEATH follows once 1.5 s of frames have run through this
		// state.
		if(pDeathCounter[0] < 0){
			pNextState = STATE.DEATH;
			SwitchState();
		}
	}

	protected override void SwitchState()
	{
		// Once dying, only DEATH is accepted, and once dead only IDLE, so late jumps or landings
		// cannot revive the sidekick.
		if(pState == STATE.DIE && pNextState != STATE.DEATH){
			return;
		}
		else if(pState == STATE.DEATH && pNextState != STATE.IDLE){
			return;
		}

		// Every accepted transition resets the material to NORMAL.
		pMaterial = MaterialState.NORMAL;

		switch(pNextState){
			case STATE.IDLE:
				break;
			case STATE.RUN:
				pNextAnimation = "Run";
				pPlayer.setNewAnimation(pNextAnimation);
				pJumping = false;
				pShadowModel.transform.position = new Vector3(transform.position.x, pShadowModel.transform.position.y, transform.position.z);
				break;
			case STATE.JUMP:
				pNextAnimation = "Jump";
				pPlayer.setNewAnimation(pNextAnimation);
				break;
			case STATE.CHILD:
				pNextAnimation = "Dash";
				pPlayer.setNewAnimation(pNextAnimation);
				break;
			case STATE.DIE:
				pNextAnimation = "Death";
				Scripts.audioManager.PlaySFX("Player/" + pPlayerSetting + "Death",1f);
				Scripts.audioManager.PlaySFX("Player/RhinoImpact",1f);
				// DIE hands control back to the player, marks this object destroyed, stops and
				// rotation-locks the body and shuts the gadget; the effect objects remain until
				// DestroyMe.
				pPlayer.ResetFromSideKick();
				pDestroyed = true;
				rigidbody.velocity = new Vector3(0f,0f,0f);
				rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
				if(pSuckEnabled){
					pSuckEnabled = false;
					pSuckGadget.DeActivateGadget();
				}
				Scripts.audioManager.StopSound("HippoSuck");
				break;
			case STATE.DEATH:
				if(!pDestroyed){
					pPlayer.ResetFromSideKick();
				}
				this.Reset();
				break;
		}
		// pState is assigned only after the switch, so each case above still sees the previous
		// state.
		pState = pNextState;
		SetNextAnimation();
	}

	public override void resetChild()
	{
		// RUN is refused while in DIE or DEATH, but the suck gadget, effect and sound are still
		// switched off here.
		pNextState = GenericPlayerScript.STATE.RUN;
		SwitchState();
		if(pSuckEnabled){
			pSuckEnabled = false;
			pSuckGadget.DeActivateGadget();
			pFruitSucker.SetActive(false);
			Scripts.audioManager.StopSound(pPlayerSetting + "Suck");
		}
	}

	public override void Reset()
	{
		Scripts.audioManager.StopSound(pPlayerSetting + "Suck");
		DestroyMe();
	}
	public override void DestroyMe()
	{
		Scripts.audioManager.StopSound("HippoSuck");
		// The shadow, walk smoke and suck effect are loaded as separate objects, so each is
		// destroyed explicitly alongside this one.
		Loader.LoadParticle("Hit",this.transform);
		Object.Destroy(pWalkParticle);
		Object.Destroy(this.gameObject);
		Object.Destroy(pShadowModel);
		Object.Destroy(pFruitSucker);
		pDestroyed = true;
	}
}
