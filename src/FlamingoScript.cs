/*
 * Drives a running sidekick with one jump per landing and a glide. HandleJump starts a jump only
 * when grounded, allowed and not already jumping. Any other call sets pGlide, which makes
 * FixedUpdate cap the fall speed and JumpState switch to the Fall animation and glide sound.
 * Landing returns to RUN, which re-arms pAbleToJump and clears the jump flags. Action press and
 * release toggle between the CHILD dash and RUN. A feather particle follows the body each physics
 * step and is destroyed along with it.
 */
using UnityEngine;

public class FlamingoScript : GenericPlayerScript
{
	private bool pDestroyed = false;
	/// <summary>
	/// Stored negative, like the dragon's, so it is compared with downward velocity.
	/// </summary>
	private float pMaxFallSpeed = 0.0f;
	private float pDestroyTimer = 5.0f;
	private GameObject pFlamingoParticle;
	/// <summary>
	/// Set when HandleJump cannot start a jump. It is cleared by a grounded HandleJump call or by
	/// ResetJump, and it alone enables the fall cap.
	/// </summary>
	private bool pGlide = false;
    /// <summary>
    /// Keeps the looping glide sound to one start per airborne phase. Landing, entering RUN and
    /// starting a new jump clear it.
    /// </summary>
    private bool pGlideSound = false;


	protected override void SpecificInit()
	{
		gameObject.layer = LayerMask.NameToLayer("Player");
		gameObject.SetLayerRecursively(LayerMask.NameToLayer("Player"));

		//Sacar todos los datos necesarios
		pPlayerData = Data.Shared["PlayerSettings"].d[pPlayer.SideKickSetting].d;
		pPlayerSetting = pPlayer.SideKickSetting;

		//Variables importantes
		animation.wrapMode = WrapMode.Loop;
		pJumpForce = pPlayerData["JumpForce"].f;
		pMaxSpeed = pPlayerData["MaxSpeed"].f;
		pRunSpeed = pMaxSpeed + GameData.vehicleSpeed;
		pDeathCounter[0] = pPlayerData["DeathCounter"].f;
		pDeathCounter[1] = pPlayerData["DeathCounter"].f;

		//Inicializar
		pState = STATE.RUN;
		// Bitwise OR of the layer bits: if Default is layer 0 and another is layer 8, the mask is
		// 1 | 256 = 257.
		pCastLayer = (1 << LayerMask.NameToLayer("Default") |  1 << GameData.obstacleLayer | 1 << GameData.levelLayer | 1 << GameData.waterLayer);
		SideKickActive = true;
		pMaxFallSpeed = -pPlayerData["maxFallSpeed"].f;
		pFloatDistance = pPlayerData["FloatDistance"].f;
		pMinFloatDistance = pPlayerData["minFloat"].f;
		// The float distances come from the same settings entry as the other tuning.
		pFloatDist = pFloatDistance - ((pFloatDist) - (pMinFloatDistance));

		animation.CrossFade(pPlayerSetting + "Run", 0.25f);

		pShadowModel = Loader.LoadGameObject("Shared", "DefaultShadowModel_Prefab");
		pShadowModel.transform.position = transform.position;
		pShadowModel.layer = LayerMask.NameToLayer("Player");
		pDestoryAll = false;

		pWalkParticle = Loader.LoadGameObject("Shared", "Effects/ParticleSmokeWalk_Prefab");
		pWalkParticleSystem = pWalkParticle.transform.GetChild(0).particleSystem;

		pFlamingoParticle = Loader.LoadGameObject("Shared", "Effects/ParticleFlamingoFeather_Prefab");
		// The feather particle is placed at spawn and moved to the body again in every
		// FixedUpdate.
		pFlamingoParticle.transform.position = transform.position;

        Scripts.audioManager.PlaySFX("Player/" + pPlayerSetting + "Spawn", 1.0f);
		pGlideSound = false;
	}

	protected override void RunState()
	{
		pAirborne = rigidbody.velocity.y < -0.05f || rigidbody.velocity.y > 0.05f;


		if (pOnGround)
		{
			pAirborne = false;
		}

		if (pAirborne && !pOnGround)
		{
			pNextState = STATE.JUMP;
			SwitchState();
		}


		// SONIDOS

		pFootStepTimer -= Time.deltaTime;
		//sonido de pisadas
		if (pFootStepTimer <= 0.0f)
		{
			// The layer of the object last hit by the ground ray picks splash steps or normal
			// steps.
			if (pLastRayHit.transform.gameObject.layer == LayerMask.NameToLayer("Water"))
			{
				if (pRightFootSound)
				    Scripts.audioManager.PlaySFX("Player/" + pPlayerSetting + "SplashStepRight", 1.0f);
				else
				    Scripts.audioManager.PlaySFX("Player/" + pPlayerSetting + "SplashStepLeft", 1.0f);
			}
			else
			{
				if (pRightFootSound)
				    Scripts.audioManager.PlaySFX("Player/" + pPlayerSetting + "StepRight", 1.0f);
				else
				    Scripts.audioManager.PlaySFX("Player/" + pPlayerSetting + "StepLeft", 1.0f);
			}

			pRightFootSound = !pRightFootSound;
			pFootStepTimer = 0.35f;
		}
	}

	protected override void JumpState()
	{

		// The Fall animation and glide sound apply only while descending after a glide request.
		if (rigidbody.velocity.y < 0.0f && pGlide)
		{
			pNextAnimation = "Fall";
			SetNextAnimation(0.25f);
			if (!pGlideSound)
                Scripts.audioManager.PlaySFX("Player/" + pPlayerSetting + "Glide", 1.0f, -1);
			pGlideSound = true;
		}

		if (pOnGround && pJumpIgnoreDamp <= 0.0f)
		{
			// Landing stops the glide sound by both the fixed key and the setting-prefixed key.
			if (pGlideSound)
				Scripts.audioManager.StopSound("FlamingoGlide");
			pJumping = false;
			pNextState = STATE.RUN;
			SwitchState();
			pFootStepTimer = 0.0f;
			Scripts.audioManager.PlaySFX("Player/" + pPlayerSetting + "Land");
			Scripts.audioManager.StopSound(pPlayerSetting + "Glide");
			pGlideSound = false;
		}
	}

	protected override void HandleJump()
	{
		// While airborne, mid-jump or not allowed to jump, a jump request turns into a glide
		// request instead.
		if (!pOnGround || pJump == true || !pAbleToJump)
		{
			pGlide = true;
			return;
		}
		else
			pGlide = false;

		pJump = true;
		if (pJump)
		{
			pJump = false;
			// pJumping blocks a second launch until entering RUN clears it.
			if (!pJumping)
			{
				pWaterSplash = false;
				pGlideSound = false;
				pJumping = true;
				rigidbody.velocity = new Vector3(rigidbody.velocity.x, pJumpForce, rigidbody.velocity.z);
				pJumpIgnoreDamp = 0.5f;
				pNextState = STATE.JUMP;
				SwitchState();
				Scripts.audioManager.PlaySFX("Player/" + pPlayerSetting + "Jump");
			}
		}
	}

	protected override void HandleAction()
	{
		// Pressing enters the CHILD dash and releasing returns to RUN; holding the input does
		// nothing further.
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

	protected override void DieState()
	{
		pDeathCounter[0] -= Time.deltaTime;

		if (pDeathCounter[0] < 0.0f)
		{
			pNextState = STATE.DEATH;
			SwitchState();
		}
	}

	protected override void SwitchState()
	{
		if (pState == STATE.DIE && pNextState != STATE.DEATH)
			return;
		if (pState == STATE.DEATH && pNextState != STATE.IDLE)
			return;

		// Same gating as the dragon: dying moves only to DEATH and death moves only to IDLE.
		pMaterial = MaterialState.NORMAL;
		switch (pNextState)
		{
			case STATE.IDLE:
				break;
			case STATE.RUN:
				// Re-arms jumping so the next grounded HandleJump can launch.
				pGlideSound = false;
				pNextAnimation = "Run";
				pPlayer.setNewAnimation(pNextAnimation);
				pJump = false;
				pAbleToJump = true;
				pJumping = false;
				break;
			case STATE.JUMP:
				pWaterSplash = false;
				pNextAnimation = "Jump";
				pPlayer.setNewAnimation(pNextAnimation);
				break;
			case STATE.CHILD:
				Scripts.audioManager.PlaySFX("Player/" + pPlayerSetting + "Dash");
				pNextAnimation = "Dash";
				pPlayer.setNewAnimation(pNextAnimation);
				break;
			case STATE.DIE:
				Scripts.audioManager.PlaySFX("Player/" + pPlayerSetting + "Death");
				pNextAnimation = "Death";
				// Notifies the player and marks pDestroyed so the DEATH branch does not reset it
				// again.
				pPlayer.ResetFromSideKick();
				pDestroyed = true;
				rigidbody.velocity = new Vector3(0.0f, 0.0f, 0.0f);
				rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
				Scripts.audioManager.StopSound("FlamingoGlide");
				break;
			case STATE.DEATH:
				//Se encarga de decir que no a granel, sino solo una vez
				if (!pDestroyed)
					pPlayer.ResetFromSideKick();
				Reset();
				break;
		}

		//Asignar el nuevo estado
		pState = pNextState;
		SetNextAnimation();
	}

	public override void resetChild()
	{
		pNextState = STATE.RUN;
		SwitchState();
	}

	public override void ResetJump()
	{
		// Clearing the glide stops the fall cap, so the flamingo falls at full speed.
		pGlide = false;
	}

	protected override void FixedUpdate()
	{
		base.FixedUpdate();
		// With a cap of -3, gliding raises -5 to -3; without a glide request the fall is left
		// unclamped.
		if (rigidbody.velocity.y < pMaxFallSpeed && pGlide)
		{
			rigidbody.velocity = new Vector3(rigidbody.velocity.x, pMaxFallSpeed, rigidbody.velocity.z);
		}
		pFlamingoParticle.transform.position = transform.position;
	}

	public override void Reset()
	{
		DestroyMe();
	}

	public override void DestroyMe()
	{
		// The glide sound is stopped before destruction so it cannot outlive the sidekick.
		Scripts.audioManager.StopSound("FlamingoGlide");
		Loader.LoadParticle("Hit", transform);
		Destroy(pWalkParticle);
		Destroy(pFlamingoParticle);
		Destroy(gameObject);
		Destroy(pShadowModel);
		pDestroyed = true;
	}
}
