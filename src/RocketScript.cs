/*
 * Controls the rocket sidekick, which HandleJump pushes up and HandleAction pushes down.
 * SpecificInit reads its numbers from the PlayerSettings block of the player's sidekick setting.
 * It also creates the shadow, walk-smoke and flame objects and starts the spawn and fly sounds.
 * HandleJump gives an upward burst while below height 7.5, and HandleAction a dive. Both enter
 * JUMP, which returns to RUN after a short timer or a landing. FixedUpdate shapes vertical speed,
 * and SwitchState swaps sounds and animations and runs the DIE to DEATH sequence, which ends in
 * DestroyMe.
 */
using UnityEngine;

public class RocketScript : GenericPlayerScript 
{
	
	
	bool pDestroyed;
	float pMaxFallSpeed;	
	float pJumpIgnore;
	float pJumpReset;
	GameObject pRocketParticle;
	bool pAscendSound;
	bool pDescendSound;
	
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
		pRunSpeed = pMaxSpeed + GameData.vehicleSpeed;
		// Both slots start at the configured value; only slot 0 is counted down, in DieState.
		pDeathCounter[0] = pPlayerData["DeathCounter"].f;
		pDeathCounter[1] = pPlayerData["DeathCounter"].f;
		// Stored negated so it reads as a downward y velocity.
		pMaxFallSpeed = -pPlayerData["maxFallSpeed"].f;
		
		pState = STATE.RUN;
		
		//Float distance
		pFloatDistance = pPlayerData["FloatDistance"].f;
		pMinFloatDistance = pPlayerData["minFloat"].f;
		// Uses whatever pFloatDist held before: with it at 0, FloatDistance 2 and minFloat 0.5
		// give 2.5.
		pFloatDist = pFloatDistance - (pFloatDist - pMinFloatDistance);
		pForceStrength = 0.18f;
		
		//Set the animation and play it.
		animation.CrossFade(pPlayerSetting + "Fly",0.25f);
		
		//Create and initialize the shadow model for the player.
		pShadowModel = Loader.LoadGameObject("Shared", "DefaultShadowModel_Prefab");
		pShadowModel.transform.position = transform.position;
		pShadowModel.layer = LayerMask.NameToLayer("Player");
		
		pWalkParticle = Loader.LoadGameObject("Shared", "Effects/ParticleSmokeWalk_Prefab");
		pWalkParticleSystem = pWalkParticle.transform.GetChild(0).particleSystem;
		pDestoryAll = false;
		
		pRocketParticle = Loader.LoadGameObject("Shared", "Effects/ParticleRocketFlames_Prefab");
		// The flame effect follows the rocket because it is parented to this bone at zero local
		// offset.
		GameObject instance = GenericFunctionsScript.FindChild(gameObject, "Rocket Bone03");
		pRocketParticle.transform.parent = instance.transform;
		pRocketParticle.transform.localPosition = new Vector3();
		pRocketParticle.SetActive(true);
		
		Scripts.audioManager.PlaySFX("Player/"+pPlayerSetting+"Spawn");

		Scripts.audioManager.PlaySFX("Player/"+pPlayerSetting+"Fly",1.0f,-1);
		
		pAscendSound = false;
		pDescendSound = false;
	}
	
	protected override void RunState()
	{	
		// Any vertical speed beyond plus or minus 0.05 counts as airborne, but ground contact
		// overrides it.
		pAirborne = (rigidbody.velocity.y < -0.05f || rigidbody.velocity.y > 0.05f);
		if(pOnGround) pAirborne = false;		
	}
	
	protected override void JumpState()
	{
		// Each burst or dive sets pJumpReset to 0.2. The state returns to RUN once the next
		// frame's subtraction would take the timer below zero, so the fly animation resumes
		// roughly 0.2 seconds after the last input.
		if(pJumpReset > 0)
		{
			pJumpReset -= Time.deltaTime;
			if(pJumpReset - Time.deltaTime < 0)
			{
				pJumping = false;
				pNextState = STATE.RUN;
				SwitchState();
				
				
			}	
		}
		// Landing also ends the state, but only after pJumpIgnoreDamp, set to 1 or 0.5 by the
		// handlers, is zero or below.
		if(pOnGround && pJumpIgnoreDamp <= 0)
		{	

			pJumping = false;
			pNextState = STATE.RUN;
			SwitchState();
			pFootStepTimer = 0f;
		}	
		
	}
	
	
	protected override void HandleJump ()
	{
		// pJump is set just before the test, so only the height check gates a burst, and repeated
		// input keeps pushing the rocket up until it reaches y 7.5.
		pJump = true;
		if(pJump == true)
		{	
			if(rigidbody.position.y < 7.5f){
				
				pJump = false;
				pJumping = true;
				rigidbody.velocity = new Vector3(rigidbody.velocity.x,
											pJumpForce,
											rigidbody.velocity.z);
				
				pJumpIgnoreDamp = 1f;
				
				
				pNextState = STATE.JUMP;
				SwitchState();
				
				//HandleAnimation
				pNextAnimation = "Up";
				SetNextAnimation(0.05f);
				
				pJumpReset = 0.2f;
				
				
				
				// The flag keeps the ascend sound from restarting on every burst; entering RUN or
				// diving clears it.
				if(!pAscendSound)
				{		
					
					Scripts.audioManager.PlaySFX("Player/RocketAscend");
					
				}
				
				pAscendSound = true;
				
				
				
			}	
		}
	}
	
	protected override void HandleAction ()
	{
		pJump = true;
		if(pJump == true)
		{	
			// A dive is allowed only when the last ground ray distance is above 1 or equals -1. It
			// starts at a quarter of the jump force downward, which FixedUpdate then doubles.
			if(pLastRayHit.distance > 1.0f || pLastRayHit.distance == -1.0f)
			{	
				pJump = false;
				pJumping = true;
				rigidbody.velocity = new Vector3(rigidbody.velocity.x,
											-(pJumpForce/4),
											rigidbody.velocity.z);
				
				pJumpIgnoreDamp = 0.5f;
				
				pNextState = STATE.JUMP;
				SwitchState();
				
				//HandleAnimation
				pNextAnimation = "FlyDown";
				SetNextAnimation(0.05f);
				
				pJumpReset = 0.2f;
				
				// Switching to descent stops the ascend sound so the two sounds don't overlap.
				if(pAscendSound)
				{		
					Scripts.audioManager.StopSound("RocketAscend");
					
				}
				
				
				
				pAscendSound = false;
				
				if(!pDescendSound)
				{		
					
					Scripts.audioManager.PlaySFX("Player/RocketDescend");
					
				}
				
				pDescendSound = true;
			}
				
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
		// Once dying, only DEATH is accepted, and once dead only IDLE, so later input cannot pull
		// the sidekick out of its death sequence.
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
				if(pAscendSound)
				{		
					Scripts.audioManager.StopSound("RocketAscend");
					
				}
				
				pAscendSound = false;
				
				if(pDescendSound)
				{		
					Scripts.audioManager.StopSound("RocketDescend");
					
				}
				
				pDescendSound = false;
				
				pNextAnimation = "Fly";
				pPlayer.setNewAnimation(pNextAnimation);
				break;
			case STATE.JUMP:
				
				pNextAnimation = "Up";
				pPlayer.setNewAnimation(pNextAnimation);
				
				break;
			case STATE.CHILD:
				break;
			case STATE.DIE:
				
				Scripts.audioManager.StopSound("RocketFly");
				
				Scripts.audioManager.PlaySFX("Player/RocketDeath");
			
				//Set the animation.
				pNextAnimation = "FlyDeath";
				
				//Reset the sidekick data in player.
				pPlayer.ResetFromSideKick();
				
				//Set Destroy animation played bool.
				pDestroyed = true;
				
				//Stop the player and freeze its rotation.
				
				rigidbody.velocity = new Vector3(0,0,0);
				rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
				break;
			// Reset destroys this object, but Unity defers Destroy until the end of the frame, so
			// the state assignment and SetNextAnimation below still run.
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

	protected override void FixedUpdate ()
	{
		
		base.FixedUpdate ();
		
		// Outside a jump, any fall or standstill becomes a slow 0.3 rise. During a jump, once the
		// fall reaches a quarter of the jump force it is set to half the jump force: with
		// JumpForce 8, a dive at -2 becomes -4 on the next physics step.
		if(rigidbody.velocity.y <= 0.0f && !pJumping)
		{
			rigidbody.velocity = new Vector3(rigidbody.velocity.x,
											0.3f,
											rigidbody.velocity.z);
		}
		else if(rigidbody.velocity.y <= -(pJumpForce/4))
		{
			rigidbody.velocity = new Vector3(rigidbody.velocity.x,
												-(pJumpForce/2),
												rigidbody.velocity.z);
		}
		
		
	}

	public override void Reset ()
	{
		DestroyMe();
	}
	
	/// <summary>
	/// Stops all three rocket sounds, leaves a hit effect at the current position, then destroys
	/// the walk particle, this object, the shadow and the flames one by one.
	/// </summary>
	public override void DestroyMe ()
	{
		Scripts.audioManager.StopSound("RocketAscend");
		Scripts.audioManager.StopSound("RocketDescend");
		Scripts.audioManager.StopSound("RocketFly");
		
		Loader.LoadParticle("Hit",transform);
		
		//Destroy all game objects of the sidekick.
		Destroy(pWalkParticle);
		Destroy(gameObject);
		Destroy(pShadowModel);
		Destroy(pRocketParticle);
		
		//Set bool to true.
		pDestroyed = true;
	}
}
