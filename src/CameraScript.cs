/*
 * Keeps a camera following a target, with framing read from the shared "Camera" data. Start,
 * LateUpdate, resetCamera and ActivateGameCam place it the same way: take the target position,
 * zero the locked axes, then add offset and pMoveOffset, and look at a point masked the same way.
 * LateUpdate runs only while pUpdate and GameData.updateGame are both set. It then eases
 * pMoveOffset toward a target set by addMoveOffset and adds CameraShake jitter last. deathMovement
 * and ShopCamera stop the following; resetCamera or ActivateGameCam start it again.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraScript : MonoBehaviour {
	public Transform target;
	public Vector3 offset = new Vector3();
	public float fov = 40.0f;
	public Vector3 targetOffset = new Vector3();
	/// <summary>
	/// A component equal to exactly 1 replaces that target coordinate with 0, so the camera never
	/// moves along that axis.
	/// </summary>
	public Vector3 pUpdateAxis = new Vector3();
	/// <summary>
	/// Same masking rule as pUpdateAxis, but applied to the look-at point.
	/// </summary>
	public Vector3 pLookAtAxis = new Vector3();
	/// <summary>
	/// Added to both the position and the look-at point; only its x is animated, in LateUpdate.
	/// </summary>
	public Vector3 pMoveOffset = new Vector3();
	/// <summary>
	/// The x value that pMoveOffset eases toward during a move started by addMoveOffset.
	/// </summary>
	public Vector3 pTargetOffset = new Vector3();

	/// <summary>
	/// Key into the Camera data that Start uses for FoV, offsets and axis locks.
	/// </summary>
	private string pCameraSetting = "SideView";
	
	private bool pUpdate;
	private List<CameraShake> pCameraShakes;

	/// <summary>
	/// True from addMoveOffset until a negative-x move passes its target; it picks which branch of
	/// the move runs.
	/// </summary>
	private bool pDisableAction;
	private bool pBothways;

	private Dictionary<string, DicEntry> pData;

	void Start () {
		// fieldOfView is assigned again from the current setting below, and that later value sets
		// the view angle.
		camera.fov = Data.Shared["Camera"].d["Default"].d["FoV"].f;
		pData = Data.Shared["Camera"].d;
		fov = pData[pCameraSetting].d["FoV"].f;
		camera.fieldOfView = fov;
		offset = GenericFunctionsScript.VectorFromList(pData[pCameraSetting].d["Offset"].l);
		targetOffset = GenericFunctionsScript.VectorFromList(pData[pCameraSetting].d["targetOffset"].l);
		pUpdateAxis = GenericFunctionsScript.VectorFromList(pData[pCameraSetting].d["MovementLock"].l);
		pLookAtAxis = GenericFunctionsScript.VectorFromList(pData[pCameraSetting].d["LookAtLock"].l);

		Vector3 tempPos = target.position;
		// Example: a lock of (0,1,0) with the target at (12,3,0) gives (12,0,0), so the camera
		// follows in x but not in height.
		if(pUpdateAxis.x == 1.0f)
			tempPos.x = 0.0f;
		if(pUpdateAxis.y == 1.0f)
			tempPos.y = 0.0f;
		if(pUpdateAxis.z == 1.0f)
			tempPos.z = 0.0f;
		Vector3 tempLookAt = target.position;
		if(pLookAtAxis.x == 1.0f)
			tempLookAt.x = 0.0f;
		if(pLookAtAxis.y == 1.0f)
			tempLookAt.y = 0.0f;
		if(pLookAtAxis.z == 1.0f)
			tempLookAt.z = 0.0f;
		
		this.transform.position = tempPos + offset + pMoveOffset;
		this.transform.LookAt(tempLookAt + targetOffset + pMoveOffset);
		pCameraShakes = new List<CameraShake>();
		pUpdate = true;
	}
	
public void LateUpdate () {
		// The camera freezes while the game is paused or after deathMovement.
		if(!pUpdate || !GameData.updateGame)
			return;
		Vector3 tempPos = target.position;
		if(pUpdateAxis.x == 1.0f)
			tempPos.x = 0.0f;
		if(pUpdateAxis.y == 1.0f)
			tempPos.y = 0.0f;
		if(pUpdateAxis.z == 1.0f)
			tempPos.z = 0.0f;
		Vector3 tempLookAt = target.position;
		if(pLookAtAxis.x == 1.0f)
			tempLookAt.x = 0.0f;
		if(pLookAtAxis.y == 1.0f)
			tempLookAt.y = 0.0f;
		if(pLookAtAxis.z == 1.0f)
			tempLookAt.z = 0.0f;
		
		this.transform.position = tempPos + offset + pMoveOffset;
		this.transform.LookAt(tempLookAt + targetOffset + pMoveOffset);
		// With a positive target x the offset grows at 4 units per second and the move ends once
		// it passes the target; at 60 fps, a target of 2 takes about 30 frames. With a negative
		// target x it shrinks at 6 units per second, pTargetOffset is cleared once it passes, and
		// the next frame ends the move. In both cases pMoveOffset keeps its last value until
		// resetCamera or ResetCameraShake zeroes it.
		if(pBothways){
			if(pMoveOffset.x < pTargetOffset.x && !pDisableAction){
				pMoveOffset.x += Time.deltaTime*4.0f;
				if(pMoveOffset.x > pTargetOffset.x){
					pBothways = false;
				}
			}
			else if(pMoveOffset.x > pTargetOffset.x && pDisableAction){
				pMoveOffset.x -= Time.deltaTime*6.0f;
				if(pMoveOffset.x < pTargetOffset.x){
					pDisableAction = false;
					pTargetOffset = new Vector3(0.0f, 0.0f, 0.0f);
				}
			}
			else{
				pBothways = false;
			}
		}
		if(Data.debug)
		{
			//To make sure that this will never work in a deployed version!
			// pressing ~ "If Android and finger position is on the display and not on the work out area!
			if(Input.GetKeyDown(KeyCode.BackQuote) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began && Input.GetTouch(0).position.sqrMagnitude < 2500.0f))
			{
				// Toggles the FPS display: removes FPSScript if it is present, otherwise adds it.
				// The touch test uses a squared distance below 2500, so only touches within 50
				// pixels of the screen's bottom-left corner count.
				FPSScript fps = this.gameObject.GetComponent<FPSScript>();
				if(fps != null)
				{
					Destroy(fps);
				}
				else
				{
					this.gameObject.AddComponent<FPSScript>();
				}
			}
		}
		// The shakes run after this frame's fresh placement, so their jitter is added on top of it
		// instead of building up over frames.
		HandleCameraShakes();
		
	}
	
	/// <summary>
	/// Each call starts the move again from a zero offset.
	/// </summary>
	public void addMoveOffset(Vector3 aOffset, bool aBothways){
		pTargetOffset = aOffset;
		pDisableAction = true;
		pBothways = true;
		pMoveOffset = new Vector3();
	}

	/// <summary>
	/// Leaves the camera where it is; only resetCamera or ActivateGameCam set pUpdate again.
	/// </summary>
	public void deathMovement(){
		pUpdate = false;
	}

	/// <summary>
	/// This placement still uses the current pMoveOffset, because it is cleared only afterwards;
	/// the next LateUpdate uses the zeroed offset.
	/// </summary>
	public void resetCamera(){
		pUpdate = true;
		Vector3 tempPos = target.position;
		if(pUpdateAxis.x == 1.0f)
			tempPos.x = 0.0f;
		if(pUpdateAxis.y == 1.0f)
			tempPos.y = 0.0f;
		if(pUpdateAxis.z == 1.0f)
			tempPos.z = 0.0f;
		Vector3 tempLookAt = target.position;
		if(pLookAtAxis.x == 1.0f)
			tempLookAt.x = 0.0f;
		if(pLookAtAxis.y == 1.0f)
			tempLookAt.y = 0.0f;
		if(pLookAtAxis.z == 1.0f)
			tempLookAt.z = 0.0f;
		
		this.transform.position = tempPos + offset + pMoveOffset;
		this.transform.LookAt(tempLookAt + targetOffset + pMoveOffset);
		pUpdate = true;
		pTargetOffset = new Vector3();
		pDisableAction = false;
		pBothways = false;
		pMoveOffset = new Vector3();
		pCameraShakes = new List<CameraShake>();
	}
	
	/// <summary>
	/// Needs Start to have created the list first. The same shake object is kept, and
	/// HandleCameraShakes lowers its duration in place.
	/// </summary>
	public void AddCameraShake(CameraShake aCameraShake){
		pCameraShakes.Add(aCameraShake);
	}	
	
	/// <summary>
	/// Cancels the move offset and all shakes without placing the camera again; the next LateUpdate
	/// applies the change.
	/// </summary>
	public void ResetCameraShake(){
		pDisableAction = false;
		pBothways = false;
		pMoveOffset = new Vector3();
		pCameraShakes = new List<CameraShake>();
	}
	
	void HandleCameraShakes(){
		CameraShake tempShake = null;
		// Walks backwards so that RemoveAt does not shift entries that have not been visited yet.
		for(int i = pCameraShakes.Count-1; i >= 0; --i){
			tempShake = pCameraShakes[i];
			// Dividing by timeScale counts time unscaled: at timeScale 0.5, a scaled delta of 0.02
			// s counts as 0.04 s.
			tempShake.duration -= Time.deltaTime/Time.timeScale;
			
			if(tempShake.duration <= 0.00f){
				pCameraShakes.RemoveAt(i);
			}
			else{
				Vector3 tempVec = new Vector3();
				// Random.Range with ints excludes its maximum. Before fallOff, each axis moves -4
				// to 5 times intensity; after it, -2 to 1. With intensity 0.1 that is at most 0.5,
				// then 0.2.
				if(tempShake.duration > tempShake.fallOff){
					int x = Random.Range(1, 11)-5;
					int y = Random.Range(1, 11)-5;
					int z = 0;
					tempVec = new Vector3(x*tempShake.intensity, y*tempShake.intensity, z);
				}
				else{
					int x = Random.Range(1, 5)-3;
					int y = Random.Range(1, 5)-3;
					int z = 0;
					tempVec = new Vector3(x*tempShake.intensity, y*tempShake.intensity, z);
				}
				
				// Each active shake adds its own jitter, so shakes that overlap add up.
				transform.position = transform.position + tempVec;
			}
		}		
	}

	/// <summary>
	/// Stops the following and frames an object found by name; if none is found, the camera just
	/// stays where it was.
	/// </summary>
	public void ShopCamera(){
		pUpdate = false;
		GameObject tempShop = GameObject.Find("Baboon_Prefab(Clone)");
		if(tempShop){
			transform.position = tempShop.transform.position;
			transform.LookAt(tempShop.transform.position);
			Vector3 tempOffset = GenericFunctionsScript.VectorFromList(pData["Shop"].d["Offset"].l);
			Vector3 tempTargetOffset = GenericFunctionsScript.VectorFromList(pData["Shop"].d["targetOffset"].l);
			Vector3 tempUpdateAxis = GenericFunctionsScript.VectorFromList(pData["Shop"].d["MovementLock"].l);
			Vector3 tempLookAtAxis = GenericFunctionsScript.VectorFromList(pData["Shop"].d["LookAtLock"].l);
			
			Vector3 tempPos = tempShop.transform.position;
			if(tempUpdateAxis.x == 1.0f)
				tempPos.x = 0.0f;
			if(tempUpdateAxis.y == 1.0f)
				tempPos.y = 0.0f;
			if(tempUpdateAxis.z == 1.0f)
				tempPos.z = 0.0f;
			Vector3 tempLookAt = target.position;
			if(tempLookAtAxis.x == 1.0f)
				tempLookAt.x = 0.0f;
			if(tempLookAtAxis.y == 1.0f)
				tempLookAt.y = 0.0f;
			if(tempLookAtAxis.z == 1.0f)
				tempLookAt.z = 0.0f;

			transform.position = tempPos + tempOffset;
			// Subtracting tempOffset.z brings the look-at z back to tempPos.z, so the camera looks
			// toward the object's depth with a downward tilt of 0.7.
			transform.LookAt(transform.position - new Vector3(0.0f, 0.7f, tempOffset.z));
		}
	}

	/// <summary>
	/// Places the camera like Start but does not read the settings again; it clears the shakes and
	/// keeps any move offset.
	/// </summary>
	public void ActivateGameCam(){
		Vector3 tempPos = target.position;
		if(pUpdateAxis.x == 1.0f)
			tempPos.x = 0.0f;
		if(pUpdateAxis.y == 1.0f)
			tempPos.y = 0.0f;
		if(pUpdateAxis.z == 1.0f)
			tempPos.z = 0.0f;
		Vector3 tempLookAt = target.position;
		if(pLookAtAxis.x == 1.0f)
			tempLookAt.x = 0.0f;
		if(pLookAtAxis.y == 1.0f)
			tempLookAt.y = 0.0f;
		if(pLookAtAxis.z == 1.0f)
			tempLookAt.z = 0.0f;
		
		this.transform.position = tempPos + offset + pMoveOffset;
		this.transform.LookAt(tempLookAt + targetOffset + pMoveOffset);
		pCameraShakes = new List<CameraShake>();
		pUpdate = true;
	}
}
