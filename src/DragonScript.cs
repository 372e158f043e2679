/*
 * Drives a flying sidekick that spawns gliding and reads its tuning from the shared player
 * settings under the player's sidekick setting. It moves between RUN, JUMP, CHILD, DIE and DEATH
 * through SwitchState. Each change in the jump input gives an upward kick, and FixedUpdate caps
 * how fast it can fall. Action input fires fireballs, throttled by pActionTimer, which Update
 * counts down. Reaching DEATH destroys the sidekick together with its shadow and walk particles.
 */
using UnityEngine;

public class DragonScript : GenericPlayerScript
{
	private bool pDestroyed = false;
	/// <summary>
	/// Stored negative so it compares directly with downward velocity: a maxFallSpeed setting of 3
	/// gives -3.
	/// </summary>
	private float pMaxFallSpeed = 0.0f;
	private float pJumpIgnore = 0.0f;
	/// <summary>
	/// Seconds until another fireball may fire. HandleAction fires only once it is below zero, and
	/// Update keeps lowering it.
	/// </summary>
	private float pActionTimer = 0.0f;
	private bool pActionEnabled = false;
	private bool pFireBallTriggered = false;
	private float pDestroyTimer = 5.0f;
	private Transform pFireSpawn;


	protected override void SpecificInit()
	{
		gameObject.layer = LayerMask.NameToLayer("Player");
		// The layer is set on the root and on every child so the whole hierarchy sits on the
		// Player layer.
		gameObject.SetLayerRecursively(LayerMask.NameToLayer("Player"));

		//Sacar todos los datos necesarios
		pPlayerData = Data.Shared["PlayerSettings"].d[pPlayer.SideKickSetting].d;
		pPlayerSetting = pPlayer.SideKickSetting;
		animation.wrapMode = WrapMode.Loop;

		//Variables importantes
		pJumpForce = pPlayerData["JumpForce"].f;
		pMaxSpeed = pPlayerData["MaxSpeed"].f;
		pRunSpeed = pMaxSpeed + GameData.vehicleSpeed;
		// Both slots get the same value, but only slot 0 counts down in DieState.
		pDeathCounter[0] = pPlayerData["DeathCounter"].f;
		pDeathCounter[1] = pPlayerData["DeathCounter"].f;

		//Variables específicas de este jugador
		pMaxFallSpeed = -pPlayerData["maxFallSpeed"].f;

		//Inicializar
		pState = STATE.RUN;
		pFloatDistance = pPlayerData["FloatDistance"].f;
		pMinFloatDistance = pPlayerData["minFloat"].f;
		pFloatDist = pFloatDistance - ((pFloatDist) - (pMinFloatDistance));

		animation.CrossFade(pPlayerSetting + "Glide", 0.25f);

		pShadowModel = Loader.LoadGameObject("Shared", "DefaultShadowModel_Prefab");
		pShadowModel.transform.position = transform.position;
		pShadowModel.layer = LayerMask.NameToLayer("Player");

		//Cargar particulas
        pWalkParticle = Loader.LoadGameObject("Shared", "Effects/ParticleSmokeWalk_Prefab");
		pWalkParticleSystem = pWalkParticle.transform.GetChild(0).particleSystem;

		GameObject col = GenericFunctionsScript.FindChild(gameObject, "Dragon_BIP Ponytail1");
        Scripts.audioManager.PlaySFX("Player/" + pPlayerSetting + "Spawn", 1.0f);
		pFireSpawn = col.transform;
		
		pDestoryAll = false;
	}

	protected override void RunState()
	{
		// Vertical speed beyond ±0.05 counts as airborne, but ground contact overrides it.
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
			// The dragon plays no step sound here. The toggled flag only picks FlapRight or
			// FlapLeft in HandleJump.
			pRightFootSound = !pRightFootSound;
			pFootStepTimer = 0.35f;
		}
	}

	protected override void JumpState()
	{

		// pMaxFallSpeed is negative, so this is true once the fall reaches the cap. The glide
		// sound starts only when GetSound finds none playing, so it is not stacked on every call.
		if (rigidbody.velocity.y <= pMaxFallSpeed)
		{
			pNextAnimation = "Glide";
			SetNextAnimation(0.5f);
			if (Scripts.audioManager.GetSound("DragonGlide")==null)
			Scripts.audioManager.PlaySFX("Player/DragonGlide", 1.0f, -1);
		}

		// Landing is not accepted while pJumpIgnoreDamp is above zero; HandleJump sets it to 0.5
		// on each flap.
		if (pOnGround && pJumpIgnoreDamp <= 0.0f)
		{
			pJumping = false;
			pNextState = STATE.RUN;
			SwitchState();
			// Zeroing the timer makes the foot flag toggle at the next step check.
			pFootStepTimer = 0.0f;
		}

		// SONIDOS

		pFootStepTimer -= Time.deltaTime;
		//sonido de pisadas
		if (pFootStepTimer <= 0.0f)
		{
			pRightFootSound = !pRightFootSound;
			pFootStepTimer = 0.35f;
		}
	}

	protected override void HandleJump()
	{
		// Acts only when the jump input differs from its previous value and the sidekick is at or
		// below height 7. This allows repeated mid-air flaps, but holding the input does not
		// repeat them.
		if (pPlayer.pUpdateJump == pPlayer.pPrevJump || rigidbody.position.y > 7)
			return;

		pJump = true;
		if (pJump)
		{
			pJump = false;
			pJumping = true;
			// Horizontal velocity is kept; only the vertical part is replaced by the jump force.
			rigidbody.velocity = new Vector3(rigidbody.velocity.x, pJumpForce, rigidbody.velocity.z);
			pJumpIgnoreDamp = 0.5f;
			pNextState = STATE.JUMP;
			SwitchState();
			pNextAnimation = "Jump";
			SetNextAnimation(0.05f);

			if (pRightFootSound)
				Scripts.audioManager.PlaySFX("Player/" + pPlayerSetting + "FlapRight", 1.0f);
			else
				Scripts.audioManager.PlaySFX("Player/" + pPlayerSetting + "FlapLeft", 1.0f);

			pRightFootSound = !pRightFootSound;

		}
	}

	protected override void DieState()
	{
		// With a DeathCounter of 2, this reaches DEATH about 2 seconds of frame time after dying.
		pDeathCounter[0] -= Time.deltaTime;

		if (pDeathCounter[0] < 0.0f)
		{
			pNextState = STATE.DEATH;
			SwitchState();
		}
	}

	protected override void SwitchState()
	{
		// Once dying, only the move to DEATH is accepted; once dead, only IDLE, so later input
		// cannot revive the sidekick.
		if (pState == STATE.DIE && pNextState != STATE.DEATH)
			return;
		if (pState == STATE.DEATH && pNextState != STATE.IDLE)
			return;

		// The glide sound is stopped before every transition. Entering RUN restarts it if none is
		// found.
		Scripts.audioManager.StopSound(pPlayerSetting + "Glide");
		pMaterial = MaterialState.NORMAL;
		switch (pNextState)
		{
			case STATE.IDLE:
				break;
			case STATE.RUN:
				pNextAnimation = "Glide";
				pPlayer.setNewAnimation(pNextAnimation);
				if (Scripts.audioManager.GetSound("DragonGlide") == null)
					Scripts.audioManager.PlaySFX("Player/DragonGlide", 1.0f, -1);
				break;
			case STATE.JUMP:
				pNextAnimation = "Jump";
				pPlayer.setNewAnimation(pNextAnimation);
				break;
			case STATE.CHILD:
				pFireBallTriggered = true;
				// HandleAction overwrites this with 0.65 after SwitchState returns, so 1.0 holds
				// only when CHILD is entered from elsewhere.
				pActionTimer = 1.0f;
				pNextAnimation = "Attack";
				break;
			case STATE.DIE:
				pNextAnimation = "Death";
                Scripts.audioManager.PlaySFX("Player/" + pPlayerSetting + "Death", 1.0f);
				pPlayer.ResetFromSideKick();
				// Marks the reset as done so that the DEATH branch does not call ResetFromSideKick
				// a second time.
				pDestroyed = true;
				rigidbody.velocity = new Vector3(0.0f, 0.0f, 0.0f);
				// Only rotation is frozen, so the zeroed body can still fall under physics.
				rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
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

	protected override void HandleAction()
	{
		// A press fires once the timer has expired, and a release returns to RUN. While the input
		// is held, a shot fires whenever the timer expires, so a 2 second hold fires at roughly 0,
		// 0.65, 1.3 and 1.95 seconds.
		if (pPlayer.pPrevAction == false && pPlayer.pUpdateAction == true && pActionTimer < 0)
		{
			pNextState = STATE.CHILD;
			SwitchState();
			pActionTimer = 0.65f;
			pFireBallTriggered = true;
			// The fireball spawns at a fixed offset of 1.9 right and 0.6 up from the dragon's
			// position.
			ProjectileScript.CreateProjectile("Fireball", transform.position + new Vector3(1.9f, 0.6f, 0.0f));
            Scripts.audioManager.PlaySFX("Player/" + pPlayerSetting + "Attack" , 1.0f);
		}
		else if (pPlayer.pPrevAction == true && pPlayer.pUpdateAction == false)
		{
			pNextState = STATE.RUN;
			SwitchState();
		}
		else if (pPlayer.pPrevAction == true && pPlayer.pUpdateAction == true && pActionTimer < 0)
		{
			// Stopping first restarts the attack clip for each repeated shot while the input is
			// held.
			animation.Stop();
			animation.Play("DragonAttack");
			pNextState = STATE.CHILD;
			SwitchState();
			pActionTimer = 0.65f;
			pFireBallTriggered = true;
			ProjectileScript.CreateProjectile("Fireball", transform.position + new Vector3(1.9f, 0.6f, 0.0f));
            Scripts.audioManager.PlaySFX("Player/" + pPlayerSetting + "Attack", 1.0f);
		}
	}

	public override void resetChild()
	{
		pNextState = STATE.RUN;
		SwitchState();
	}

	protected override void Update()
	{
		base.Update();
		// Action Timer
		pActionTimer -= Time.deltaTime;
		// Once the timer passes zero, the fireball flag clears.
		if (pActionTimer < 0)
		{
			pActionEnabled = true;
			pFireBallTriggered = false;
		}
	}

	protected override void FixedUpdate()
	{
		base.FixedUpdate();
		// Runs every physics step: with a cap of -3, a velocity of -5 is raised to -3.
		if (rigidbody.velocity.y < pMaxFallSpeed)
		{
			rigidbody.velocity = new Vector3(rigidbody.velocity.x, pMaxFallSpeed, rigidbody.velocity.z);
		}
	}

	public override void Reset()
	{
		DestroyMe();
	}

	public override void DestroyMe()
	{
		Loader.LoadParticle("Hit", transform);
		Destroy(pWalkParticle);
		// Unity defers Object.Destroy until the end of the frame, so the lines after it still run.
		Destroy(gameObject);
		Destroy(pShadowModel);
		pDestroyed = true;
	}
}
