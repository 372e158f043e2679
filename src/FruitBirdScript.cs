/*
 * Drives a flying companion gadget that stays ahead of the player. SpecificInit places it 5 units
 * ahead at a fixed height of 5, registers it with the pickup manager and starts looping fly and
 * glide sounds. In RUN the gadget bobs on a sine wave and now and then plays a look-back
 * animation. After three full bob cycles it switches to GLIDE, holds its height for two one-second
 * timers and then returns to RUN. Each state change swaps the volumes of the two loops, and with
 * the SuperFruitBird upgrade Gadget's magnet also pulls pickups.
 */
using UnityEngine;

public class FruitBirdScript : Gadget {
	
	/// <summary>
	/// Roughly 2π, the length of one full bob cycle in radians.
	/// </summary>
	private const float pConstPI2 = 6.283f;

	private float pGlideCounter;
	private float pGlideTimer;
	private bool pGlideSwitch;
	private float pParrotPosition;
	private float pLookBackCounter;
	private bool pLookBack;
	private AudioSource pGlideSound;
	private AudioSource pFlySound;
	
	protected override void SpecificInit () {
		pMagnetEnabled = false;
		pLinked = false;
		pPickups = true;
		pGlideSwitch = false;
		pAnimated = true;
		pLookBack = false;
		// The int range gives 1 to 99, so the first look-back comes after 0.1 to 9.9 seconds.
		pLookBackCounter = Random.Range(1,100);
		pLookBackCounter *= 0.1f;
		pAnimation = "Idle";
		pNextAnimation = "Idle";
		pState = STATE.RUN;
		pGlideTimer = 1.0f;
		transform.position = GameData.player.playerScript.PlayerTransform.position + new Vector3(3, 5, 0);
		pOffset = new Vector3(5, 5, 0);
		pParticle = Loader.LoadGameObject("Shared", "Effects/ParticleParrotFeather_Prefab");
		pParticle.transform.position = transform.position;
		// This replaces the earlier placement, which was used only to place the particle.
		transform.position = new Vector3(pPlayerTransform.position.x + pOffset.x, pOffset.y, transform.position.z);
		transform.rotation = Quaternion.Euler(0.0f, 270.0f, 0.0f);
		animation.wrapMode = WrapMode.Loop;
		animation.CrossFade(pType+"Fly");
		Scripts.pickupManager.addTransform(transform);
		Scripts.audioManager.PlaySFX("Misc/FruitBirdSquawk", 1.0f);
		pFlySound = Scripts.audioManager.PlaySFX("Misc/FruitBirdFly", 1.0f, -1);
		// The glide loop starts silent so that later state changes can switch between the loops by
		// volume alone, without starting new sounds.
		pGlideSound = Scripts.audioManager.PlaySFX("Misc/FruitBirdGlide", 0.0f, -1);
		if(Data.Shared["Upgrades"].d["SuperFruitBird"].d["Active"].b)
        {
            pMagnetEnabled = true;
            // Gadget.Update compares this range with a squared distance, so a range of 4 reaches 2
            // units.
            pMagnetSpeed = 0.3f;
            pMagnetRange = 4;
        }
	}

	protected override void SpecificUpdate () {
		updateStateMachine();
	}
	protected override void updateStateMachine () {
		switch(pState)
	        {
	    case STATE.IDLE:        //super useless
	        break;
	    case STATE.RUN:
			if(!pLinked){
				pParrotPosition += Time.deltaTime*2.0f;
				// At 2 radians per second one cycle takes about 3.14 s. The counter must exceed 2,
				// so GLIDE begins on the third wrap, after about 9.4 s.
				if(pParrotPosition > pConstPI2){
					pParrotPosition -= pConstPI2;
					pGlideCounter++;
				}
				if(pGlideCounter > 2){
					pGlideCounter = 0;
					switchState(STATE.GLIDE);
					pFlySound.volume = 0.0f;
					pGlideSound.volume = 1.0f;
				}
				float tempPosY = Mathf.Sin(pParrotPosition)*0.75f;
				transform.position = new Vector3(pPlayerTransform.position.x + pOffset.x, tempPosY + pOffset.y, transform.position.z);
			}
			else{
				// When linked, the gadget sits exactly on the player.
				transform.position = pPlayerTransform.position;
			}
			pLookBackCounter -= Time.deltaTime;
			// A two-step timer: the first time it runs out, a 0.8 s look-back starts; the second
			// time, the bird goes back to Fly and draws a new wait.
			if(pLookBackCounter < 0.0f && !pLookBack){
				pLookBack = true;
				pLookBackCounter = 0.8f;
				pNextAnimation = "FlyLookBack";
				Scripts.audioManager.PlaySFX("Misc/FruitBirdSquawk", 1.0f);
				swtichAnimation();
			}
			else if(pLookBackCounter < 0.0f && pLookBack){
				pLookBack = false;
				pLookBackCounter = Random.Range(1,100);
				pLookBackCounter *= 0.1f;
				pNextAnimation = "Fly";
				swtichAnimation();	
			}
	        break;
	    case STATE.JUMP:
	        break;
		case STATE.GLIDE:
			// The raw phase is used as the height offset here. GLIDE starts on the frame the phase
			// wraps, so the phase is near 0, close to the sine's value at that point.
			transform.position = new Vector3(pPlayerTransform.position.x + pOffset.x,
	                                                  pParrotPosition + pOffset.y, transform.position.z);
			pGlideTimer -= Time.deltaTime;
			// Two one-second timers run back to back, so a glide lasts about 2 s.
			if(pGlideTimer < 0.0f && !pGlideSwitch){
				pGlideSwitch = true;
				pGlideTimer = 1.0f;
			}
			else if(pGlideTimer < 0.0f && pGlideSwitch){
				pGlideSwitch = false;
				pGlideTimer = 1.0f;
				switchState(STATE.RUN);
				pFlySound.volume = 1.0f;
				pGlideSound.volume = 0.0f;
			}
			break;
	    case STATE.SHOOT:
	            
	        break;
	    default:
	            
	        break;
		}
	}

	/// <summary>
	/// Runs only when the state really changes. Entering RUN restarts the Fly animation and the
	/// look-back wait; entering GLIDE plays Soar.
	/// </summary>
	protected override void switchState (STATE aState) {
		if(pState != aState)
        {
            switch(aState)
            {
            case STATE.IDLE:
                {
                   
                }
                break;
            case STATE.JUMP:
                {
                
                }
                break;
            case STATE.RUN:
				pNextAnimation = "Fly";
                swtichAnimation();
				pLookBack = false;
				pLookBackCounter = Random.Range(1,100);
				pLookBackCounter *= 0.1f;
				break;
            case STATE.SHOOT:
                    
                break;
			case STATE.GLIDE:
					pNextAnimation = "Soar";
	                swtichAnimation();
	            break;
            }
            pState = aState;
       } 
	}
}
