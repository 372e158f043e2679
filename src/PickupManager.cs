/*
 * Spawns pooled pickup objects along the x axis, tracks them in pActivePickUps, and each frame
 * returns those the player has passed and collects those touched by registered transforms.
 * addPickup asks BuildCheck whether a pepper or star may appear, using shared counters
 * (pBuildPowerup, pStarPieceCounter, pTargetPosition) and the last multiplier it stored.
 * SetFruitType moves through difficulty tiers and builds the set key that GetFruitType uses to map
 * fruit names to pickup types. ResetPickups and DestroyChildren send tracked pickups back to the
 * pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class PickupManager : MonoBehaviour
{
	
	const float pConstPI2								=	6.283f;
	
	/// <summary>
	/// Added to the multiplier after a pepper passes BuildCheck, so the next pepper needs a larger
	/// multiplier: with multiplier 5 the threshold becomes 7, so peppers are refused until the
	/// multiplier reaches 8.
	/// </summary>
	private int pPowerupCounter							=	2;
	
	public	bool pickUpsActive							=	false;

	/// <summary>
	/// Pepper threshold: a non-sidekick pepper is built only while this is below pMultiplier.
	/// </summary>
	private int pBuildPowerup							=	0;
	private int pStarPiecekMax							=	0;
	private int pStarPieceCounter						=	0;
	private bool pPowerupSwitch							=	true;
	
	private GameObject pPickUpGroup;
	private List<GameObject> pActivePickUps;
	private int pDefaultLayerMask;
	
	public List<List<Transform>> pPickupTransformList;
	private List<Transform> pTransformList;
	private int pMultiplier 							=	0;
	
	private Dictionary<string, DicEntry> pPickupData;

	/// <summary>
	/// Awake combines these into "StartSet1"; SetFruitType later writes the tier name plus "Set"
	/// with no number, such as "RhinoEasySet".
	/// </summary>
	private string pSet									=	"Start";
	private int pPickNR									=	1;
	private string pPickupSet							=	string.Empty;

	private List<GameObject> pParticleList;

	/// <summary>
	/// Number of SetFruitType calls with a positive argument that make up one difficulty tier.
	/// </summary>
	private int pSwitchOnDistance;
	private int pSwitchPickupSet;
	private int pSwitchSet;
	private int pTargetPosition                         =   0;

	private bool pOverridePickup;
	
	private int pStarpieceDistance;

	private GameObject pParticleFruitSpawner;

	// Use this for initialization
	void Awake ()
	{
		Debug.Log("-- INIT PICKUP MANAGER --");

		pActivePickUps											=	new List<GameObject>();

		pPickupData											=	Data.Shared["Pickups"].d;

		//create container for pickups
		pPickUpGroup											=	new GameObject("PickUps");
		pPickUpGroup.transform.position							=	new Vector3(0,0,0);
		
		pDefaultLayerMask										=	1 << LayerMask.NameToLayer("Pickups");
		
		pPickupTransformList									=	new List<List<Transform>>();
		pPickupTransformList.Add(new List<Transform>());
		
		pTransformList											=	new List<Transform>();

		pPowerupCounter                                         =   2;
		
		pPickupSet												=	pSet + "Set" + pPickNR;

		pParticleList											=	new List<GameObject>();
		
		// Integer division, so a configured 500 gives 10 calls per tier and anything under 50
		// gives 0.
		pSwitchOnDistance										=	Data.Shared["Pickups"].d["SwitchOnDistance"].i / 50;
		pSwitchPickupSet										=	0;
		
		// First star threshold is x = 50 while the counter is 0; BuildCheck later spaces
		// thresholds by pStarpieceDistance.
		pTargetPosition                                         =   (pStarPieceCounter + 1) * 50;
		
		// Players who own fewer star pieces get the first spacing tier, with the thresholds that
		// SetFruitType uses.
		if(GameData.player.starPieces < 1)
		{
			pStarpieceDistance                                  =   Data.Shared["Pickups"].d["StarPieceDistance1"].i;
		}
		else if(GameData.player.starPieces < 4)
		{
			pStarpieceDistance                                  =   Data.Shared["Pickups"].d["StarPieceDistance2"].i;
		}
		else
		{
			pStarpieceDistance                                  =   Data.Shared["Pickups"].d["StarPieceDistance3"].i;
		}

		pParticleFruitSpawner                                   =   Loader.LoadGameObject("Shared", "Effects/ParticleFruit_Prefab");
	}
	
	
	// Update is called once per frame
	void Update ()
	{
		// Nothing is culled or collected while pickups are off, the game is paused, or the player
		// is dead.
		if(!GameData.pickupsactive) return;
		if(!GameData.updateGame) return;
		if (!GameData.player.playerScript.alive) return;
			
		GameObject m_Pickup 									=	null;
		bool m_IsPlayer											=	false;

		foreach(Transform l_Transform in pTransformList)
		{
			// Transforms named with "Player" only cull pickups; all other registered transforms
			// collect them.
			m_IsPlayer											=	l_Transform.name.Contains("Player");
			
			// Iterates backwards because entries are removed inside the loop, directly here or
			// through DestroyPickup.
			for(int l_I = pActivePickUps.Count - 1; l_I >= 0; l_I--)
			{
				m_Pickup										=	pActivePickUps[l_I];
				
				if(m_Pickup == null) continue;
				
				if(m_IsPlayer)
				{
					// A pickup 10 or more units behind the player's x goes back to the pool.
					if(m_Pickup.transform.position.x + 10 <= l_Transform.position.x)
					{
						Scripts.poolManager.ReturnToPool(m_Pickup);
						pActivePickUps.Remove(m_Pickup);
						continue;
					}
				}
				
				
				if(!m_IsPlayer)
				{
					// A squared distance of at most 1 means the pickup lies within one unit.
					if( (m_Pickup.transform.position - l_Transform.position ).sqrMagnitude <= 1 )
					{
						
						
						// The third underscore segment is the config key, matching names such as
						// "Shared_PickupFruit_<type>" requested in addPickup.
						string[] strArray   = (m_Pickup.gameObject.name).Split('_');
						string m_Type       = strArray[2];
						
						GameData.player.playerScript.scorePickup(Data.Shared["Pickups"].d[m_Type].d["Type"].s, Data.Shared["Pickups"].d[m_Type].d["Score"].i, m_Type);
						
						DestroyPickup(m_Pickup, Data.Shared["Pickups"].d[m_Type].d["Particle"].s);
					}
				}
				
			}
		}

	
	}
	
	
	public void addTransform(Transform aTransform)
	{
		pTransformList.Add(aTransform);
	}
	
	
	public void removeTransform(Transform aTransform)
	{
		// Expects a transform previously passed to addTransform.
		int m_Index                 = pTransformList.IndexOf(aTransform);
		Transform m_Transform       = pTransformList[m_Index];
		if (m_Transform != null)
			pTransformList.RemoveAt(m_Index);
	}
	
	/// <summary>
	/// Returns true only when the placed pickup is a pepper; false when pickups are off, the
	/// transform is missing, BuildCheck refuses, or no pooled object exists.
	/// </summary>
	public bool addPickup(Transform aTransform, int aMultiPlier, int aCounter, bool aSidekick)
	{	
		if(!GameData.pickupsactive) return false;
		
		if(aTransform)
		{
			GameObject m_GameObject										=	null;
			
			// The type is the second name segment, or the third when the second contains "Pickup":
			// "X_PickupMisc_Star" gives "Star".
			string[] strArray 											= 	aTransform.gameObject.name.Split('_');
			string m_Type 												= 	strArray[1];
			if(m_Type.Contains("Pickup"))
			{
				m_Type 													= 	strArray[2];
			}
			
			// Runs on the unrandomised name, so peppers and stars update BuildCheck's counters
			// before an object is fetched.
			if(!BuildCheck(m_Type, aSidekick)) return false;
			
			if(m_Type.Contains("Pepper"))
			{
				List<string> m_PepperTypes								=	new List<string>();
				
				m_PepperTypes.Add("PepperGreen");
				m_PepperTypes.Add("PepperYellow");
				m_PepperTypes.Add("PepperRed");
				
				// The integer overload excludes its maximum, giving 1 to 3 and one of the three
				// colours.
				int m_Random 											=	Random.Range(1, 4);
				
				string i_Type 											= 	m_PepperTypes[m_Random - 1];
				m_Type													=	i_Type;
			}
			else if(aTransform.gameObject.name.Contains("Fruit"))
			{
				// Fruit names are remapped through the current pickup set; an empty mapping skips
				// the spawn.
				m_Type													=	GetFruitType(m_Type);
				
				if(m_Type ==  string.Empty) return false;
			}
			
			// Tries the fruit pool first and falls back to the misc pool.
			m_GameObject 												=	Scripts.poolManager.GetObject("Shared_PickupFruit_" + m_Type, true);
			
			if (m_GameObject == null)
			{
				m_GameObject											=	Scripts.poolManager.GetObject("Shared_PickupMisc_" + m_Type, true);
				
				if (m_GameObject == null)
				{
					Debug.Log("Could not instantiate: " + m_Type);
					return false;
				}
				
			}
			
			// Stored for the next BuildCheck and for SetFruitType's star-piece recalculation.
			pMultiplier													=	aMultiPlier;
			
			m_GameObject.transform.position								=	new Vector3();
			m_GameObject.layer											=	GameData.pickupsLayer;
			
			m_GameObject.SetLayerRecursively(GameData.pickupsLayer);
			
			// Each multiplier step is 50 units of x, so multiplier 3 shifts the pickup 150 units
			// right.
			Vector3 m_Adjust                                            =   new Vector3((aMultiPlier * 50), 0, 0);
			
			m_GameObject.transform.position								=	aTransform.position;
			m_GameObject.transform.position								+=	m_Adjust;
			
			m_GameObject.transform.rotation								=	Quaternion.Euler(270, 180, 0);
			
			m_GameObject.transform.parent 								= 	pPickUpGroup.transform;

			pActivePickUps.Add(m_GameObject);
			
			return m_Type.Contains("Pepper");
		}
		return false;

	}

	/// <summary>
	/// Peppers from a sidekick are always refused; other peppers need pBuildPowerup below
	/// pMultiplier and at least one counted star piece. Stars are accepted only once the player's x
	/// reaches pTargetPosition; every other name passes.
	/// </summary>
	private bool BuildCheck(string aName, bool aSidekick)
	{		
		if(aName.Contains("Pepper") && !aSidekick)
		{
			if(pBuildPowerup < pMultiplier)
			{
				// Returns before any counter changes, so a refused pepper leaves the state
				// untouched.
				if(pStarPieceCounter < 1) return false;
				
				if(GameData.player.playerScript.PlayerTransform.position.x >= pTargetPosition)
				{
					// Reaching the target here also counts a star piece: with distance 100 and
					// counter 1, the next target is 200.
					pStarPieceCounter                               +=  1;
					pTargetPosition                                 =   (pStarPieceCounter + 1) * pStarpieceDistance;
				}
				
				// These updates happen before the active-powerup and sidekick checks, so a pepper
				// refused below still raises the threshold.
				pBuildPowerup                                       =   pMultiplier + pPowerupCounter;
				pPowerupSwitch                                      =   !pPowerupSwitch;

				if(GameData.player.playerScript.isPowerUpActive()) return false;
				if(GameData.player.playerScript.isSideKickActive()) return false;
				
			}
			else
			{
				return false;
			}
		}
		else if(aName.Contains("Pepper") && aSidekick)
		{
			return false;
		}

		if(aName.Contains("Star"))
		{
			if(GameData.player.playerScript.PlayerTransform.position.x >= pTargetPosition)
			{
				if(pBuildPowerup < pMultiplier)
				{
					// Lifts the pepper threshold by 2 so a star and a pepper are less likely to
					// come out together.
					pBuildPowerup                                   +=  2;
				}

				pStarPieceCounter                                   +=  1;
				pTargetPosition                                     =   (pStarPieceCounter + 1) * pStarpieceDistance;
				pPowerupSwitch                                      =   !pPowerupSwitch;
			}
			else
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Restarts SetFruitType's tier progression from the easiest tier.
	/// </summary>
	public void ResetProgress()
	{
		pSwitchPickupSet											=	0;
		pSwitchSet													=	0;
	}
	
	public void ResetPickups()
	{
		ResetPickups(false);
	}
	
	/// <summary>
	/// Passing true also restarts star-piece counting with the first target back at x = 50.
	/// </summary>
	public void ResetPickups(bool aStarPiece)
	{
		if(!GameData.pickupsactive) return;
		pBuildPowerup											    =	0;
		
		GameObject m_Pickup 										=	null;
		
		for(int l_I = pActivePickUps.Count - 1; l_I >= 0; l_I--)
		{
			m_Pickup												=	pActivePickUps[l_I];
			if (m_Pickup != null)
			{
				Scripts.poolManager.ReturnToPool(m_Pickup);
				pActivePickUps.RemoveAt(l_I);
			}
		}
		
		// A fresh list drops any null entries the loop above skipped.
		pActivePickUps											=	new List<GameObject>();
		
		for(int l_I  = 0; l_I < pParticleList.Count; l_I++)
		{
			pParticleList[l_I].GetComponent<ParticleSystem>().Stop();
			Scripts.poolManager.ReturnToPool(pParticleList[l_I]);
		}
		
		pParticleList											=	new List<GameObject>();
		
		if(aStarPiece)
		{
			pStarPieceCounter                                       =   0;
			pTargetPosition                                         =   (pStarPieceCounter + 1) * 50;
		}
	}
	
	/// <summary>
	/// Plays the collection effect at the pickup's position, then pools and untracks it; objects
	/// not in pActivePickUps are ignored.
	/// </summary>
	public void DestroyPickup(GameObject aPickup, string aName)
	{
		int l_Index												=	pActivePickUps.IndexOf(aPickup);

		if(l_Index > pActivePickUps.Count)
		{
			return;
		}
		
		if(l_Index < 0)
		{
			return;
		}
		
		GameObject m_Pickup 									=	pActivePickUps[l_Index];
		
		GameObject m_Particle 									=	null;
		
		if(m_Pickup != null)
		{
			// A key in the Particle config means either the shared fruit emitter (for "Fruit") or
			// every effect listed under the key; any other name is loaded directly as a particle.
			if(Data.Shared["Particle"].d.ContainsKey(aName))
			{
				if(aName == "Fruit")
				{
					pParticleFruitSpawner.transform.position                =   m_Pickup.transform.position;
					pParticleFruitSpawner.particleSystem.Emit(1);
				}
				else
				{
					foreach(DicEntry m_DicEntry in Data.Shared["Particle"].d[aName].l)
					{
						Loader.LoadParticle(m_DicEntry.s, m_Pickup.transform);
					}
				}
			}
			else
			{
				Loader.LoadParticle(aName, m_Pickup.transform);
			}

			Scripts.poolManager.ReturnToPool(m_Pickup.gameObject);
			pActivePickUps.Remove(m_Pickup);
		}
	}
	
	/// <summary>
	/// Releases the oldest tracked particle, the one at index 0.
	/// </summary>
	private void ReturnParticleToPool()
	{
		if(pParticleList.Count > 0)
		{
			Scripts.poolManager.ReturnToPool(pParticleList[0]);
			pParticleList[0].GetComponent<ParticleSystem>().Stop();
			pParticleList.RemoveAt(0);
		}
	}
	
	public List<GameObject> GetPickupList()
	{
		// Returns the live list, so callers see and affect the same entries this component
		// updates.
		return pActivePickUps;
	}
	
	public string GetFruitType(string aName)
	{
		bool m_Sidekick															=	false;
		
		if(GameData.player.playerScript != null)
		{
			if(GameData.player.playerScript.isSideKickActive())
			{
				m_Sidekick														=	true;
			}
		}
		
		// A missing set or name falls back to "TypeA".
		if(!pPickupData.ContainsKey(pPickupSet)) return "TypeA";
		if(!pPickupData[pPickupSet].d.ContainsKey(aName)) return "TypeA";
		
		string m_Type															=	pPickupData[pPickupSet].d[aName].s;
		
		return m_Type;
	}
	
	/// <summary>
	/// aNR 0 forces the start set and 1 the Rhino set; other values keep the default from whether a
	/// player script exists. Positive values advance the tier counter.
	/// </summary>
	public void SetFruitType(int aNR)
	{
		if( GameData.player.playerScript == null )
		{
			pSet                                                    =   "Start";
		}
		else
		{
			pSet                                                    =   "Rhino";
		}
		
		if(aNR == 0)
		{
			pSet                                                    =   "Start";
		}
		else if(aNR == 1)
		{
			pSet                                                    =   "Rhino";
		}
		
		if(aNR > 0)
		{
			pSwitchSet                                              +=  1;
		}

		if( pSwitchSet >= pSwitchPickupSet)
		{
			pSwitchPickupSet                                        +=  pSwitchOnDistance;
		}
		
		// Each tier spans pSwitchOnDistance calls: with 10, counts 0–9 give Easy, 10–19 Average,
		// and 80 or more Special.
		if(pSet == "Rhino")
		{
			if( pSwitchSet < pSwitchOnDistance )
			{
				pSet                                                =   "RhinoEasy";
				
			}
			else if( pSwitchSet < pSwitchOnDistance * 2 )
			{
				pSet                                                =   "RhinoAverage";
			}
			else if( pSwitchSet < pSwitchOnDistance * 3 )
			{
				pSet                                                =   "RhinoMedium";
			}
			else if( pSwitchSet < pSwitchOnDistance * 4 )
			{
				pSet                                                =   "RhinoDifficult";
			}
			else if( pSwitchSet < pSwitchOnDistance * 5 )
			{
				pSet                                                =   "RhinoHard";
			}
			else if( pSwitchSet < pSwitchOnDistance * 6 )
			{
				pSet                                                =   "RhinoExtreme";
			}
			else if( pSwitchSet < pSwitchOnDistance * 7 )
			{
				pSet                                                =   "RhinoGodlike";
			}
			else if( pSwitchSet < pSwitchOnDistance * 8 )
			{
				pSet                                                =   "RhinoCybertrash";
			}
			else
			{
				pSet                                                =   "RhinoSpecial";
			}
		}
		
		// While boosting, star progress is rebuilt from the multiplier: multiplier 6 and distance
		// 100 give counter 3, target 300, and a pepper threshold of 9.
		if(GameData.player.playerScript != null && GameData.player.playerScript.pBoostActive)
		{
			pStarPieceCounter                                       =   (pMultiplier * 50) / pStarpieceDistance;
			pTargetPosition                                         =   pStarPieceCounter * pStarpieceDistance;
			pBuildPowerup                                           =   pMultiplier + 3;
		}
		
		int l_Distance                                              =   0;
		
		if(GameData.player.starPieces < 1)
		{
			l_Distance                                              =   Data.Shared["Pickups"].d["StarPieceDistance1"].i;
		}
		else if(GameData.player.starPieces < 4)
		{
			l_Distance                                              =   Data.Shared["Pickups"].d["StarPieceDistance2"].i;
		}
		else
		{
			l_Distance                                              =   Data.Shared["Pickups"].d["StarPieceDistance3"].i;
		}
		
		// When the player's star-piece tier changes the spacing, the counter is recomputed with
		// the new distance, but the target is left until the next star.
		if(l_Distance != pStarpieceDistance)
		{
			pStarPieceCounter                                       =   (pMultiplier * 50) / l_Distance;
			pStarpieceDistance                                      =   l_Distance;
		}
		
		pPickupSet													=	pSet + "Set";
	}
	
	/// <summary>
	/// Pools every pickup with x beyond (aMultiplier - 1) * 50, so aMultiplier 4 clears everything
	/// past x = 150.
	/// </summary>
	public void DestroyChildren(int aMultiplier)
	{
		
		GameObject m_GameObject 									=	null;
		
		for(int l_I  = pActivePickUps.Count - 1; l_I >= 0; l_I--)
		{
			m_GameObject											=	pActivePickUps[l_I];
			
			if(m_GameObject.transform.position.x > (aMultiplier -1) * 50)
			{
				pActivePickUps.Remove(m_GameObject);
				Scripts.poolManager.ReturnToPool(m_GameObject);
			}
		}
		
	}
}
