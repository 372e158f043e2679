/*
 * Drives a balloon sidekick on top of GenericPlayerScript. SpecificInit reads the settings entry
 * named by the player's SideKickSetting, starts the fly animation and the spawn and glide sounds,
 * and loads its own shadow and smoke objects. Jump input sends it up and action input pushes it
 * down; each enters JUMP for a 0.2 s window before returning to RUN, while FixedUpdate keeps it
 * drifting upward whenever it is not jumping. Dying goes DIE then DEATH, which hands control back
 * through ResetFromSideKick and tears down the loaded objects.
 */
using UnityEngine;

public class BalloonsScript : GenericPlayerScript {
	
	private bool pDestroyed;
	
	private float pMaxFallSpeed;
	
	private float pDestroyTimer = 5;
	private float pJumpIgnore;
	private float pJumpReset;
	
	protected override void SpecificInit()
	{
		gameObject.layer = LayerMask.NameToLayer("Player");
		GameObjectExtensions.SetLayerRecursively(gameObject, LayerMask.NameToLayer("Player"));
		
		pPlayerData = Data.Shared["PlayerSettings"].d[pPlayer.SideKickSetting].d;
		pPlayerSetting = pPlayer.SideKickSetting;
	
		animation.wrapMode = WrapMode.Loop;
		
		pJumpForce = pPlayerData["JumpForce"].f;
		
		pMaxSpeed = pPlayerData["MaxSpeed"].f;
		pRunSpeed = pMaxSpeed + GameData.vehicleSpeed;
		
		pDeathCounter[0] = pPlayerData["DeathCounter"].f;
		pDeathCounter[1] = pPlayerData["DeathCounter"].f;
		
		pMaxFallSpeed = - pPlayerData["maxFallSpeed"].f;
		
		pState = STATE.RUN;
		
		pFloatDistance = pPlayerData["FloatDistance"].f;
		pMinFloatDistance = pPlayerData["minFloat"].f;
		pFloatDist = pFloatDistance-(pFloatDist - pMinFloatDistance);
		pForceStrength = 0.18f;
		
		animation.CrossFade(pPlayerSetting + "Fly",0.25f);
		
		//Shadow
		pShadowModel = Loader.LoadGameObject ("Shared", "DefaultShadowModel_Prefab");
		pShadowModel.transform.position = transform.position;
		
		pShadowModel.layer = LayerMask.NameToLayer("Player");
		
		//Particles
		pWalkParticle = Loader.LoadGameObject("Shared", "Effects/ParticleSmokeWalk_Prefab");
		pWalkParticleSystem = pWalkParticle.transform.GetChild(0).particleSystem;
		
		Scripts.audioManager.PlaySFX("Player/BalloonSpawn",1);
		Scripts.audioManager.PlaySFX("Player/FlamingoGlide",1,-1);
	
		pDestoryAll = false;
	}
	
	protected override void RunState()
	{
		pAirborne = rigidbody.velocity.y < -0.05f || rigidbody.velocity.y > 0.05f;
		
		if(pOnGround)
			pAirborne = false;
	}
	
	protected override void JumpState()
	{
		// The 0.2 s window set by HandleJump or HandleAction ends JUMP by itself, even in mid-air.
		// The check looks one frame ahead, so RUN returns on the frame before the timer would go
		// negative.
		if(pJumpReset > 0)
		{
			pJumpReset -= Time.deltaTime;
			
			if (pJumpReset - Time.deltaTime < 0)
			{
				Debug.Log("reset jump to run");
				
				pJumping = false;
				pNextState = STATE.RUN;
				SwitchState();	
			}
		}
		
		// Landing also ends the jump, but only once pJumpIgnoreDamp (0.5 s at each jump) is used
		// up, so ground contact right after take-off doesn't end it.
		if(pOnGround && pJumpIgnoreDamp <= 0)
		{
			pJumping = false;
			pNextState = STATE.RUN;
			SwitchState();
			
			pFootStepTimer = 0;
		}
	}
	
	protected override void HandleJump()
	{
		pJump = true;
		if(pJump) {
			if(this.rigidbody.position.y < 7.5f)
			{
				pJump = false;
				pJumping = true;
				rigidbody.velocity = new Vector3(rigidbody.velocity.x,pJumpForce,rigidbody.velocity.z);
				pJumpIgnoreDamp = 0.5f;
				
				pNextState = STATE.JUMP;
				SwitchState();
				
				pNextAnimation = "Jump";
				SetNextAnimation(0.05f);
				
				pJumpReset = 0.2f;
				
				if(!Scripts.audioManager.GetSound("BalloonUp"))
				{
					Scripts.audioManager.PlaySFX("Player/BalloonUp");
				}
				
			}
		}
	}
	
	protected override void HandleAction()
	{
		pJump = true;
		if(pJump) {
			
			
			// The downward push needs clearance: the last hover ray must be more than 1 unit long,
			// or -1, which marks that no ground was found.
			if(pLastRayHit.distance > 1 || pLastRayHit.distance == -1)
			{
				pJump = false;
				pJumping = true;
				// Downward speed is a quarter of the jump force. With JumpForce 8 this gives -2,
				// which FixedUpdate then raises to -4 because pJumping is now true.
				rigidbody.velocity = new Vector3(rigidbody.velocity.x,-(pJumpForce * 0.25f),rigidbody.velocity.z);
				
				pJumpIgnoreDamp = 0.5f;
				
				pNextState = STATE.JUMP;
				SwitchState();
				
				pNextAnimation = "Down";
				SetNextAnimation(0.05f);
				
				pJumpReset = 0.2f;
				
				if(!Scripts.audioManager.GetSound("BalloonDown"))
				{
					Scripts.audioManager.PlaySFX("Player/BalloonDown");
				}
			}
		}
	}
	
	protected override void DieState()
	{
		pDeathCounter[0] -= Time.deltaTime;
		if (pDeathCounter[0] < 0)
		{
			pNextState = STATE.DEATH;
			SwitchState();
		}
	}
	
	protected override void SwitchState()
	{
		//Fix for destory and respawn clash;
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
				pNextAnimation = "Fly";
				pPlayer.setNewAnimation(pNextAnimation);
				
				if(Scripts.audioManager.GetSound("BalloonDown"))
				{
					Scripts.audioManager.StopSound("BalloonDown");
				}
				
				if(Scripts.audioManager.GetSound("BalloonUp"))
				{
					Scripts.audioManager.StopSound("BalloonUp");
				}
				break;
			case STATE.JUMP:
				pNextAnimation = "Jump";
				pPlayer.setNewAnimation(pNextAnimation);
				
				break;		
			case STATE.CHILD:

				break;
			case STATE.DIE:
 				pNextAnimation = "Death";
			
				Scripts.audioManager.PlaySFX("Player/BalloonSpawn",1);
				Scripts.audioManager.StopSound("FlamingoGlide");
				// Control goes back to the main player here, and pDestroyed is set so that the
				// DEATH case skips a second ResetFromSideKick.
				pPlayer.ResetFromSideKick();
				pDestroyed = true;
				
				rigidbody.velocity = new Vector3(0, 0 , 0);
				rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
				
				break;
			case STATE.DEATH:
				if(pDestroyed == false)
				{
					pPlayer.ResetFromSideKick();
				}
				Reset();
				break;
		}
		pState = pNextState;
		
		SetNextAnimation();
	}
	
	protected override void FixedUpdate()
	{
		base.FixedUpdate();
		
		// While not jumping, any zero or downward vertical speed is replaced by 0.3, so the
		// balloon keeps rising slowly. During a jump, a fall faster than a quarter of the jump
		// force is set to half of it.
		if(rigidbody.velocity.y <= 0 && pJumping == false)
		{
			rigidbody.velocity = new Vector3(rigidbody.velocity.x, 0.3f , rigidbody.velocity.z);
		}else if (rigidbody.velocity.y <= 0 - (pJumpForce * 0.25f))
		{
			rigidbody.velocity = new Vector3(rigidbody.velocity.x, 0 - (pJumpForce * 0.5f) , rigidbody.velocity.z);
		}
	}
	
	public override void Reset()
	{
		DestroyMe();
	}
	
	/// <summary>
	/// Spawns a hit effect at the balloon and destroys the smoke and shadow objects loaded in
	/// SpecificInit. The balloon's own object is left in place.
	/// </summary>
	public override void DestroyMe()
	{		
		Loader.LoadParticle("Hit", transform);
		
		Destroy(pWalkParticle);
		Destroy(pShadowModel);
		
		pDestroyed = true;
	}
}
