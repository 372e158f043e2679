/*
 * Ends a player boost once the player has moved a set distance along x from where this object woke
 * up. Awake reads the player's boost setting and plays the launch sound and particle. Update
 * checks the distance only after ActivateBoost has been called.
 */
using UnityEngine;

public class Boost : MonoBehaviour {

	private float pDistance;
	private float pStart;
	private float pTime;
	private bool pUpdate;
	private Transform pTransform;
	private string pType = string.Empty;

	// Use this for initialization
	void Awake () {
		pType = GameData.player.playerScript.pBoostSetting;
		pDistance = Data.Shared["Boost"].d[pType].d["Distance"].f;
		pTransform = GameData.player.playerScript.PlayerTransform;
		pStart = pTransform.position.x;
		if(Data.Shared["Boost"].d[pType].d["Sound"].s.Length > 1){
			Scripts.audioManager.PlaySFX("Misc/"+Data.Shared["Boost"].d[pType].d["Sound"].s);
		}
		if(pType == "Superman"){
			Scripts.levelScript.starSuperman();
		}
		Loader.LoadParticle("BoostLaunch",pTransform);
		Scripts.audioManager.PlaySFX("Player/RhinoFly", 1.0f, -1);
	}
	
	// Update is called once per frame
	void Update () {
		if(!pUpdate)
			return;
		// Example: a start x of 10 with Distance 25 ends the boost on the first frame the player's
		// x reaches 35.
		if(pTransform.position.x >= pStart+pDistance){
			pUpdate = false;
			DestroyMe();
			Debug.Log("BOOST IS OVER");
		}
	}

	public void ActivateBoost(){
		pUpdate = true;
	}

	/// <summary>
	/// Stops the looping RhinoFly sound, which DestroyMe does not do, but it does not call
	/// ResetBoost on the player.
	/// </summary>
	public void Destroy(){
		Scripts.audioManager.StopSound("RhinoFly");
		Destroy(gameObject);
		if(pType == "Superman"){
			Scripts.levelScript.stopSuperman();
		}
	}

	void DestroyMe(){
		GameData.player.playerScript.ResetBoost();
		Destroy(gameObject);
		if(pType == "Superman"){
			Scripts.levelScript.stopSuperman();
		}
	}
}
