/*
 * A sidekick character that runs beside the main player, jumps, dashes through obstacles and dies
 * on a damaging hit, built on the GenericPlayerScript state machine. SpecificInit reads tuning
 * values from the PlayerSettings entry picked by the player's SideKickSetting, and loads a shadow,
 * walk smoke and a sound-wave effect. The state handlers set pNextState and call SwitchState,
 * which applies each state's animation, speed and effects before it commits pState. A dash raises
 * speed through the shared pMaxSpeed and pRunSpeed fields and clears nearby obstacles each tick.
 * It ends on a timer or when the character leaves the ground.
 */
using UnityEngine;

public class RexScript : GenericPlayerScript {

    protected enum CHILDSTATE { DASH, NONE }
    protected CHILDSTATE pChildState = CHILDSTATE.NONE;

    /// <summary>
    /// Set once DIE has handed control back with ResetFromSideKick, or once DestroyMe has run, so
    /// that DEATH does not call ResetFromSideKick a second time.
    /// </summary>
    private bool pDestroyed = false;
    /// <summary>
    /// True while a dash runs. It stops HandleAction from starting another dash, and it is cleared
    /// on RUN, on JUMP or when pDashCounter runs out.
    /// </summary>
    private bool pDashEnabled = false;
    /// <summary>
    /// Seconds of dash left. Entering CHILD sets it to 1.6, and DashState counts it down.
    /// </summary>
    private float pDashCounter = 0f;
    /// <summary>
    /// ChargeMultiplier factor, applied to the base MaxSpeed only while pState is CHILD.
    /// </summary>
    private float pDashMultiply = 0f;
    private float pDestroyTimer = 5f;
    /// <summary>
    /// Seconds until SpecificStateUpdater turns the wave effect on. It starts at 0.25 after spawn,
    /// and HandleAction sets it to 0.3 when a dash starts.
    /// </summary>
    private float pActivateWave = 0.25f;


	/// <summary>
	/// Sound-wave effect. Update moves it onto the character each frame, and it is hidden whenever
	/// a dash ends or the character dies.
	/// </summary>
	private GameObject pParticle;


	protected override void SpecificInit () {

        gameObject.layer = LayerMask.NameToLayer("Player");
        gameObject.SetLayerRecursively(LayerMask.NameToLayer("Player"));
        
        
        // Every tuning value below comes from this entry, so the SideKickSetting key must exist
        // under PlayerSettings.
        pPlayerData = Data.Shared["PlayerSettings"].d[pPlayer.SideKickSetting].d;
        pPowerupData = Data.Shared["Powerup"].d;

        //sets this character as the side kick character
        pPlayerSetting = pPlayer.SideKickSetting;

        // always play the run animation when playing
        animation.wrapMode = WrapMode.Loop;

        pJumpForce = pPlayerData["JumpForce"].f;
        pMaxSpeed = pPlayerData["MaxSpeed"].f;
        // Unlike UpdateSpeed and SwitchState, this first run speed is not clamped to 35.
        pRunSpeed = pMaxSpeed + GameData.vehicleSpeed;

        // Slot 0 is the running countdown and slot 1 the refill value, as IdleState shows. Both
        // start at zero, so IdleState moves to RUN on its first tick.
        pWaitTimer[0] = 0f;
        pWaitTimer[1] = 0f;

        // Seconds that DieState waits before it switches to DEATH.
        pDeathCounter[0] = pPlayerData["DeathCounter"].f;
        pDeathCounter[1] = pPlayerData["DeathCounter"].f;


        pDashMultiply = pPlayerData["ChargeMultiplier"].f;

        pConstRayCastDist = pRayCastDistance - pFloatDistance;
        
        pGravityMagnitude = Physics.gravity.magnitude;
		
        pStartLocation = new Vector3(0f, 0.5f, 0f);
		transform.position = pStartLocation;


        // The starting state is assigned directly rather than through SwitchState, so the RUN
        // branch there does not run; the CrossFade below starts the run animation instead.
        pState = STATE.RUN;
        pAnimation = "Run";
        pNextAnimation = "Idle";
        pChangeFace = false;
        SideKickActive = true;

        pFloatDistance = pPlayerData["FloatDistance"].f;
        pMinFloatDistance = pPlayerData["minFloat"].f;

        pFloatDist = pFloatDistance - (pFloatDist - pMinFloatDistance);
        pForceStrength = 0.18f;

        pShadowModel = Loader.LoadGameObject("Shared", "DefaultShadowModel_Prefab");
        pShadowModel.transform.position = transform.position;
        pShadowModel.layer = LayerMask.NameToLayer("Player");
        pShadowModel.transform.localScale = new Vector3(4f, 1f, 3f);

        pWalkParticle = Loader.LoadGameObject("Shared", "Effects/ParticleSmokeWalk_Prefab");
        // The smoke prefab must carry its particle system on its first child.
        pWalkParticleSystem = pWalkParticle.transform.GetChild(0).particleSystem;

		pFallThrough = false;

        animation.CrossFade(pPlayerSetting + "Run", 0.25f);

		pParticle = Loader.LoadGameObject("Shared", "Effects/ParticleSoundWave_Prefab");
		pParticle.SetActive(false);

		pParticle.transform.rotation = Quaternion.Euler(0f, 270f, 0f);

		// Keeps the prefab's constraints so that resetDash can restore them after DIE has changed
		// them.
		pPrefabContraint = rigidbody.constraints;

        Scripts.audioManager.PlaySFX("Player/" + pPlayerSetting + "Roar", 1f);

        pDestoryAll = true;
	}

    protected override void Update()
    {
		pParticle.transform.position = transform.position;
        base.Update();

		// pFallThrough is read by OnCollisionEnter. It becomes true whenever the character is off
		// the ground, and also when it is grounded but still moving down. A grounded frame with
		// non-negative vertical velocity leaves it unchanged.
		if(!pOnGround)
		{
			if(!pOnGround) 
			{
				pFallThrough = true;
			}
			else
			{
				pFallThrough = false;
			}
             
		}
		else if(pOnGround)
		{
			if(rigidbody.velocity.y < 0)
			{
				pFallThrough = true;
			}
		}

    }


    protected override void IdleState()
    {
        pWaitTimer[0] -= Time.deltaTime;
        if (pWaitTimer[0] <= 0)
        {
            pWaitTimer[0] = pWaitTimer[1];
            pNextState = STATE.RUN;
            SwitchState();
        }
    }

    protected override void RunState()
    {
		// Vertical speed beyond ±0.05 counts as airborne, but ground contact overrides it, so RUN
		// only switches to JUMP when the character is truly off the ground.
		pAirborne = rigidbody.velocity.y < -0.05 || rigidbody.velocity.y > 0.05;

		if(pOnGround)
		{
			pAirborne = false;
		}
		
		if(pAirborne && !pOnGround)
		{
			pNextState = STATE.JUMP;
			SwitchState();
		}


        
        // Steps alternate feet every 0.45 seconds, and each step adds a camera shake.
        pFootStepTimer -= Time.deltaTime;

        if (pFootStepTimer <= 0)
        {
            if (pRightFootSound)
			   Scripts.audioManager.PlaySFX("Player/" + pPlayerSetting + "StepRight", 1f);
            else
               Scripts.audioManager.PlaySFX("Player/" + pPlayerSetting + "StepLeft", 1f);

            pRightFootSound = !pRightFootSound;
            pFootStepTimer = 0.45f;
            Scripts.cameraScript.AddCameraShake(new CameraShake("RexRun"));
        }
		
    }

    protected override void JumpState()
    {
		// The Fall animation takes over once the character descends.
		if(rigidbody.velocity.y < 0)
		{
			pNextAnimation = "Fall";
			SetNextAnimation(0.5f);
		}

		

        // A landing only counts while pJumpIgnoreDamp is zero or less. HandleJump sets it to 0.5,
        // so a take-off frame that still touches the ground is not read as a landing.
        if (pOnGround && pJumpIgnoreDamp <= 0)
        {
            pJumping = false;
            pNextState = STATE.RUN;
            SwitchState();
            // Zeroing the timer makes the first RUN frame play a step at once.
            pFootStepTimer = 0;
			Scripts.audioManager.PlaySFX("Player/" + pPlayerSetting + "Land");
            Loader.LoadParticle("LandDustBig", transform);
            Scripts.cameraScript.AddCameraShake(new CameraShake("RexLand"));

        }
    }

	protected override void HandleJump()
	{
		
        // A jump starts only from the ground and only when pAbleToJump is set. pJump is raised and
        // cleared again within this call.
        if (!pOnGround || pJump || !pAbleToJump)
            return;

            pJump = true;


		if(pJump)
		{

			pJump = false;
            // pJumping blocks a second impulse until the RUN branch of SwitchState clears it.
            if (!pJumping)
            {

                pJumping = true;
                // Only the vertical velocity is replaced, so forward speed carries into the jump.
                rigidbody.velocity = new Vector3(rigidbody.velocity.x, pJumpForce, rigidbody.velocity.z);
                pJumpIgnoreDamp = 0.5f;

                pNextState = STATE.JUMP;
                SwitchState();


                Scripts.audioManager.PlaySFX("Player/" + pPlayerSetting + "Jump", 1f);
            }
		}


	}

    protected override void HandleAction()
    {
        // Starts a dash on the rising edge of the action input (false before, true now) and only
        // when no dash is running, so holding the button does not restart it.
        if ((pPlayer.pPrevAction == false && pPlayer.pUpdateAction == true) && !pDashEnabled)
        {
			pNextState = STATE.CHILD;
            SwitchState();

			pActivateWave = 0.3f;

			Scripts.audioManager.PlaySFX("Player/" + pPlayerSetting + "Roar", 1f);
			Scripts.audioManager.PlaySFX("Player/RexAttack", 1f, -1);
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
        
        // While dying, only DEATH is accepted. Once dead, only a pNextState equal to
        // default(STATE), the member with value zero, gets through.
        if (pState == STATE.DIE && pNextState != STATE.DEATH)
            return;

        if (pState == STATE.DEATH && pNextState != default(STATE))
            return;

        pMaterial = GenericPlayerScript.MaterialState.NORMAL;


        //player state // animation for the current state
        switch (pNextState)
        {

            case STATE.IDLE:


                break;
            case STATE.RUN:
                pNextAnimation = "Run";
                pPlayer.setNewAnimation(pNextAnimation);

                pJumping = false;
                // This branch clears the dash flag but does not restore speed. resetDash relies on
                // this order: SwitchState leaves pState at RUN before resetDash calls UpdateSpeed,
                // so the multiplier is dropped.
                pDashEnabled = false;

                break;
            case STATE.JUMP:
                pNextAnimation = "Jump";
                pPlayer.setNewAnimation(pNextAnimation);

                // Leaving the ground cancels the dash. The wave effect and attack sound stop, and
                // the speed drops back to the base MaxSpeed.
                if (pDashEnabled)
                {
                    pDashEnabled = false;
                    pMaxSpeed = pPlayerData["MaxSpeed"].f;
                    pRunSpeed = pMaxSpeed + GameData.vehicleSpeed;
                    if (pRunSpeed > 35f)
                        pRunSpeed = 35f;
                    pParticle.SetActive(false);
					Scripts.audioManager.StopSound(pPlayerSetting + "Attack");
                }

                break;
            case STATE.CHILD:
                pNextAnimation = "Roar";
                pPlayer.setNewAnimation(pNextAnimation);


                // Multiplies the base MaxSpeed, so with MaxSpeed 10 and ChargeMultiplier 1.5 every
                // dash gives 15.
                pMaxSpeed = pPlayerData["MaxSpeed"].f * pDashMultiply;

                // A dash lasts 1.6 seconds unless a jump ends it early.
                pDashCounter = 1.6f;
                pDashEnabled = true;

                // Clamped to 35, as UpdateSpeed does.
                pRunSpeed = pMaxSpeed + GameData.vehicleSpeed;
                if (pRunSpeed > 35f)
                    pRunSpeed = 35f;

                break;
            case STATE.DIE:
				pParticle.SetActive(false);
                // Dying hands control back to the main player at once and marks pDestroyed, so
                // DEATH skips a second hand-back.
                pPlayer.ResetFromSideKick();
                pDestroyed = true;
				Scripts.audioManager.StopSound(pPlayerSetting + "Attack");

                pNextAnimation = "Death";
                // Velocity is zeroed, rotation is frozen, and then the body is launched. With
                // JumpForce 12 it flies at (3, 17, -3).
                rigidbody.velocity = new Vector3(0, 0, 0);
                rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
                rigidbody.velocity = new Vector3(3, pJumpForce + 5, -3);

                Scripts.audioManager.PlaySFX("Player/" + pPlayerSetting + "Death", 1f);

                break;
            case STATE.DEATH:
                if (!pDestroyed)
                    pPlayer.ResetFromSideKick();

                
                pNextAnimation = "Death";
                // Reset calls DestroyMe, which destroys this game object.
                Reset();
                break;
        }

        // pState changes only after the switch, so every branch above still sees the old state in
        // pState.
        pState = pNextState;
        SetNextAnimation();
    }



	protected override void SpecificStateUpdater()
	{
		// Once at or below zero, the wave is set active on every call until HandleAction raises
		// the delay again.
		pActivateWave -= Time.deltaTime;

		if(pActivateWave <= 0)
		{
			pParticle.SetActive(true);
		}



        DashState();
	}

    protected void DashState()
    {
        if (!pDashEnabled)
            return;

        pDashCounter -= Time.deltaTime;



        // While dashing, obstacles within 10 units are destroyed on every tick.
        Scripts.obstacleManager.DestroyInRange(10f, transform);

        if (pDashCounter <= 0f)
        {
            // resetDash returns to RUN, restores the saved constraints and recomputes base speed.
            resetDash();
			UpdateSpeed();
            pParticle.SetActive(false);

			Scripts.audioManager.StopSound(pPlayerSetting + "Attack");
        }

    }



    protected override void OnCollisionEnter(Collision aCollision)
    {

        if (aCollision.gameObject.layer == LayerMask.NameToLayer("Obstacles"))
        {
            //gets the current gameobject and splits its name for checking the obstacle name
            GameObject tCollidedObj = aCollision.gameObject;
            // The third underscore-separated part of the name is the obstacle type. A name with
            // fewer than two underscores makes tTag[2] throw IndexOutOfRangeException.
            string[] tTag = tCollidedObj.name.Split('_');

            //gets the name of the object
            string tCollidedObjName = tTag[2];
            if (tCollidedObjName == string.Empty)
                return;

            //gets the contact point
            ContactPoint tContact = aCollision.contacts[0];

            bool tIsTopCollision = false;
            bool tCanDestroy = true;
            bool tDoesDamage = false;

            // A normal with y of 0.7 or more, such as (0, 0.8, 0.6), is a hit on the obstacle's
            // top. A y of -0.7 or less is a hit from below and is ignored.
            if(tContact.normal.y >= 0.7)
            { // << check if the collision is from the top
                tIsTopCollision = true;
            }
            else if(tContact.normal.y <= -0.7)
            { //<< checks if the collision is from the bottom
                return;
            }


            // A top hit while pFallThrough is false keeps the obstacle. The strict > means a
            // normal y of exactly 0.7 still counts as top while leaving tCanDestroy true.
            if(tContact.normal.y > 0.7 && !pFallThrough)
            {
                tCanDestroy = false;
            }

            // On a side hit, a destroyable obstacle breaks if allowed. A non-destroyable one also
            // breaks, but it kills the character.
            if(!tIsTopCollision)
            {

                //if the game object can be destroyed
                if (Scripts.obstacleManager.isDestroyable(tCollidedObjName))
                {
                    if(tCanDestroy)
                        Scripts.obstacleManager.DestroyObstacle(tCollidedObj, tCollidedObjName);

                }
                else
                {

                    // if the player is on the ground or not, but cannot walk on object,
                    // the object still has to destroy.
                    Scripts.obstacleManager.DestroyObstacle(tCollidedObj, tCollidedObjName);
                    tDoesDamage = true;
                }
            }
            else if(tIsTopCollision)
            {
                // On a top hit, an obstacle that is not broken either supports the character if it
                // is walkable or kills it.
                if (Scripts.obstacleManager.isDestroyable(tCollidedObjName) && tCanDestroy)
                {
                    Scripts.obstacleManager.DestroyObstacle(tCollidedObj, tCollidedObjName);
                }
                else
                {
                    //If it is not destroyable, check if can walk on, otherwise damaged
                    if (Scripts.obstacleManager.isWalkable(tCollidedObjName))
                        return;
                    else
                        tDoesDamage = true;
                }
            }

            if (tDoesDamage)
            {
                pNextState = STATE.DIE;
                SwitchState();
            }
            else
            {
                // After a harmless hit, the last velocity is restored and the body is moved one
                // frame along it, so the collision does not slow the character.
                rigidbody.velocity = pPrevVelocity;
                transform.position = pPrevPosition + pPrevVelocity * (Time.deltaTime*1);
            }
        }

    }

    private void resetDash() {
        pDashEnabled = false;
        pNextState = STATE.RUN;
        SwitchState();
        UpdateSpeed();
        rigidbody.constraints = pPrefabContraint;
        pParticle.SetActive(false);

		Scripts.audioManager.StopSound(pPlayerSetting + "Attack");
    }





	public override void Reset()
	{
        DestroyMe();
	}

	public override void DestroyMe()
	{
		// Object.Destroy takes effect after the current frame, so the lines after destroying
		// gameObject still run.
		Loader.LoadParticle("Hit", transform);

		Object.Destroy(pWalkParticle);
		Object.Destroy(gameObject);
		Object.Destroy(pParticle);
        Object.Destroy(pShadowModel);

        pDestroyed = true;

        Scripts.cameraScript.ResetCameraShake();
	}

    public override void UpdateSpeed()
    {
        // Speed is always rebuilt from the base MaxSpeed. MaxSpeed 10 with multiplier 1.5 in CHILD
        // and vehicle speed 25 gives 40, which is clamped to 35.
        pMaxSpeed = pPlayerData["MaxSpeed"].f;

        if(pState == STATE.CHILD)
            pMaxSpeed *= pDashMultiply;

        pRunSpeed = pMaxSpeed + GameData.vehicleSpeed;

        if (pRunSpeed > 35f)
            pRunSpeed = 35f;

    }

}
