/*
 * Drives the player character as a state machine on top of the base player script. Update,
 * FixedUpdate and the overridden state handlers share fields such as pState, pNextState, pRunSpeed
 * and the rigidbody, and they route state changes through SwitchState, which prepares the target
 * state before committing pState. A dash is a CHILD sub-state whose remaining time lives in
 * cDeathState[0] and whose full length lives in cDeathState[1]. When that time runs out,
 * TriggerDashReset opens a slowdown window that Update uses to ease speed back before ResetDash
 * returns to running. Pepper pickups change material, trail, speed and invincibility until
 * pPepperCounter expires and resetFromPowerup undoes them.
 */
using UnityEngine;

public class RhinoScript : GenericPlayerScript
{
    /// <summary>
    /// Sub-states used while pState is STATE.CHILD. SwitchState's CHILD branch picks its setup from
    /// this value, and SpecificStateUpdater runs per-frame work only for DASH.
    /// </summary>
    protected enum CHILDSTATE {SIDEKICK, DASH, NONE, BOOST}
    protected CHILDSTATE pChildState = CHILDSTATE.NONE;
        
    /// <summary>
    /// One constant with three uses: the unicorn cool-down step, the invincibility granted after
    /// leaving a sidekick, and the multiplier on jump force for the first launch in IdleState (1.5
    /// × pJumpForce).
    /// </summary>
    private const float pMaxUnicornTimer = 1.5f;

    #region Variables

    /// <summary>
    /// Seconds left on the active pepper, set from the powerup's Timer entry on pickup. Update
    /// counts it down and calls resetFromPowerup once it drops below zero.
    /// </summary>
    float pPepperCounter = 0f;
    /// <summary>
    /// Countdown to the next material flip once the pepper is in its second half. It is reloaded
    /// from pPepperBlinkNormal, or from pPepperBlinkUltra in the last 20 percent of the timer.
    /// </summary>
    float pPepperBlink = 0.1f;
	float pPepperBlinkNormal = 0.15f;
	float pPepperBlinkFast = 0.09f;
	float pPepperBlinkUltra = 0.06f;

	/// <summary>
	/// Phase of the next blink: true flips to the normal material, false flips back to the pepper
	/// material. The value is toggled after every flip.
	/// </summary>
	bool pPepperBlinkBlue = true;

	
	/// <summary>
	/// Transform the body is snapped to every frame while a sidekick is active. ActivateSideKick
	/// sets it and DeActivateSideKick clears it.
	/// </summary>
	public Transform SideKickLink;

    /// <summary>
    /// Trail effect for whichever pepper is held. AcitvatePickup replaces it with the red, green or
    /// yellow prefab, so emission is always toggled through pRedPepperSystem whatever its colour.
    /// </summary>
    GameObject pRedPepperParticle;
    ParticleSystem pRedPepperSystem;
	
    /// <summary>
    /// True from the start of a dash until its timer runs out. DashState counts down and animates
    /// only while this is set.
    /// </summary>
    bool pDashUpdate = false;
    /// <summary>
    /// Marks that the one allowed dash extension has been used. After that, the next late press in
    /// HandleAction ends the dash, and FinishDash resets the dash only when this is set.
    /// </summary>
    bool pDashExtra = false;
    /// <summary>
    /// Seconds left in the post-dash slowdown. While it is above zero and the child state is still
    /// DASH, Update eases pDashSpeed from the dash speed down to pMaxSpeed.
    /// </summary>
    float pDashResetTime = 0f;
    /// <summary>
    /// Speed during the slowdown. TriggerDashReset seeds it with the dash top speed, and Update
    /// lowers it frame by frame.
    /// </summary>
    float pDashSpeed;
    float pDashDecrease;
    /// <summary>
    /// Gap between dash speed and normal max speed at the moment the slowdown starts. Update scales
    /// it by the fraction of the reset window still left.
    /// </summary>
    float pDashDiff;
    GameObject pDashParticle;
    /// <summary>
    /// Factor applied to the base MaxSpeed when a dash starts. It already includes the SuperDash
    /// upgrade multiplier when that upgrade is active.
    /// </summary>
    float pChargeMultiplier;
    /// <summary>
    /// Seconds added on top of the full dash length the one time a dash is extended.
    /// </summary>
    float pDashExtraMultiply = 0.5f;
    /// <summary>
    /// Cool-down before another dash may start. HandleAction refuses dashes while it is positive,
    /// and Update counts it down (only outside a slowdown) and shows the ChargeReady effect when it
    /// reaches zero.
    /// </summary>
    float pDashIgnore = 0.6f;

	float pMaxFallSpeed;

    Transform pHatTransform;
    GameObject pHatObject;

    /// <summary>
    /// Delay before the boost particle appears once a boost is active. It is reset to 0.75 after
    /// the particle is shown and again in ResetBoost.
    /// </summary>
    float pBoostParticleTimer = 0.75f;
    float pBoostSpeed;

    float pJumpBoost;

    /// <summary>
    /// pDoubleJump is granted by the upgrade in CheckUpgrades or by an extended dash in FinishDash.
    /// pJumpTwiceEnabled arms the mid-air jump path in HandleJump, and pJumpedTwice stops
    /// FinishDash from arming it again before landing; JumpState clears both on touchdown.
    /// </summary>
    bool pDoubleJump = false;
    bool pJumpedTwice = false;
    bool pJumpTwiceEnabled = false;
    
    
    /// <summary>
    /// Dashes started since the last grounded reset. HandleAction blocks new dashes once this
    /// reaches pMaxDashUnicorn, and JumpState gives one back every pMaxUnicornTimer seconds while
    /// capped. Example: two air dashes make it 2, and after 1.5 s still airborne it drops to 1, so
    /// one more dash is allowed.
    /// </summary>
    int pDashUnicorn = 0;
    int pMaxDashUnicorn = 2;
    float pUnicornTimer = pMaxUnicornTimer;

    GameObject pSupermanParticle;

    #endregion

    #region Basic Functions

    /// <summary>
    /// Loads settings, effects and upgrade values and places the player at the start location. The
    /// dash length and charge multiplier computed here are computed again in CheckUpgrades when the
    /// run starts, so both places must stay in step.
    /// </summary>
    protected override void SpecificInit()
    {
        // Sets the layer on the root and on every child, so colliders in the hierarchy all use the
        // Player layer.
        gameObject.layer = LayerMask.NameToLayer("Player");
        GameObjectExtensions.SetLayerRecursively(gameObject, LayerMask.NameToLayer("Player"));

		// Parents the audio manager to the player so its sounds move with the player.
		Scripts.audioManager.transform.parent = transform;
		Scripts.audioManager.transform.localPosition = new Vector3 (0f, 0f, 0f);
		
        pPlayerData = Data.Shared["PlayerSettings"].d[GameData.playerSetting].d;
        pPowerupData = Data.Shared["Powerup"].d;
        
        animation.wrapMode = WrapMode.Loop;
        
        GameObject lFace = GenericFunctionsScript.FindChild(gameObject, "RhinoFaceNormal");
        if (lFace != null)
        {
            Debug.Log(lFace.name);
        }
        else
        {
            Debug.Log("NO FACE FOUND");
        }
        
        pHeadTransform = lFace.transform;
        
        // loads all standard settings
        pJumpForce = pPlayerData["JumpForce"].f;
        pMaxSpeed = pPlayerData["MaxSpeed"].f;
        pWaitTimer[0] = pPlayerData["WaitTimer"].f;
        pWaitTimer[1] = pPlayerData["WaitTimer"].f;
        pDeathCounter[0] = pPlayerData["DeathCounter"].f;
        pDeathCounter[1] = pPlayerData["DeathCounter"].f;
		pDashExtraMultiply = pPlayerData["DashExtra"].f;
        
        // Index 0 is the running dash timer and index 1 is the full dash length. With DoubleDash
        // active the length is multiplied; for example, a DashCounter of 0.5 with Multiply 2 gives
        // a 1-second dash.
        cDeathState[0] = 0f;
        cDeathState[1] = pPlayerData["DashCounter"].f;
        if (Data.Shared["Upgrades"].d["DoubleDash"].d["Active"].b)
        {
            cDeathState[1] = cDeathState[1] * Data.Shared["Upgrades"].d["DoubleDash"].d["Multiply"].f;
        }
        
        pChargeMultiplier = pPlayerData["ChargeMultiplier"].f;
        if (Data.Shared["Upgrades"].d["SuperDash"].d["Active"].b)
        {
            pChargeMultiplier = pChargeMultiplier * Data.Shared["Upgrades"].d["SuperDash"].d["Multiply"].f;
        }
		
		pDashIgnore = pPlayerData["DashIgnore"].f;
        
        // start distance, this is used for detecting if the player is on the ground or not
        pConstRayCastDist = pRayCastDistance - pFloatDistance;
        
        // gets the godform gravity
        pGravityMagnitude = Physics.gravity.magnitude;
        
        // get the start location and set it
        pStartLocation = new Vector3(0f, 1.1f, 0f);
        
        pMaxFallSpeed = -Data.Shared["Powerup"].d["PepperYellow"].d["MaxFallSpeed"].f;
        
        pAnimation = "Idle";
        pNextAnimation = "Idle";
        
        pChangeFace = true;
        
        // load in the DashParticle
        pDashParticle = Loader.LoadGameObject("Shared", "Effects/ParticleDashEffect_Prefab");
        // The dash effect stays in the scene at all times and is hidden by shrinking it to 0.01.
        // SwitchState's DASH case scales it up, and each reset path shrinks it again.
        pDashParticle.transform.localScale = new Vector3 (0.01f, 0.01f, 0.01f);
        pDashParticle.transform.rotation = Quaternion.Euler (90, 0, 0);
        
        pDashParticle.transform.position = new Vector3 (0f, 0f, 0f);
		
		//load in the shadow model
        pShadowModel = Loader.LoadGameObject("Shared", "DefaultShadowModel_Prefab");
        pShadowModel.transform.position = transform.position;
        pShadowModel.layer = LayerMask.NameToLayer("Player");
        
        // load in the walk particle
        pWalkParticle = Loader.LoadGameObject("Shared", "Effects/ParticleSmokeWalk_Prefab");
        pWalkParticleSystem = pWalkParticle.transform.GetChild(0).particleSystem;
        
        // load in the chilli particle
        pRedPepperParticle = Loader.LoadGameObject("Shared", "Effects/ParticleSmokeWalkPepperRed_Prefab");
        pRedPepperSystem = pRedPepperParticle.transform.GetChild(0).particleSystem;
        // The pepper trail starts silent. TurnSpecificParticleOn and AcitvatePickup enable it
        // while a powerup is held.
        pRedPepperSystem.enableEmission = false;
        
        GameObject lHead = GenericFunctionsScript.FindChild(gameObject, "RhinoPlayer Head");
        if (lHead != null)
        {
            pHatTransform = lHead.transform;
        }
        
		// The boost effect is parented to the player and kept inactive. Update switches it on
		// after a delay during a boost, and ResetBoost hides it.
		pSupermanParticle = Loader.LoadGameObject("Shared", "Effects/ParticleSuperman_Prefab");
		pSupermanParticle.transform.parent = transform;
		pSupermanParticle.transform.localPosition = Vector3.zero;
		pSupermanParticle.transform.localRotation = Quaternion.Euler(0,0,0);
		pSupermanParticle.SetActive(false);
		
        animation.Play(pPlayerSetting + "Idle");
        
        transform.position = pStartLocation;
        // Remembers the prefab's constraints so ResetDash and DeActivateSideKick can restore them
        // after a dash or a double jump has changed them.
        pPrefabContraint = rigidbody.constraints;
        
		Scripts.interfaceScript.updateStarPieceLabel(GameData.player.starPieces.ToString());
    }

    /// <summary>
    /// Stops the ground trail. The pepper trail is turned off only while a powerup other than None
    /// is held.
    /// </summary>
    protected override void TurnSpecificParticleOff()
    {
        if (pWalkParticleSystem.enableEmission || pRedPepperSystem.enableEmission)
        {
            if (pPowerup != string.Empty && pPowerup != "None")
            {
                pRedPepperSystem.enableEmission = false;
            }
            pWalkParticleSystem.enableEmission = false;
        }
    }

    /// <summary>
    /// Shows one trail at a time. With a powerup, the pepper trail replaces the walking smoke;
    /// without one, the walking smoke is enabled.
    /// </summary>
    protected override void TurnSpecificParticleOn()
    {
        if (!pWalkParticleSystem.enableEmission || !pRedPepperSystem.enableEmission)
        {
            if (pPowerup != string.Empty && pPowerup != "None")
            {
                pRedPepperSystem.enableEmission = true;
                pWalkParticleSystem.enableEmission = false;
            }
            else
            {
                pWalkParticleSystem.enableEmission = true;
            }
        }
    }

    /// <summary>
    /// Silences and clears both trails and moves them to ground level at the start location, so no
    /// old particles appear after a restart.
    /// </summary>
    protected override void ResetSpecificParticle()
    {
        pWalkParticleSystem.enableEmission = false;
        pRedPepperSystem.enableEmission = false;
        
        pWalkParticleSystem.Clear();
        pWalkParticle.transform.position = new Vector3(pStartLocation.x, 0.05f, pStartLocation.z);
        
        pWalkParticleSystem.Clear();
        pRedPepperSystem.Clear();
        pRedPepperParticle.transform.position = new Vector3(pStartLocation.x, 0.05f, pStartLocation.z);
        pRedPepperSystem.Clear();
    }

    /// <summary>
    /// Per-frame hook for CHILD sub-states. Only DASH has work here; boost is handled in
    /// FixedUpdate and sidekick riding in Update.
    /// </summary>
    protected override void SpecificStateUpdater()
    {
        switch (pChildState)
        {
            case CHILDSTATE.NONE:
                break;
            case CHILDSTATE.DASH:
                DashState();
                break;
        }
    }
    #endregion

    #region Player States
    
    /// <summary>
    /// Waits pWaitTimer[0] seconds, reloaded from pWaitTimer[1], and then starts the run. It
    /// re-reads upgrades and either launches a boost or, with no boost, fires any gadget and throws
    /// the player forward at run speed and upward at 1.5 × pJumpForce.
    /// </summary>
    protected override void IdleState()
    {
        pWaitTimer[0] -= Time.deltaTime;
        if (pWaitTimer[0] <= 0f)
        {
            pWaitTimer[0] = pWaitTimer[1];
            
            pNextState = STATE.RUN;
            SwitchState();
            
            // Runs after the switch to RUN, so the upgraded dash length, charge multiplier and hat
            // are in place before the first dash can happen.
            CheckUpgrades();
            
            if (pBoostType != string.Empty)
            {
                ActivateBoost();
            }
            else
            {
                if (pGadgetObject)
                {
                    pGadgetScript.ActivateGadget();
                }
                rigidbody.velocity = new Vector3(pRunSpeed, pJumpForce * pMaxUnicornTimer, 0f);
            }
        }
    }

    /// <summary>
    /// The body counts as airborne when its vertical speed is outside ±0.05, but ground contact
    /// overrides that. Only a body that is both airborne and off the ground moves to JUMP.
    /// </summary>
    protected override void RunState()
    {
        pAirborne = rigidbody.velocity.y < -0.05f || rigidbody.velocity.y > 0.05f;
        if (pOnGround)
        {
            pAirborne = false;
            
            // While grounded, footsteps alternate right and left every 0.35 s. The Green pepper
            // uses its own step sounds, and the camera shakes on each step while pCameraShake is
            // on (set by the Green pepper).
            pFootStepTimer -= Time.deltaTime;
            if (pFootStepTimer <= 0f)
            {
				if (pPowerup == "Green")
				{
					if (pRightFootSound)
					{
						Scripts.audioManager.PlaySFX("Player/RhinoChiliPepperStepRight");
					}
					else
					{
						Scripts.audioManager.PlaySFX("Player/RhinoChiliPepperStepLeft");
					}
				}
				else
				{
					if (pRightFootSound)
					{
						Scripts.audioManager.PlaySFX("Player/RhinoStepRight");
					}
					else
					{
						Scripts.audioManager.PlaySFX("Player/RhinoStepLeft");
					}
				}
				
                pRightFootSound = !pRightFootSound;
                
                pFootStepTimer = 0.35f;

                if (pCameraShake)
                {
                    Scripts.cameraScript.AddCameraShake(new CameraShake("HulkRun"));
                }
            }
        }

        if (pAirborne && !pOnGround)
        {
            pNextState = STATE.JUMP;
            SwitchState();
        }
    }

    /// <summary>
    /// pJumpBoost is the window in which holding jump keeps lifting the player, and it runs down
    /// every frame. A landing counts only once pJumpIgnoreDamp is nearly spent, so the take-off
    /// frame is not taken for a landing.
    /// </summary>
    protected override void JumpState()
    {
        pJumpBoost -= Time.deltaTime;

        if (pOnGround && pJumpIgnoreDamp <= 0.01f)
        {
            pJumpTwiceEnabled = false;
            pJumpedTwice = false;
            pJumping = false;
            pJump = false;
            // Refills the hold window for the next jump.
            pJumpBoost = 0.2f;

            pNextState = STATE.RUN;
            SwitchState();

            pFootStepTimer = 0f;

            // A sidekick-linked landing uses the landing sound for the player setting; otherwise
            // it uses pRhino's sound.
            if (SideKickActive)
            {
                Scripts.audioManager.PlaySFX("Player/" + pPlayerSetting + "Land");
            }
            else
            {
                Scripts.audioManager.PlaySFX("Player/" + pRhino + "Land");
            }

            Loader.LoadParticle("LandDustSmall", transform);
            if (pCameraShake)
            {
                Scripts.cameraScript.AddCameraShake(new CameraShake("HulkRun"));
            }
			
			// Touching down clears the dash budget and restarts its cool-down timer.
			pDashUnicorn = 0;
			pUnicornTimer = pMaxUnicornTimer;
        }
		
		// While the dash budget is exhausted in the air, one dash is returned every
		// pMaxUnicornTimer seconds (1.5 s).
		if(pDashUnicorn >= pMaxDashUnicorn)
		{
			pUnicornTimer -= Time.deltaTime;
			if(pUnicornTimer <= 0f)
			{
				pUnicornTimer = pMaxUnicornTimer;
				pDashUnicorn --;
			}
		}
    }

    protected override void WingsState()
    {
        pWingsCounter -= Time.deltaTime;
        if (pWingsCounter < 0f)
        {
            pWingsCounter = 0.35f;
            pNextState = STATE.JUMP;
            SwitchState();
        }
    }

    #endregion

    #region Functionality

    /// <summary>
    /// Handles a jump press. During a boost it lifts the body at half jump force, but not above
    /// height 8. Otherwise there are three paths: continuing a held jump while pJumpBoost lasts, a
    /// mid-air second jump when the double jump is armed, and a normal jump.
    /// </summary>
    protected override void HandleJump()
    {
        if (pBoostActive)
        {
            if (rigidbody.position.y > 8f)
            {
                return;
            }
            rigidbody.velocity = new Vector3(rigidbody.velocity.x,  pJumpForce * 0.5f, rigidbody.velocity.z);
        }
        else
        {
            // Keeps applying full jump velocity while the button is held and the hold window is
            // open, so a longer press gives a higher jump.
            if (!pOnGround && pJumping && pPlayer.pUpdateJump && pPlayer.pPrevJump && pJumpBoost > 0f)
            {
                rigidbody.velocity = new Vector3(pRunSpeed, pJumpForce, rigidbody.velocity.z);
            }
            else if (!pOnGround && (pOnGround || SideKickActive || pState != STATE.CHILD) || pJump || !pAbleToJump || rigidbody.position.y > 7f)
            {
                if (pDoubleJump && pJumpTwiceEnabled)
                {
                    if (rigidbody.position.y < 7f)
                    {
                        // Jumping cancels a running dash or its slowdown. Otherwise the dash's
                        // frozen Y axis and raised speed would carry into the jump.
                        if (pDashResetTime > 0f)
                        {
                            ResetDash();
                        }

                        if (pChildState == CHILDSTATE.DASH)
                        {
                            ResetDash();
                        }

                        pJump = false;
                        if (pOnGround && pJumpIgnoreDamp <= 0f)
                        {
                            pJumping = false;
                        }
                        
                        if (!pJumping)
                        {
                            pJumping = true;

                            rigidbody.velocity = new Vector3(pRunSpeed, pJumpForce, rigidbody.velocity.z);
                            // A pJumpIgnoreDamp of 0.4 keeps JumpState from treating the take-off
                            // frame as a landing.
                            pJumpIgnoreDamp = 0.4f;
                            pNextState = STATE.JUMP;
                            SwitchState();
                            pJumpBoost = 0.3f;

                            Scripts.audioManager.PlaySFX("Player/RhinoJump");

                            Loader.LoadParticle("ChargeReady", pHatTransform, pHatTransform);
                            // A double jump clears the dash cool-down, so a dash is ready straight
                            // away in the air.
                            pDashIgnore = 0f;

                            // Unfreezes Y, which a dash freezes, while keeping the body in its
                            // lane and upright.
                            rigidbody.constraints = RigidbodyConstraints.FreezePositionZ |
                                RigidbodyConstraints.FreezeRotation;
                        }
                    }
                }
            }
            else
            {
                // Normal jump. It needs pJumpIgnoreDamp to have run out, so presses during the
                // previous take-off are ignored.
                pJump = true;
                if (pJump && pJumpIgnoreDamp <= 0f)
                {
                    if (pDashResetTime > 0f)
                    {
                        ResetDash();
                    }

                    if (pChildState == CHILDSTATE.DASH)
                    {
                        ResetDash();
                    }

                    pJump = false;
                    if (pOnGround && pJumpIgnoreDamp <= 0f)
                    {
                        pJumping = false;
                    }

                    if (!pJumping)
                    {
                        pJumping = true;

                        rigidbody.velocity = new Vector3(pRunSpeed, pJumpForce, rigidbody.velocity.z);
                        pJumpIgnoreDamp = 0.4f;
                        pNextState = STATE.JUMP;
                        SwitchState();
                        pJumpBoost = 0.3f;

                        Scripts.audioManager.PlaySFX("Player/RhinoJump");

                        // ChargeReady is shown only if a cool-down was still running, because
                        // clearing pDashIgnore below makes the dash ready.
                        if (pDashIgnore > 0f)
                        {
                            Loader.LoadParticle("ChargeReady", pHatTransform, pHatTransform);
                        }

                        pDashIgnore = 0f;
						
						// A jump from the ground also refills the dash budget.
						if (pOnGround)
						{
							pDashUnicorn = 0;
							pUnicornTimer = pMaxUnicornTimer;
						}
                    }
                }
            }
        }
    }

    #endregion

    #region Death

    /// <summary>
    /// Disables collisions and waits pDeathCounter[0] seconds of the death fall before switching to
    /// DEATH, where the level is ended.
    /// </summary>
    protected override void DieState()
    {
        pAlive = false;
        collider.enabled = false;

        pDeathCounter[0] -= Time.deltaTime;
        if (pDeathCounter[0] < 0f)
        {
            pNextState = STATE.DEATH;
            SwitchState();
        }
    }

    #endregion

    #region Child

    /// <summary>
    /// Runs while a dash is live. It counts the dash timer down, keeps the dash effect on the
    /// player, spins its first child by the remaining time and flickers its height between 0.62 and
    /// 1.37. When the timer reaches zero, the slowdown begins.
    /// </summary>
    protected void DashState()
    {
        if (pDashUpdate)
        {
            cDeathState[0] -= Time.deltaTime;
            pDashParticle.transform.position = transform.position;
            pDashParticle.transform.GetChild(0).transform.Rotate(Vector3.up, cDeathState[0]);

            // Under Green the effect keeps the 3× scale that SwitchState gave it.
            if (pPowerup != "Green")
            {
                pDashParticle.transform.localScale = Vector3.one;
            }
            float lPepperFactor = Random.Range(0.01f, 0.76f);
            pDashParticle.transform.GetChild(0).transform.localScale = new Vector3(1f, 1.38f - lPepperFactor, 1f);

            if (cDeathState[0] <= 0f)
            {
                TriggerDashReset();
            }
        }
    }

    /// <summary>
    /// Starts the slowdown. The dash top speed becomes pDashSpeed, pMaxSpeed is rebuilt from the
    /// base value (times the pepper multiplier for Red or Green), and the gap is stored for Update.
    /// Example: a dash speed of 30, a normal speed of 15 and a DashReset of 0.5 give a pDashDiff of
    /// 15; with 0.25 s left, Update sets 15 + 15 × 0.5 = 22.5.
    /// </summary>
    void TriggerDashReset()
    {
        pDashSpeed = pMaxSpeed;
        pMaxSpeed = pPlayerData["MaxSpeed"].f;
        
        // if the player has a powerup, speedmultiplier is calculated in the runspeed
        if(pPowerup == "Red" || pPowerup == "Green")
        {
               pMaxSpeed = pMaxSpeed * pPowerupData[pPowerupSetting].d["MaxSpeedMultiplier"].f;
        }

        // Clearing pDashUpdate stops DashState, while pChildState stays DASH so that Update's
        // slowdown block takes over.
        pDashUpdate = false;
        pDashResetTime = (float)pPlayerData["DashReset"].f;
        float lResetFrames = pDashResetTime / Time.deltaTime;
        pDashDecrease = (pDashSpeed - pMaxSpeed) / lResetFrames;
        pDashDiff = pDashSpeed - pMaxSpeed;
    }

    /// <summary>
    /// Ends a dash or its slowdown and returns to RUN. pChildState is set to NONE before
    /// SwitchState so the DASH setup does not run again. It also restores the prefab constraints,
    /// silences the dash sound and pepper trail, hides the dash effect, recomputes speeds from the
    /// base value plus the pepper multiplier and world speed, and restores the DashIgnore
    /// cool-down.
    /// </summary>
    void ResetDash()
    {
        pAbleAction = true;
        cDeathState[0] = 0f;
        pDashExtra = false;
        pChildState = CHILDSTATE.NONE;
        
        pNextState = STATE.RUN;
        pInvincibleCounter = 0.25f;
        SwitchState();
        
        rigidbody.constraints = pPrefabContraint;
        
        pRedPepperSystem.enableEmission = false;
        
        pDashSpeed = pMaxSpeed;
        pMaxSpeed = pPlayerData["MaxSpeed"].f;
        
        // if the player has a powerup, speedmultiplier is calculated in the runspeed
		
		if (pPowerupSetting == "Green")
		{
			pInvincibleCounter = pPepperCounter;
		}
		
		// Any named pepper setting keeps pDestoryAll on after the dash; only an empty setting or
		// None turns it off.
		if (pPowerupSetting == string.Empty || pPowerupSetting == "none" || pPowerupSetting == "None")
		{
			pDestoryAll = false;
		}
		else
		{
			pDestoryAll = true;
		}
		
        if(pPowerup == "Red" || pPowerup == "Green")
        {
            pMaxSpeed = pMaxSpeed * pPowerupData[pPowerupSetting].d["MaxSpeedMultiplier"].f;
        }
        
        // Run speed is max speed plus the shared world speed in GameData.movementSpeed.
        pRunSpeed = pMaxSpeed + GameData.movementSpeed;
		
        pDashParticle.transform.localScale = new Vector3 (0.01f, 0.01f, 0.01f);
        
        pDashResetTime = 0f;
        pDashIgnore = (float)pPlayerData["DashIgnore"].f;
        
        Scripts.audioManager.StopSound("RhinoDashing");
		
		pInvincibleCounter = 0.3f;
		
		// A small upward nudge at run speed keeps the body moving after the frozen-Y dash. It is
		// skipped when the body is kinematic or pPlayer.pUpdateJump is set.
		if (!rigidbody.isKinematic && !pPlayer.pUpdateJump)
        {
            rigidbody.velocity = new Vector3(pRunSpeed, 0.3f, 0f);
        }
		
		// Ending a dash on the ground refills the dash budget; in the air the count stays, so the
		// cap still applies.
		if (pOnGround)
		{
			pDashUnicorn = 0;
		}
    }
    
    void ResetDashJump()
    {
        pAbleAction = true;
        cDeathState[0] = 0f;
        pDashResetTime = 0f;
        pDashIgnore = 0f;
        pDashExtra = false;
        
		
        pRedPepperSystem.enableEmission = false;
		
		pMaxSpeed = pPlayerData["MaxSpeed"].f;
		pRunSpeed = pMaxSpeed + GameData.movementSpeed;
		
        pDashParticle.transform.localScale = new Vector3 (0.01f, 0.01f, 0.01f);

		Scripts.audioManager.StopSound("RhinoDashing");

		
		pChildState = CHILDSTATE.NONE;
		
		pState = STATE.RUN;
        
        rigidbody.constraints = pPrefabContraint;

    }

    /// <summary>
    /// Called when the dash input ends. It arms one mid-air second jump per airborne spell if the
    /// player has double jump, and stops any held jump by zeroing pJumpBoost. If the dash had been
    /// extended, it ends the dash now, and ending it in the air also grants double jump.
    /// </summary>
    public override void FinishDash()
    {
        if (pBoostActive)
        {
            pJumping = false;
        }
        
        if (pDoubleJump && !pJumpedTwice)
        {
            pJumpTwiceEnabled = true;
            pJumpedTwice = true;
            pJumping = false;
        }
        
        pJumpBoost = 0f;
        
        if (pDashExtra)
        {
            if (!pOnGround)
            {
                pDoubleJump = true;
                pJumpTwiceEnabled = true;
            }
            ResetDash();
        }
    }

    /// <summary>
    /// Action press. During a boost it dives at a quarter of jump force, or ends the boost at
    /// ground level. Otherwise it starts a dash, or during a running dash either extends it once or
    /// ends it.
    /// </summary>
    protected override void HandleAction()
    {
        if (pBoostActive)
        {
            // check if the player is close enough to the ground
            if (rigidbody.position.y < 0.01f)
            {
                pPlayer.ResetBoost();
            }
            else
            {
                pJumping = true;
                rigidbody.velocity = new Vector3(rigidbody.velocity.x, -(pJumpForce * 0.25f), rigidbody.velocity.z);
            }
        }
        else 
        {
			if (pDashUnicorn >= pMaxDashUnicorn)
			{
				return;
			}
			
            // No dash while idle, dying, dead or during the cool-down.
            if (pState == STATE.IDLE || pState == STATE.DIE || pState == STATE.DEATH || pDashIgnore > 0f)
            {
                return;
            }

            // A dash is already running: its timer is positive, or it is zero but the player is
            // still in the CHILD state.
            if (cDeathState[0] > 0f || (cDeathState[0] <= 0f && pState == STATE.CHILD))
            {
                // A press matters only when the remaining time would expire this frame. The first
                // such press refills the timer to the full length plus pDashExtraMultiply, for
                // example 0.5 + 0.5 = 1 s. The second sets a 2-second cool-down and starts the
                // slowdown.
                if (cDeathState[0] - Time.deltaTime <= 0f && !pDashExtra)
                {
                    pDashExtra = true;
                    cDeathState[0] = cDeathState[1] + pDashExtraMultiply;
                }
                else if (cDeathState[0] - Time.deltaTime <= 0f && pDashExtra)
                {
					pDashIgnore = 2f;
                    TriggerDashReset();
                }
            }
            else
            {
				// Starting a dash counts toward the budget. SwitchState's DASH case then loads the
				// timer, raises the speed and freezes Y.
				pDashUnicorn ++;
                pDashUpdate = true;
                pNextState = STATE.CHILD;
                pChildState = CHILDSTATE.DASH;
                SwitchState();
                
                if (pPowerup == string.Empty || pPowerup == "none" || pPowerup == "None")
                {
                    Scripts.audioManager.PlaySFX("Player/RhinoDash");
                }
                else
                {
                    Scripts.audioManager.PlaySFX("Player/RhinoRoarPepper");
                }
                Scripts.audioManager.PlaySFX("Player/RhinoDashing");
                
                Scripts.cameraScript.AddCameraShake(new CameraShake("RhinoDash"));
				// Shifts the camera 2 units back along X while dashing.
				Scripts.cameraScript.addMoveOffset(new Vector3(-2f, 0, 0), true);
            }
        }
    }

    #endregion

    #region Powerups

    /// <summary>
    /// Keeps the pepper trail under the player after the base class updates its own particles.
    /// </summary>
    protected override void UpdateParticle()
    {
        base.UpdateParticle();
        pRedPepperParticle.transform.position = transform.position;
    }

    /// <summary>
    /// The single place where state changes happen. It refuses to leave DIE except for DEATH, and
    /// DEATH except for IDLE. It then runs the setup for pNextState, commits pState and starts the
    /// animation blend. Callers must set pNextState, and pChildState for CHILD, before calling.
    /// lTime is the cross-fade length, cut to 0.005 for a dash.
    /// </summary>
    protected override void SwitchState()
    {
        float lTime = 0.15f;

        if (pState == STATE.DIE && pNextState != STATE.DEATH)
        {
            return;
        }
        if (pState == STATE.DEATH && pNextState != STATE.IDLE)
        {
            return;
        }
        
        // sets the material state back to normal
        if (!pMaterialChange && pPowerup == string.Empty)
        {
            pMaterial = MaterialState.NORMAL;
            materialChange(pMaterial);
        }
        
        // does things depending on wich state the player is switching to
        switch (pNextState)
        {
            case STATE.IDLE:
                pNextAnimation = "Idle";
                changeFace("Normal");
                break;
            case STATE.RUN:
                pNextAnimation = "Walk";
                changeFace("Normal");
				if (pOnGround && pJump)
                {
                    pJump = false;
                }
                break;
            case STATE.JUMP:
                changeFace("LongJump");
                pNextAnimation = "Jump";
                break;
            case STATE.CHILD:
                switch (pChildState)
                {
                    case CHILDSTATE.NONE:
                        break;
                    case CHILDSTATE.BOOST:
                        changeFace("DashCharge");
                        pNextAnimation = ("Superman");
                        // Boost launch: forward at boost speed and upward at jump force plus 5.
                        rigidbody.velocity = new Vector3(pBoostSpeed, pJumpForce + 5, 0f);
                        break;
                    case CHILDSTATE.SIDEKICK:
                        // Entering a sidekick first ends any dash. It then makes the body
                        // kinematic and gravity-free, because Update snaps it to SideKickLink
                        // every frame.
                        ResetDash();
                        
                        if (!rigidbody.isKinematic)
                        {
                            rigidbody.velocity = new Vector3 (0f, 0f, 0f);
                        }
                        rigidbody.isKinematic = true;
                        rigidbody.useGravity = false;
                        changeFace("Happy");

                        // Flying sidekicks use the Fly clip and ground ones use Run. A setting not
                        // listed here leaves pNextAnimation unchanged.
                        switch (pPlayer.SideKickSetting)
                        {
                            case "Rex":
                                pNextAnimation = (pPlayer.SideKickSetting + "Run");
                                break;
                            case "Flamingo":
                                pNextAnimation = (pPlayer.SideKickSetting + "Run");
                                break;
                            case "Hippo":
                                pNextAnimation = (pPlayer.SideKickSetting + "Run");
                                break;
                            case "Dragon":
                                pNextAnimation = (pPlayer.SideKickSetting + "Fly");
                                break;
                            case "Jeep":
                                pNextAnimation = (pPlayer.SideKickSetting + "Run");
                                break;
                            case "Rocket":
                                pNextAnimation = (pPlayer.SideKickSetting + "Fly");
                                break;
                            case "Unicycle":
                                pNextAnimation = (pPlayer.SideKickSetting + "Run");
                                break;
                            case "Balloons":
                                pNextAnimation = (pPlayer.SideKickSetting + "Fly");
                                break;
                        }

                        break;
                    case CHILDSTATE.DASH:
                        // Dash setup: speed becomes base MaxSpeed × pChargeMultiplier plus world
                        // speed, for example 15 × 2 + 1 = 31. Y is frozen so the dash stays level,
                        // and the timer is loaded with the full dash length.
                        pInvincible = true;
                        lTime = 0.005f;
                        pDashParticle.transform.localScale = new Vector3 (1.01f, 1.01f, 1.01f);
                        if (pPowerup == "Green")
                        {
                            pDashParticle.transform.localScale = new Vector3(3.0f, 3.0f, 3.0f);
                        }
                        pDashParticle.transform.rotation = Quaternion.Euler (0f, 270f, 0f);
                        changeFace("Dash");
                        pNextAnimation = "Dash";
                        cDeathState[0] = cDeathState[1];
                        pDashResetTime = 0f;
                        rigidbody.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ |
                            RigidbodyConstraints.FreezeRotation;
                        pMaxSpeed = pPlayerData["MaxSpeed"].f;
                        pMaxSpeed = pMaxSpeed * pChargeMultiplier;
                        pRunSpeed = pMaxSpeed + GameData.movementSpeed;
                        TurnSpecificParticleOn();
                        pWalkParticleSystem.enableEmission = false;
                        pDashSpeed = 0f;
                        pDestoryAll = true;
                        break;
                }
                break;
            case STATE.DIE:
                // With Wings equipped, death becomes a second try and the gadget is used either
                // way. When isUseable reports false, the gadget is also reset and dropped.
                if (pPlayer.pGadgetSetting == "Wings")
                {
                    if (pGadgetScript.isUseable())
                    {
                        pGadgetScript.UseGadget();
                        GameData.player.playerScript.SecondTry();
                        pInvincibleCounter = 0.25f;
                        // Returning skips the commit at the end, so SecondTry's state setup is
                        // what remains.
                        return;
                    }
                    else
                    {
                        pGadgetScript.UseGadget();
                        GameData.player.playerScript.SecondTry();
                        GameData.player.playerScript.ResetGadget();
                        pInvincibleCounter = 0.25f;
                        pGadgetScript = null;
                        return;
                    }
                }
                else
                {
                    Scripts.audioManager.StopSound("RhinoDashing");
                    
                    // Collisions go off and the body moves to the Enemy layer below, so the
                    // falling body no longer counts as the player.
                    collider.enabled = false;
                    if (pPlayer.pGadgetSetting != string.Empty && pPlayer.pGadgetSetting != "none")
                    {
                        pGadgetScript.DeActivateGadget();
                    }
                    
                    Loader.LoadParticle("Hit", transform);

                    changeFace("Death");
                    pNextAnimation = "Death";
                    pDashResetTime = 0f;
                    rigidbody.velocity = new Vector3(0f, 0f, 0f);
                    rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
                    // Tumbles the body back, up and toward the camera. The higher the player
                    // already is, the less upward speed it gets.
                    rigidbody.velocity = new Vector3(5f, (pJumpForce +7f) - rigidbody.position.y, -10f);
                    
                    transform.rotation = Quaternion.Euler(300f, 300f, 0f);
                    
                    pDashParticle.transform.localScale = new Vector3 (0.01f, 0.01f, 0.01f);

                    pDashIgnore = (float)pPlayerData["DashIgnore"].f;
                    
                    // All sound effects are muted before the death sound plays, and the ambient
                    // jungle loop is set to zero volume.
                    Scripts.audioManager.MuteSFX(true);
                    Scripts.cameraScript.deathMovement();
                    Scripts.audioManager.PlaySFX("Player/RhinoDeath");
                    
                    gameObject.layer = LayerMask.NameToLayer("Enemy");
                    GameObjectExtensions.SetLayerRecursively(gameObject, LayerMask.NameToLayer("Enemy"));

                    Scripts.audioManager.PlayMusic("RhinoDown", Data.Shared["Misc"].d["MusicVolume"].f);

                    AudioSource lSound = Scripts.audioManager.GetSound("Jungle");
                    if (lSound)
                    {
                        lSound.volume = 0f;
                    }
                }
                break;
            case STATE.DEATH:
                collider.enabled = true;
                changeFace("Death");

                // Reaching DEATH ends the level and stops input.
                Scripts.levelScript.LevelComplete();
                pPlayAble = false;
                break;
        }

        // Any jump flag left over is cleared while in DASH, so HandleJump starts fresh after the
        // dash.
        if (pChildState == CHILDSTATE.DASH)
        {
            if (pJumping)
            {
                pJumping = false;
            }
        }

        pState = pNextState;
        SetNextAnimation(lTime);
        
        // after switching. if the material has been set to a change this does it
        if (pMaterialChange)
        {
            materialChange(pMaterial);
        }
    }

    /// <summary>
    /// Revives after a Wings death. It ends any dash, clears obstacles within 30 units, lifts the
    /// body to height 11 and enters WINGS; WingsState turns this into JUMP once pWingsCounter runs
    /// out.
    /// </summary>
    public override void SecondTry()
    {
        ResetDash();
        Scripts.obstacleManager.DestroyInRange(30f);
        transform.position = new Vector3(transform.position.x, 11f, transform.position.z);
        pState = STATE.WINGS;
        pNextState = STATE.RUN;
        Scripts.interfaceScript.QuickWhiteFade();
		pDashUnicorn = 0;
		pUnicornTimer = pMaxUnicornTimer;
    }

    /// <summary>
    /// Does nothing while paused. With a sidekick, the body only follows SideKickLink, lowered by
    /// 0.8 for Balloons and turned with it for Unicycle. Otherwise the base update runs, followed
    /// by pepper timing, the boost effect delay, the dash cool-down and the dash slowdown.
    /// </summary>
    protected override void Update()
    {

        if (Data.pause)
        {
            return;
        }

        if (SideKickActive)
        {
            transform.position = SideKickLink.position;
            if (pPlayer.SideKickSetting == "Balloons")
            {
                transform.position = new Vector3(transform.position.x, transform.position.y - 0.8f, transform.position.z);
            }
            else if (pPlayer.SideKickSetting == "Unicycle")
            {
                transform.rotation = Quaternion.Euler(0f, SideKickLink.eulerAngles.y + 90, 0f);
            }
        }
        else
        {
            base.Update();
            if (!pPlayAble || !GameData.updateGame)
            {
                return;
            }
            
            
            // checks if the starpepper was activated if so it counts down
            if (pPowerup != string.Empty && pPowerup != "None")
            {
                // updates the material to let it sound exhausted
                if (pPepperCounter <= Data.Shared["Powerup"].d[pPowerupSetting].d["Timer"].f * 0.5f)
                {
                    pPepperBlink -= Time.deltaTime;

                    if (pPepperBlink < 0f)
                    {
                        if (pPepperBlinkBlue)
                        {
                            materialChange(MaterialState.NORMAL);
                            // The exhaust sound starts only if it is not already playing.
                            if (Scripts.audioManager.GetSound("Interface/PepperExhaust") == null)
                            {
                                Scripts.audioManager.PlaySFX("Interface/PepperExhaust");
                            }
                        }
                        else
                        {
                            if (pPowerupSetting == "PepperRed")
                            {
                                materialChange(MaterialState.BERSERK);
                            }
                            if (pPowerupSetting == "PepperGreen")
                            {
                                materialChange(MaterialState.HULK);
                            }
                            if (pPowerupSetting == "PepperYellow")
                            {
                                materialChange(MaterialState.STAR);
                            }
                        }

                        pPepperBlinkBlue = !pPepperBlinkBlue;
                        pPepperBlink = pPepperBlinkNormal;

                        if (pPepperCounter <= Data.Shared["Powerup"].d[pPowerupSetting].d["Timer"].f * 0.2f)
                        {
                            pPepperBlink = pPepperBlinkUltra;
                        }
                    }
                }

                pPepperCounter -= Time.deltaTime;
                if (pPepperCounter < 0f)
                {
                    resetFromPowerup();
                }
            }

            // The boost effect appears 0.75 s after a boost becomes active.
            if (pBoostActive && !pSupermanParticle.activeSelf)
            {
				pBoostParticleTimer -= Time.deltaTime;
				if (pBoostParticleTimer < 0f)
				{
					pSupermanParticle.SetActive(true);
					pBoostParticleTimer = 0.75f;
				}
            }
            
            // updates the dasignore and changes particle
            if (pDashIgnore > 0f && pDashResetTime <= 0f)
            {
                // updates the dash ignore
                pDashIgnore -= Time.deltaTime;

                // if the ignore timer is otherwise done react the charge ready particle
                if (pDashIgnore <= 0f)
                {
                    Loader.LoadParticle("ChargeReady", pHatTransform, pHatTransform);
                }
            }
            
            // does changes if the dash is still in place
            if (pDashResetTime > 0f && (pChildState == CHILDSTATE.DASH))
            {
                // value used to desribe how much veloticty xou need to lose per frame
                float lMultiplyFactor = pDashResetTime / pPlayerData["DashReset"].f;

                // based upon the maximum velocity lost you multiply it with the value of that frame and you get the exact velocity loss in that frame
                float lDecreaseFrame = pDashDiff * lMultiplyFactor;

                // updates the dash reset time
                pDashResetTime -= Time.deltaTime;

                // updates the player
                pDashSpeed = pMaxSpeed + lDecreaseFrame;
                pRunSpeed = pDashSpeed + GameData.movementSpeed;

                // updates the particle
                pDashParticle.transform.position = transform.position;
                pDashParticle.transform.GetChild(0).transform.Rotate(Vector3.up, pDashSpeed);
                pDashParticle.transform.localScale = new Vector3 (1f, 1f, 1f);
                if (pPowerup == "Green")
                {
                    pDashParticle.transform.localScale = new Vector3(3f, 3f, 3f);
                }
                else
                {
                    pDashParticle.transform.localScale = new Vector3 (1f, 1f, 1f);
                }
                // The effect's height shrinks with the slowdown as 1.5 × remaining time + 0.35;
                // for example, 0.5 s left gives 1.1. It is doubled under Green.
                float lHeight = 1f * pDashResetTime + (pDashResetTime / 2) + 0.35f;
                if (pPowerup == "Green")
                {
                    lHeight = lHeight * 2;
                }
                pDashParticle.transform.GetChild(0).transform.localScale = new Vector3(1f, lHeight, 1f);

                // When the window closes, ResetDash returns to RUN.
                if (pDashResetTime < 0f)
                {
                    ResetDash();
                }
            }
        }
    }

    /// <summary>
    /// In BOOST the base physics is bypassed. Level or falling flight is held at a slight 0.3 climb
    /// unless a dive is in progress, and a dive is forced to half jump force downward. The shadow
    /// stays on the ground under the body. In DIE the fall is capped at 8 units per second before
    /// the base update runs.
    /// </summary>
    protected override void FixedUpdate()
    {
        if (pState == STATE.CHILD && pChildState == CHILDSTATE.BOOST)
        {
            if (rigidbody.velocity.y <= 0f && !pJumping)
            {
                rigidbody.velocity = new Vector3(pBoostSpeed, 0.3f, rigidbody.velocity.z);
            }
            else if (rigidbody.velocity.y <= -(pJumpForce * 0.25f))
            {
                rigidbody.velocity = new Vector3(pBoostSpeed, -(pJumpForce * 0.5f), rigidbody.velocity.z);
            }
            pPlayAble = true;
            pShadowModel.transform.position = new Vector3(transform.position.x, 0.05f, transform.position.z);
        }
        else if (pState == STATE.DIE)
        {
            if (rigidbody.velocity.y < -8f)
            {
                rigidbody.velocity = new Vector3(rigidbody.velocity.x, -8f, rigidbody.velocity.z);
            }
            base.FixedUpdate();
        }
        else
        {
            base.FixedUpdate();
        }
    }

    #endregion
    
    #region Powerup

    /// <summary>
    /// Undoes every pepper effect. It stores the setting in pLastPowerup and restores material,
    /// face, trails, jump force, speed and scale. It also stops the pepper music, restores the
    /// jungle volume, resets the dash materials and grants 0.5 s of invincibility.
    /// </summary>
    public override void resetFromPowerup()
    {
        pDestoryAll = false;
        
        pPowerup = string.Empty;
        pLastPowerup = pPowerupSetting;
        pPowerupSetting = string.Empty;
        
        // sets it back to normal
        pMaterial = MaterialState.NORMAL;

        materialChange(pMaterial);
        
        pChangeFace = true;
        changeFace("Normal");
        
        pRedPepperSystem.enableEmission = false;
        pWalkParticleSystem.Clear();
		pWalkParticleSystem.enableEmission = true;
        
        // Reset speed values
        pJumpForce = pPlayerData["JumpForce"].f;
        pMaxSpeed = pPlayerData["MaxSpeed"].f;
        pRunSpeed = pMaxSpeed + GameData.movementSpeed;
        
        pCameraShake = false;
        
        // resets shared variables
        pPlayer.ResetPowerup();
        
        transform.localScale = new Vector3(1f, 1f, 1f);

        pInvincibleCounter = 0.5f;
        
        Scripts.audioManager.StopSound("RhinoChiliPepper");
		AudioSource lSound = Scripts.audioManager.GetSound("Jungle");
		if (lSound)
		{
			lSound.volume = Data.Shared["Misc"].d["MusicVolume"].f;
		}
		
		pDashParticle.transform.GetChild(0).renderer.renderer.material = Loader.LoadMaterial("Shared", "Effects/Dash_Material");
		pDashParticle.transform.GetChild(1).renderer.renderer.material = Loader.LoadMaterial("Shared", "Effects/Dash_Material");
    }

    /// <summary>
    /// Restart: clears any powerup and gadget, the dash budget and dash timers, restores layers and
    /// speeds, sets the shared world speed back to 1 and ends any boost before the base reset.
    /// pNextState is left as IDLE.
    /// </summary>
    public override void Reset()
    {
        // resets from any powerup
        if (pPowerup != string.Empty)
        {
            resetFromPowerup();
        }

        // resets the gadget
        if (GameData.gadgetSetting != "none")
        {
            pPlayer.ResetGadget();
        }

		pDashUnicorn = 0;
		pUnicornTimer = pMaxUnicornTimer;
        
        // resets all the player variables
        pPlayer.ResetPowerup();
        
        cDeathState[0] = 0f;
        
        // default childstate
        pChildState = CHILDSTATE.NONE;
        
        // default nextstate and state
        pNextState = STATE.IDLE;
        pState = STATE.RUN;

        pAbleAction = true;

        pDashParticle.transform.localScale = new Vector3 (0.01f, 0.01f, 0.01f);
        pDashIgnore = 0f;
        
        pJumpForce = pPlayerData["JumpForce"].f;
        pMaxSpeed = pPlayerData["MaxSpeed"].f;
        pRunSpeed = pMaxSpeed;
        GameData.movementSpeed = 1f;
        
        gameObject.layer = LayerMask.NameToLayer("Player");
        GameObjectExtensions.SetLayerRecursively(gameObject, LayerMask.NameToLayer("Player"));

        pBoostActive = false;
        pBoostType = string.Empty;
        
        base.Reset();
    }


    /// <summary>
    /// Applies a pepper by colour. Each colour sets its material, locks the face, loads the timer,
    /// grants invincibility 0.1 s longer than the timer, and rebuilds the trail from its own
    /// prefab. Red adds a speed multiplier; Green adds speed, jump force, a 3× body scale and
    /// camera shake; Yellow leaves speeds alone. After the switch every call, even with an unknown
    /// colour, clears sidekicks and starts the pepper music.
    /// </summary>
    public override void AcitvatePickup(string aPowerup, string aSetting)
    {
        switch (aPowerup)
        {
            case "Red":

                // sets the right powerup and setting
                pPowerup = aPowerup;
                pPowerupSetting = aSetting;
                
                // sets the facealbe values for a flame in the eye
                pMaterialChange = true;
                pMaterial = MaterialState.BERSERK;
                changeFace("Chili");
                
                // sets facechange to false so that the ability to change face is being taken away
                pChangeFace = false;
                
                // sets the timer for the powerup
                pPepperCounter = Data.Shared["Powerup"].d[aSetting].d["Timer"].f;
                
                materialChange(pMaterial);
                
                // The previous trail object is destroyed before the new one is loaded, so only one
                // trail follows the player.
                Destroy(pRedPepperParticle);
                pRedPepperParticle = Loader.LoadGameObject("Shared", "Effects/ParticleSmokeWalkPepperRed_Prefab");
                pRedPepperSystem = pRedPepperParticle.transform.GetChild(0).particleSystem;
                pRedPepperSystem.enableEmission = true;
                pWalkParticleSystem.enableEmission = false;
                
                pRedPepperParticle.transform.position = transform.position;
                pRedPepperSystem.Clear();

                // increases speed
                pMaxSpeed = pPlayerData["MaxSpeed"].f * pPowerupData[pPowerupSetting].d["MaxSpeedMultiplier"].f;
                pRunSpeed = pMaxSpeed + GameData.movementSpeed;
                
                pInvincibleCounter = (float)pPepperCounter + 0.1f;
                
                pDashParticle.transform.GetChild(0).renderer.renderer.material = Loader.LoadMaterial("Shared", "Effects/DashRedPepper_Material");
				pDashParticle.transform.GetChild(1).renderer.renderer.material = Loader.LoadMaterial("Shared", "Effects/DashRedPepper_Material");
                
                pDestoryAll = true;
                
                break;
            
            case "Green":
                // sets the right powerup and setting
                pPowerup = aPowerup;
                pPowerupSetting = aSetting;
                
                pMaterialChange = true;
                pMaterial = MaterialState.HULK;
                materialChange(pMaterial);

                changeFace("Chili");
                pChangeFace = false;
                
                // sets the timer for the powerup
                pPepperCounter = Data.Shared["Powerup"].d[aSetting].d["Timer"].f;
                
                Destroy(pRedPepperParticle);
                pRedPepperParticle = Loader.LoadGameObject("Shared", "Effects/ParticleSmokeWalkPepperGreen_Prefab");
                pRedPepperSystem = pRedPepperParticle.transform.GetChild(0).particleSystem;
                pRedPepperSystem.enableEmission = true;
                pWalkParticleSystem.enableEmission = false;

                pRedPepperParticle.transform.position = transform.position;
                pRedPepperSystem.Clear();
                
                // The 3× body scale stays until resetFromPowerup sets the scale back to 1.
                transform.localScale = new Vector3(3f, 3f, 3f);
                
                pInvincibleCounter = (float)pPepperCounter + 0.1f;
                
                // increases speed
                pMaxSpeed = pPlayerData["MaxSpeed"].f * pPowerupData[pPowerupSetting].d["MaxSpeedMultiplier"].f;
                pRunSpeed = pMaxSpeed + GameData.movementSpeed;
                pJumpForce = pPlayerData["JumpForce"].f * pPowerupData[pPowerupSetting].d["JumpForceMultiplier"].f;
                
                // A dash already running is enlarged to match the bigger body.
                if (pChildState == CHILDSTATE.DASH)
                {
                    pDashParticle.transform.localScale = new Vector3 (3f, 3f, 3f);
                }
				
				pDashParticle.transform.GetChild(0).renderer.renderer.material = Loader.LoadMaterial("Shared", "Effects/DashGreenPepper_Material");
				pDashParticle.transform.GetChild(1).renderer.renderer.material = Loader.LoadMaterial("Shared", "Effects/DashGreenPepper_Material");
                
                pCameraShake = true;
                
                pDestoryAll = true;
                
                break;

            case "Yellow":

                pPowerup = aPowerup;
                pPowerupSetting = aSetting;
                
                pMaterialChange = true;
                pMaterial = MaterialState.STAR;
                materialChange(pMaterial);
                
                changeFace("Chili");
                pChangeFace = false;
                
                // sets the timer for the powerup
                pPepperCounter = Data.Shared["Powerup"].d[aSetting].d["Timer"].f;
                
                Destroy(pRedPepperParticle);
                pRedPepperParticle = Loader.LoadGameObject("Shared", "Effects/ParticleSmokeWalkPepperYellow_Prefab");
                pRedPepperSystem = pRedPepperParticle.transform.GetChild(0).particleSystem;
                pRedPepperSystem.enableEmission = true;
                pWalkParticleSystem.enableEmission = false;

                pRedPepperParticle.transform.position = transform.position;

                pInvincibleCounter = (float)pPepperCounter + 0.1f;
				
				pRedPepperSystem.Clear();
				
				pDashParticle.transform.GetChild(0).renderer.renderer.material = Loader.LoadMaterial("Shared", "Effects/DashYellowPepper_Material");
				pDashParticle.transform.GetChild(1).renderer.renderer.material = Loader.LoadMaterial("Shared", "Effects/DashYellowPepper_Material");

				
                pDestoryAll = true;
                
                break;
        }
		
        Scripts.obstacleManager.DestroySidekicks();
        pPlayer.PowerUp = pPowerup;
        
        Scripts.audioManager.PlaySFX("Player/RhinoRoar");
        Scripts.audioManager.PlayMusic("RhinoChiliPepper", Data.Shared["Misc"].d["MusicVolume"].f, -1);

        AudioSource lSound = Scripts.audioManager.GetSound("Jungle");
        if (lSound)
        {
            lSound.volume = 0f;
        }
    }

    /// <summary>
    /// Collisions are ignored while riding a sidekick, since the body only follows the link.
    /// </summary>
    protected override void OnCollisionEnter(Collision aCollision)
    {
        if (!SideKickActive)
        {
            base.OnCollisionEnter(aCollision);
        }
    }

    #endregion

    #region SideKick

    /// <summary>
    /// Mounts a sidekick. The body jumps to the link, input stops, and SwitchState's SIDEKICK
    /// branch ends any dash and makes the body kinematic. The cheer plays only if it is not already
    /// playing.
    /// </summary>
    public override void ActivateSideKick(Transform aLink)
    {
        SideKickSetting = GameData.sidekickSetting;
        SideKickLink = aLink;
        transform.position = aLink.position;
        pPlayAble = false;
        SideKickActive = true;
        GameData.player.sidekickActive = true;
        pNextState = STATE.CHILD;
        pChildState = CHILDSTATE.SIDEKICK;
        SwitchState();
        pDashParticle.transform.localScale = new Vector3 (0.01f, 0.01f, 0.01f);
        if (Scripts.audioManager.GetSound("RhinoCheer") == null)
        {
            Scripts.audioManager.PlaySFX("Player/RhinoCheer");
        }
    }

    /// <summary>
    /// Drops the player off a sidekick and launches them at run speed and 1.1 × jump force. It
    /// clears obstacles within 30 units and restores physics, speeds, the dash budget and 1.5 s of
    /// invincibility.
    /// </summary>
    public override void DeActivateSideKick()
    {
        SideKickLink = null;
        pPlayAble = true;
        SideKickActive = false;
        GameData.player.sidekickActive = false;
        SideKickSetting = string.Empty;
        
        pDashParticle.transform.GetChild(0).transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
        pDashParticle.transform.localScale = new Vector3 (0.01f, 0.01f, 0.01f);
        pDashIgnore = 0f;
        pDashResetTime = 0f;
        rigidbody.constraints = pPrefabContraint;
        transform.rotation = Quaternion.Euler(0f, 270f, 0f);
        
        pChildState = CHILDSTATE.NONE;
        transform.position = new Vector3(transform.position.x, transform.position.y, 0f);
        
        rigidbody.isKinematic = false;
        rigidbody.useGravity = true;
        rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
        rigidbody.velocity = new Vector3(0f, 0f, 0f);
        rigidbody.velocity = new Vector3(pRunSpeed, pJumpForce * 1.1f, rigidbody.velocity.z);
		
		pInvincibleCounter = pMaxUnicornTimer;
		
		pDashUnicorn = 0;
		pUnicornTimer = pMaxUnicornTimer;
        
        Scripts.obstacleManager.DestroyInRange(30f);
        pState = STATE.RUN;
        pNextState = STATE.JUMP;
        SwitchState();
        pNextAnimation = "LongJump";
        SetNextAnimation();
        pMaxSpeed = pPlayerData["MaxSpeed"].f;
        pRunSpeed = pMaxSpeed + GameData.movementSpeed;
        pAbleAction = true;

        // Below height 1 the body is moved to height 2 and given full jump velocity, so the launch
        // starts clear of the ground.
        if (rigidbody.position.y < 1f)
        {
            rigidbody.velocity = new Vector3(pRunSpeed, pJumpForce, rigidbody.velocity.z);
            rigidbody.position = new Vector3(rigidbody.position.x, 2f, 0f);
        }

        // The integer Random.Range excludes its upper bound, so one of three hit sounds (1 to 3)
        // is picked.
        int lRand = Random.Range(1, 4);
        
        if (GameData.updateGame)
        {
            Scripts.audioManager.PlaySFX("Player/RhinoHit" + lRand);
        }
    }

    #endregion
    
    #region Speed

    /// <summary>
    /// Recomputes run speed from the base value, the pepper multiplier and world speed, capped at
    /// 35. It is skipped during a dash so the dash speed is not overwritten. Example: MaxSpeed 12
    /// with a Red multiplier of 1.5 and world speed 20 gives 38, capped to 35.
    /// </summary>
    public override void UpdateSpeed()
    {
        if (pChildState == CHILDSTATE.DASH)
        {
            return;
        }
        
        pMaxSpeed = pPlayerData["MaxSpeed"].f;
        if (pPowerup == "Red" || pPowerup == "Green")
        {
            pMaxSpeed = pMaxSpeed * pPowerupData[pPowerupSetting].d["MaxSpeedMultiplier"].f;
        }
        
        pRunSpeed = pMaxSpeed + GameData.movementSpeed;
        
        if (pRunSpeed > 35f)
        {
            pRunSpeed = 35f;
        }
    }

    #endregion

    #region Upgrades
    
    /// <summary>
    /// Re-reads upgrade flags at the start of a run. Double jump can only be switched on here,
    /// never off, while dash length and charge multiplier are rebuilt from base values each call.
    /// The hat is refreshed at the end.
    /// </summary>
    public void CheckUpgrades()
    {
        if (Data.Shared["Upgrades"].d["DoubleJump"].d["Active"].b)
        {
            pDoubleJump = true;
        }
        
        cDeathState[1] = pPlayerData["DashCounter"].f;
        if (Data.Shared["Upgrades"].d["DoubleDash"].d["Active"].b)
        {
            cDeathState[1] = cDeathState[1] * Data.Shared["Upgrades"].d["DoubleDash"].d["Multiply"].f;
        }
        
        pChargeMultiplier = pPlayerData["ChargeMultiplier"].f;
        if (Data.Shared["Upgrades"].d["SuperDash"].d["Active"].b)
        {
            pChargeMultiplier = pChargeMultiplier * Data.Shared["Upgrades"].d["SuperDash"].d["Multiply"].f;
        }

        SetHat();
    }
    #endregion

    #region Boost

    /// <summary>
    /// Marks a boost as pending. IdleState sees pBoostType and calls ActivateBoost when the run
    /// starts.
    /// </summary>
    public override void setBoost()
    {
        pBoostActive = true;
        pBoostType = GameData.boostSetting;
    }

    /// <summary>
    /// Ends a boost: hides its effect, restores input and drops the player into JUMP with no child
    /// state.
    /// </summary>
    public override void ResetBoost()
    {
		pSupermanParticle.SetActive(false);
        pPlayAble = true;
        pBoostActive = false;
        pBoostType = string.Empty;
		
		pBoostParticleTimer = 0.75f;
        
        pNextState = STATE.JUMP;
        pChildState = CHILDSTATE.NONE;
        SwitchState();
    }

    /// <summary>
    /// Reads the boost speed for the current setting and enters the CHILD/BOOST state, where
    /// FixedUpdate keeps the body flying.
    /// </summary>
    public override void ActivateBoost()
    {
        pBoostSpeed = Data.Shared["Boost"].d[GameData.boostSetting].d["Speed"].f;
        pPlayer.ActivateBoost();
        pNextState = STATE.CHILD;
        pChildState = CHILDSTATE.BOOST;
        SwitchState();
    }

    #endregion

    #region Hat

    /// <summary>
    /// Replaces any previous hat; None and NoHat leave the player without one. The hat is zeroed
    /// and then parented to the head, so its local offset and rotation are identity.
    /// </summary>
    public override void SetHat()
    {
        if (pHatObject != null)
        {
            Destroy(pHatObject);
        }
        if (GameData.hatSetting != "None" && GameData.hatSetting != "NoHat")
        {
            pHatObject = Loader.LoadChildObject("Shared", "Hats/Hats_Prefab", "Hat_" + GameData.hatSetting);
            if (pHatObject)
            {
                pHatObject.transform.position = new Vector3();
                pHatObject.transform.rotation = new Quaternion();
                pHatObject.transform.parent = pHatTransform.transform;
                pHatObject.transform.localPosition = new Vector3();
                pHatObject.transform.localRotation = new Quaternion();
                pHatObject.transform.localRotation = Quaternion.identity;
            }
            else
            {
                Debug.Log("NO HAT FOUND");
            }
        }
    }

    #endregion

    #region Gadget

    public override void setGadget()
    {
        pGadgetScript = pPlayer.getGadgetScript();
    }
    
    #endregion

    #region Material Change
    
    /// <summary>
    /// Clears the pending-change flag, then sets the body and both dash-effect children to the
    /// matching material set. The body is looked up by name on every call.
    /// </summary>
    protected override void materialChange(MaterialState aState)
    {
        pMaterialChange = false;
        GameObject lBody = GenericFunctionsScript.FindChild(gameObject, "RhinoPlayer");
        switch (aState)
        {
            case MaterialState.NORMAL:
                lBody.renderer.material = Loader.LoadMaterial("Shared", "Characters/" + pPlayerSetting + "_Material");
                pDashParticle.transform.GetChild(0).renderer.material = Loader.LoadMaterial("Shared", "Effects/Dash_Material");
				pDashParticle.transform.GetChild(1).renderer.material = Loader.LoadMaterial("Shared", "Effects/Dash_Material");
                break;
            case MaterialState.BERSERK:
                lBody.renderer.material = Loader.LoadMaterial("Shared", "Characters/" + pPlayerSetting + "RedChili_Material");
                pDashParticle.transform.GetChild(0).renderer.material = Loader.LoadMaterial("Shared", "Effects/DashRedPepper_Material");
				pDashParticle.transform.GetChild(1).renderer.material = Loader.LoadMaterial("Shared", "Effects/DashRedPepper_Material");
                break;
            case MaterialState.HULK:
                lBody.renderer.material = Loader.LoadMaterial("Shared", "Characters/" + pPlayerSetting + "GreenChili_Material");
                pDashParticle.transform.GetChild(0).renderer.material = Loader.LoadMaterial("Shared", "Effects/DashGreenPepper_Material");
				pDashParticle.transform.GetChild(1).renderer.material = Loader.LoadMaterial("Shared", "Effects/DashGreenPepper_Material");
                break;
            case MaterialState.STAR:
                lBody.renderer.material = Loader.LoadMaterial("Shared", "Characters/" + pPlayerSetting + "YellowChili_Material");
                pDashParticle.transform.GetChild(0).renderer.material = Loader.LoadMaterial("Shared", "Effects/DashYellowPepper_Material");
				pDashParticle.transform.GetChild(1).renderer.material = Loader.LoadMaterial("Shared", "Effects/DashYellowPepper_Material");
                break;
        }
    }

    #endregion
}
