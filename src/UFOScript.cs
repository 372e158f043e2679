/*
 * Drives a gadget that hovers beside the player and periodically fires a laser at an obstacle
 * within a horizontal window around it. SpecificUpdate bobs it on a sine wave each frame, then the
 * state machine alternates between RUN, which counts down the shot timer, and SHOOT, which counts
 * down a charge before calling Shoot. Shoot destroys the first suitable obstacle it finds and
 * records its position, so both states keep stretching and aiming the ray at it until pResetRay
 * expires. Shot interval and charge time come from shared data and are scaled by the UFOTurbo
 * upgrade when it is active.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UFOScript : Gadget
{
	/// <summary>
	/// Just under two pi; the bob phase wraps at this value so it stays small while Sin repeats
	/// with it.
	/// </summary>
	private const float pConstPI2 = 6.283f;
	//Shooting
	private bool pShoot = false;
	private bool pShotFired = false;
	private float pChargeCounter = 0f;
	private float pShootCounter;
	private float pShootInterval;
	private float pShootTimer;
	/// <summary>
	/// Time left before the ray shrinks back; each hit sets it to half the remaining shoot timer.
	/// </summary>
	private float pResetRay = 0f;

	//Obstacles
	private float pReloadCounter = 0f;
	private bool pLockedOn = false;
	private Vector3 pLockOnPosition;

	private GameObject pRay;
	private float pRayLength;
	private GameObject pLaserBurn;
	private GameObject pObjectBurn;

	//Intro
	private float pUfoPosition;
	private Vector3 pLockRot;

	//Obstacles
	List<GameObject> pObstacleList;
	
	//Upgrade
	private float pUpgradedInterval;
	public UFOScript()
	{
	}
	
	//Init
	//---------------------------------------------------------------//
	protected override void SpecificInit()
	{
		//Shooting
		pShootInterval = Data.Shared["Gadget"].d[pType].d["ShootInterval"].f;
		if (Data.Shared["Upgrades"].d["UFOTurbo"].d["Active"].b)
			pShootInterval *= Data.Shared["Upgrades"].d["UFOTurbo"].d["Multiply"].f;
		// Kept so later reloads reuse the turbo-scaled interval without multiplying again, e.g.
		// interval 2 with multiply 0.5 stays 1.
		pUpgradedInterval = pShootInterval;
		pShootTimer = pShootInterval;

		pLinked = false;
		pOffset = new Vector3(8.5f, 5f, -4f);
		pState = STATE.RUN;
		pObstacleList = new List<GameObject>();

		//Scale init
		pRay = GenericFunctionsScript.FindChild(gameObject, "Ray");
		// One tenth scale is the idle ray size, restored whenever a beam ends.
		pRay.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);

		Scripts.audioManager.PlaySFX("Misc/UFOSpawn");
		Scripts.audioManager.PlaySFX("Misc/UFOActive", 1f, -1);

		pLaserBurn = Loader.LoadGameObject("Shared", "Effects/ParticleLaserBurn_Prefab");
		// Parented so it follows the UFO; the object burn stays unparented because it is placed at
		// the hit obstacle's world position.
		pLaserBurn.transform.parent = transform;
		pLaserBurn.SetActive(false);

		pObjectBurn = Loader.LoadGameObject("Shared", "Effects/ParticleLaserBurn_Prefab");
		pObjectBurn.SetActive(false);
	}

	//Update
	//---------------------------------------------------------------//
	protected override void SpecificUpdate()
	{
		//Bounce 
		pUfoPosition += Time.deltaTime * 2f;
		// The phase grows by 2 per second, so one bob lasts about 3.14 seconds and the height
		// swings between -0.75 and +0.75 around the offset.
		if (pUfoPosition > pConstPI2)
			pUfoPosition -= pConstPI2;
		float height = Mathf.Sin(pUfoPosition) * 0.75f;

		// Only x follows the player; y and z come from the fixed offset plus the bob, so player
		// height is ignored.
		transform.position = new Vector3(pPlayerTransform.position.x + pOffset.x, height + pOffset.y, 0f + pOffset.z);

		updateStateMachine();
	}

	//State machine STATE.RUN
	//---------------------------------------------------------------//
	protected override void updateStateMachine()
	{
		switch (pState)
		{
			case Gadget.STATE.IDLE:

				break;

			case Gadget.STATE.RUN:

				//Reset the laser beam
				pResetRay -= Time.deltaTime;
				if (pResetRay < 0f)
				{
					pLockedOn = false;
					pRay.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
					pLaserBurn.SetActive(false);
					pObjectBurn.SetActive(false);
				}

				//Keep the beam pointed at the locked-on position
				if (pShotFired && pLockedOn)
				{
					pRayLength = Vector3.Distance(pLockOnPosition, pRay.transform.position);
					pRay.transform.localScale = new Vector3(1f, 1f, pRayLength);
					Quaternion rotation = Quaternion.LookRotation(pLockOnPosition - pRay.transform.position);
					pRay.transform.rotation = rotation;
				}

				//Start charging the next shot
				pShootTimer -= Time.deltaTime;
				// The !pShoot guard keeps a new charge from starting while one is pending; the
				// interval is re-read each time, with the stored upgraded value used while the
				// turbo is active.
				if (pShootTimer < 0f && !pShoot)
				{
					pRay.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
					pShoot = true;
					pShotFired = false;

					pShootInterval = Data.Shared["Gadget"].d[pType].d["ShootInterval"].f;
					if (Data.Shared["Upgrades"].d["UFOTurbo"].d["Active"].b)
						pShootInterval = pUpgradedInterval;
					pShootTimer = pShootInterval;

					// Charge lasts half a second, scaled by the turbo multiplier, e.g. 0.5 × 0.5
					// gives 0.25 seconds.
					pChargeCounter = 0.5f;
					if (Data.Shared["Upgrades"].d["UFOTurbo"].d["Active"].b)
						pChargeCounter *= Data.Shared["Upgrades"].d["UFOTurbo"].d["Multiply"].f;
					pState = STATE.SHOOT;
				}
				break;
				
			case Gadget.STATE.JUMP:
				break;
				
			case Gadget.STATE.GLIDE:
				break;

			case Gadget.STATE.SHOOT:
				pChargeCounter -= Time.deltaTime;
				// The shot fires once when the charge runs out; on the next frame pShotFired sends
				// the machine back to RUN.
				if (pChargeCounter < 0f && !pShotFired)
				{
					pShotFired = true;
					pChargeCounter = 0.15f;

					//The laser stays until the end of shoot, else it looks bad
					pResetRay = pShootTimer * 0.5f;
					Shoot();
				}
				else if (pShotFired)
				{
					pShoot = false;
					pChargeCounter = 0.15f;
					pState = STATE.RUN;
				}

				//Reset the laser beam
				pResetRay -= Time.deltaTime;
				// This branch only shrinks the ray; the burn effects are hidden by the RUN
				// branch's own reset.
				if (pResetRay < 0f)
				{
					pLockedOn = false;
					pRay.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
				}
				
				//Keep the beam pointed at the locked-on position
				if ( pShotFired && pLockedOn)
				{
					pRayLength = Vector3.Distance(pLockOnPosition, pRay.transform.position);
					pRay.transform.localScale = new Vector3(1f, 1f, pRayLength);
					Quaternion rotation = Quaternion.LookRotation(pLockOnPosition - pRay.transform.position);
					pRay.transform.rotation = rotation;
				}
				
				break;
		}
	}

	//Shoot
	private void Shoot()
	{
		//1. Get the most distant obstacle
		//2. Room for one more?
		//3. Lock-on -> shoot obstacle, reset shooting

		pObstacleList = Scripts.obstacleManager.getObstacleList();
		GameObject obstacle = null;

		// Walks the list backwards and stops at the first obstacle that passes the filters, so
		// list order decides the target.
		for (int i = pObstacleList.Count - 1; i >= 0; i--)
		{
			obstacle = pObstacleList[i];

			if (obstacle.name.Contains("PlatformPass"))
				continue;
			if (obstacle.name.Contains("Cage"))
				continue;
			
			if (obstacle != null)
			{
					// Accepts x from 12 units behind to 5 units ahead of the UFO.
					if (obstacle.transform.position.x > transform.position.x - 12)
					{
						if (obstacle.transform.position.x < transform.position.x + 5f)
						{
							//Obstacles where the pivot is in the bottom left corner -> only have one _
							string[] stringSplit = obstacle.name.Split('_');
							string type;
							// The type passed to DestroyObstacle is the third underscore-separated
							// part of the name, else the second, or the first for Armadillo names:
							// A_B_C gives C, A_B gives B.
							if (stringSplit.Length > 2)
								type = stringSplit[2];
							else 
							{
								type = stringSplit[1];
								if (obstacle.name.Contains("Armadillo"))
									type = stringSplit[0];
							}
							
							pObjectBurn.transform.position = obstacle.transform.position;
							pObjectBurn.SetActive(true);

							Scripts.audioManager.PlaySFX("Misc/UFOLaser");
							pLaserBurn.SetActive(true);
							pLockedOn = true;
							
							//Lock on the closest obstacle
							pLockRot = Vector3.down;

							pLockOnPosition = new Vector3(obstacle.transform.position.x, obstacle.transform.position.y, obstacle.transform.position.z);
							pRayLength = Vector3.Distance(pLockOnPosition, pRay.transform.position);
							// Thicker than the width used while tracking; z scale equals the
							// distance to the obstacle.
							pRay.transform.localScale = new Vector3(0.3f, 0.3f, pRayLength);
							Quaternion rotation = Quaternion.LookRotation(pLockOnPosition - pRay.transform.position);
							
							Scripts.obstacleManager.DestroyObstacle(obstacle, type);
							return;
						}
					}
			}
		}

		//No obstacles on the way fire straight
		pShootTimer = 0.15f;
		// With no target the charge is abandoned: the 0.15-second timer set above lets RUN start
		// another charge almost at once, and the ray resets after 0.1 seconds.
		pShoot = false;
		pState = STATE.RUN;
		pShotFired = false;

		pResetRay = 0.1f;

		pLockedOn = false;
		pChargeCounter = 0.1f;
	}
		
	public override void DestroyMe()
	{
		// pObjectBurn is not a child of the UFO, so it has to be destroyed explicitly.
		Destroy(pLaserBurn);
		Destroy(pObjectBurn);
		base.DestroyMe();
	}
}
