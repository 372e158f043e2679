/*
 * Controls the rhino runner with a small state machine. Start reads its "RhinoPlayer" settings,
 * and Update counts down the state timers, reads input and checks ground contact each frame.
 * FixedUpdate hovers the body over the ground with a raycast spring, sets the forward speed and
 * acts on the jump request that HandleKeyInput leaves in pJump. OnCollisionEnter sorts obstacle
 * hits into landing, breaking through or dying. SwitchState is the single place that applies the
 * face, animation and rigidbody constraints for a new state. Reset puts everything back to the
 * start position in IDLE.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerScript : MonoBehaviour {
	//Player States
	enum State {
		IDLE = 0,
		WALK,
		JUMP,
		DASH,
		CHEER,
		DIE,
		DEATH
	}
	
	enum MaterialState {
		NORMAL = 0,
		BERSERK
	}
	//Player Settings
	private string pAnimation = "Idle", pNextAnimation = "Idle";
	private const float pForceStrength = 0.18f;
	private GameObject pShadowModel;
	
	private State pState, pNextState;
	
	private bool pOnGround;
	
	public Transform pHeadTransform;
	
	//Data Vars
	private Dictionary<string, DicEntry> pPlayerData, pAnimationData, pPowerupData;
	
	protected RaycastHit pLastRayHit;
	
	private float pDashHeight;
	private float pRunSpeed, pGravityMagnitude;
	private float pScore, pTotalScore, pDistance;
	private int pDistanceMeter;
	
	/// <summary>
	/// Set when jumping and counted down in Update. While it is above zero, FixedUpdate leaves out
	/// the damping term, so the hover spring doesn't cancel the jump.
	/// </summary>
	private float pJumpIgnoreDamp;
	//Global physics(player base) variables.
	public Vector3 Friction = new Vector3(2, 2, 0);
	
	/// <summary>
	/// Set in Start to pRayCastDistance - pFloatDistance, 0.4 - 0.35 = 0.05. It scales how strongly
	/// the hover force reacts to height error.
	/// </summary>
	private float pConstRayCastDist;
	
	/// <summary>
	/// Each two-slot timer keeps its live countdown in slot 0 and the value to reload from in slot
	/// 1.
	/// </summary>
	private float[] pDashCounter = new float[2];
	
	private float pRayDown = 20;//max distance
	private float pFloatDist = 0.5f;//distance from ground floating on
	
	private float[] pDeathCounter = new float[2];
	private float[] pWaitTimer = new float[2];
	
	private float pRayCastDistance = 0.4f;//how far from ground to highest ground near by
	private float pFloatDistance = 0.35f;//how high to float
	private float pMinFloatDistance = 0.3f; //the lowest to float
	
	//Player physics vars
	public float pMaxSpeed = 4f;

	// jump stuff
	public float pJumpForce;
	private float pJumpCounter = 1f;
	
	private bool pJumping;//on jump
	private bool pAirborne;//not on ground
	private bool pJump;//on Jump/Action
		
	//Player game vars
	private Vector3 pStartLocation = new Vector3(); //position where the player starts running
	
	private bool pPlayable, pRunCheat;
	
	private float pFootStepTimer;
	private MaterialState pMaterial;
	
	//Player Particles
	private GameObject pWalkParticle;
	private ParticleSystem pWalkParticleSystem;
	
	private Currency pMoneyInventory;
	private Vector3 pPrevLocation;
	private RigidbodyConstraints pContraint;
	
	private void Start()
	{
		Debug.Log ("------------------------");
		Debug.Log ("-- INIT PLAYER SCRIPT --");
		
		
		rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
		transform.rotation = Quaternion.Euler(0, 270, 0);
		
		pShadowModel = Loader.LoadGameObject ("Shared", "DefaultShadowModel_Prefab");
		pShadowModel.transform.position = transform.position;
		
		gameObject.layer = LayerMask.NameToLayer("Player");
		pShadowModel.layer = LayerMask.NameToLayer("Player");
		//Loading player profile
		pPlayerData = Data.Shared["PlayerSettings"].d["RhinoPlayer"].d;
		pAnimationData = Data.Shared["AnimationSettings"].d["RhinoPlayer"].d;
		pPowerupData = Data.Shared ["Powerup"].d;
		
		animation.wrapMode = WrapMode.Loop;
		
		pHeadTransform = transform.Find("RhinoPlayerRoot/RhinoPlayer Bip/RhinoPlayer Pelvis/RhinoPlayer Spine/RhinoPlayer Spine1/RhinoPlayer Neck/RhinoPlayer Head/RhinoFaceNormal");
		
		//Player Settings
		pRunSpeed = pPlayerData["RunSpeed"].f;
		pJumpForce = pPlayerData["JumpForce"].f;
		
		pMaxSpeed = pPlayerData["MaxSpeed"].f;
		
		pWaitTimer[0] = pPlayerData["WaitTimer"].f;
		pWaitTimer[1] = pPlayerData["WaitTimer"].f;
		
		pDeathCounter[0] = pPlayerData["DeathCounter"].f;
		pDeathCounter[1] = pPlayerData["DeathCounter"].f;
		
		pDashCounter[0] = pPlayerData["DashCounter"].f;
		pDashCounter[1] = pPlayerData["DashCounter"].f;
		
		pDistanceMeter = 0;
		//Player
		pConstRayCastDist = pRayCastDistance - pFloatDistance;
		pGravityMagnitude = Physics.gravity.magnitude;
		
		pStartLocation = new Vector3(0,3,0);
		
		transform.position = pStartLocation;
		pShadowModel.transform.position = new Vector3( pStartLocation.x, 0.05f, pStartLocation.z);
		pPrevLocation = pStartLocation;
		
		pMoneyInventory = new Currency();
		
		// Keeps the Z and rotation freeze set above, so that leaving DASH and calling Reset can
		// restore it after DASH or DIE has replaced the constraints.
		pContraint = rigidbody.constraints;
		
		animation.Play("RhinoPlayerIdle");
		pWalkParticle = Loader.LoadGameObject("Shared", "Effects/ParticleSmokeWalk_Prefab");
		pWalkParticleSystem = pWalkParticle.transform.GetChild(0).particleSystem;
		// The player stays unplayable until the IDLE wait timer runs out and Update switches to
		// WALK.
		pPlayable = false;
	}
	
	private void Update()
	{
		if(Data.pause || GameData.updateGame == false)
			return;
		
		if(pState == State.IDLE || pState == State.DIE || pState == State.DEATH)
			pPlayable = false;
		
		pAirborne = rigidbody.velocity.y < -0.05f || rigidbody.velocity.y > 0.05f;
		
		if(pOnGround)
			pAirborne = false;
		
		// HandleKeyInput runs before CheckCollision, so input sees the ground state from the
		// previous frame. The distance gained is the x movement since pPrevLocation, which is
		// refreshed at the end of every Update.
		if(pPlayable)
		{
			addDistance( transform.position.x - pPrevLocation.x);
			pDistanceMeter++;
			HandleKeyInput();
			
			CheckCollision();
		}
		
		if(pJumpIgnoreDamp > 0)
			pJumpIgnoreDamp -= Time.deltaTime;
		
		// The run cheat triples both speeds, except during a dash. Otherwise a speed that differs
		// from the settings is put back each frame, and the dash block then reapplies its
		// multiplier. With MaxSpeed 4 and ChargeMultiplier 2, a dash runs at 8.
		if (pRunCheat && pState != State.DASH) {
			pRunSpeed = pPlayerData["RunSpeed"].f * 3;
			pMaxSpeed = pPlayerData["MaxSpeed"].f * 3;
		}
		else if (pRunCheat == false && pPlayerData["MaxSpeed"].f != pMaxSpeed) {
			pRunSpeed = pPlayerData["RunSpeed"].f;
			pMaxSpeed = pPlayerData["MaxSpeed"].f;
		}

		if(pState == State.DASH)
		{
			pRunSpeed = pPlayerData["RunSpeed"].f * pPlayerData["ChargeMultiplier"].f;
			pMaxSpeed = pPlayerData["MaxSpeed"].f * pPlayerData["ChargeMultiplier"].f;
		}
					
		switch(pState)
		{
		case State.IDLE:
			pWaitTimer[0] -= Time.deltaTime;
			if (pWaitTimer[0] <= 0)
			{
				pWaitTimer[0] = pWaitTimer[1];
				
				pNextState = State.WALK;
				SwitchState();
				
				pPlayable = true;
			}
			break;
		case State.WALK:
			if (!pOnGround) {
				pNextState = State.JUMP;
				SwitchState ();
			}
			else {
				pFootStepTimer -= Time.deltaTime;
				if (pFootStepTimer <= 0)
				{
					pFootStepTimer = 0.35f;
				}
			}
			break;
		
		case State.JUMP:
			if (pOnGround)
			{
				pJumping = false;
				
				pNextState = State.WALK;
				SwitchState();
			}
			break;
			
		case State.CHEER:
			break;
			
		case State.DASH:
			pDashCounter[0] -= Time.deltaTime;
			if (pDashCounter[0] <= 0)
			{
				pDashCounter[0] = pDashCounter[1];
				
				pNextState = State.WALK;
				SwitchState();
			}
			break;
			
		case State.DIE:
			pDeathCounter[0] -= Time.deltaTime;
			if (pDeathCounter[0] < 0)
			{
				pNextState = State.DEATH;
				SwitchState();
				
				pWalkParticleSystem.enableEmission = false;
			}
			break;
		
		// Reset sets the state to IDLE, so this runs once per death.
		case State.DEATH:
			Reset();
			break;
			
		default:
			break;
		}
		
		pPrevLocation = transform.position;
	}
	
	/// <summary>
	/// Physics run updates
	/// </summary>
	private void FixedUpdate()
	{
		if(GameData.updateGame == false)
			return;
		
		//Vertical movement
		RaycastHit aHit;
		
		// The spring ray starts 0.3 above the pivot and reaches 0.4. Force = 0.5 + (0.5 -
		// distance) / 0.05 * 0.18, in units of the body's weight. At distance 0.35 this gives 0.5
		// + 3 * 0.18 = 1.04. The force balances at about 1, near distance 0.36, so the pivot rests
		// roughly 0.06 above the hit point.
		if(Physics.Raycast(transform.position+ new Vector3(0,0.3f,0), Vector3.down, out aHit, pRayCastDistance, 1 << LayerMask.NameToLayer("Default") | 1 << GameData.obstacleLayer))
		{
			pLastRayHit = aHit;
			float zDif = pFloatDist - aHit.distance;
			
			float force = (0.5f + ((zDif / pConstRayCastDist) * (pForceStrength)));
			
			if(aHit.distance < pMinFloatDistance)
			{
				force += ((pMinFloatDistance - aHit.distance)*pForceStrength);
			}
			
			// The dot product is the downward speed. Adding 0.8 times it brakes falls and weakens
			// the lift while rising. Leaving it out while pJumpIgnoreDamp is above zero keeps
			// jumps from being braked.
			if(pJumpIgnoreDamp <= 0)
			{
				Vector3 vec = this.rigidbody.velocity;
				float dot = Vector3.Dot(vec, Vector3.down);
				force +=(0.8f * dot);
			}
			
			Vector3 movevector = Vector3.up * force * (rigidbody.mass * pGravityMagnitude);
			this.rigidbody.AddForce(movevector);
		}else{
			// -1 marks that no ground lay within the ray's reach.
			pLastRayHit.distance = -1;	
		}
		
		if(!pPlayable)
			return;
		
		if(pState != State.IDLE && pState != State.DIE && pState != State.DEATH) {
			// Forward speed is set outright to pMaxSpeed each physics step, not accelerated.
			rigidbody.velocity = new Vector3(pMaxSpeed, rigidbody.velocity.y, rigidbody.velocity.z);
		}
		
		if(pJump) {
			pJump = false;
			
			// The request is cleared either way; it only launches when grounded and not already
			// jumping.
			if(!pAirborne && !pJumping) {
				pJumping = true;
					rigidbody.velocity = new Vector3(rigidbody.velocity.x,pJumpForce,rigidbody.velocity.z);
			}
		}
		
		if(rigidbody.velocity.y<-10)
			rigidbody.velocity = new Vector3(rigidbody.velocity.x, -10,rigidbody.velocity.z);
		
		if(this.rigidbody.transform.position.y <= -5 )
		{
			this.rigidbody.velocity = new Vector3(0,0,0);
			transform.position = new Vector3(transform.position.x,transform.position.y,transform.position.z);
		}
		// Keeps the height captured when the dash began, together with the Y freeze set in
		// SwitchState.
		if(pDashHeight != this.rigidbody.position.y && pState == State.DASH)
		{
			transform.position = new Vector3(transform.position.x,pDashHeight,transform.position.z);
		}
		
		pWalkParticle.transform.position = transform.position;
	}
	
	private void CheckCollision()
	{
		pOnGround = false;
		
		RaycastHit aHit;
		Vector3 pos = transform.position;
		
		// The grounded ray reaches 10 units but counts as contact only within 0.5 of an origin 0.2
		// above the pivot. The shadow follows any hit, even when the player is airborne.
		if(Physics.Raycast(transform.position + new Vector3(0,0.2f,0), Vector3.down, out aHit, 10, 1 << LayerMask.NameToLayer("Default") | 1 << GameData.obstacleLayer))
		{
			if(aHit.distance < 0.5f)
			{
				pOnGround = true;
				if(pWalkParticleSystem.enableEmission == false)
					pWalkParticleSystem.enableEmission = true;
				}
			else{
				pOnGround = false;
				
			}
			pShadowModel.transform.position = aHit.point + new Vector3(0,0.05f,0);
			
		}
		else{
			pOnGround = false;
		}
		if(pOnGround == false && pWalkParticleSystem.enableEmission == true)
			pWalkParticleSystem.enableEmission = false;
	}
	
	private void OnCollisionEnter(Collision aCollision)
	{
		if(aCollision.gameObject.layer == LayerMask.NameToLayer("Obstacles"))
		{
			GameObject obj = aCollision.gameObject;
			
			// Hits on an un-cloned child are credited to its parent. The name must split on '_'
			// into at least three parts, and the third must be at least 7 characters long;
			// otherwise parts[2] or Substring throws. Substring drops the last 7 characters, the
			// length of "(Clone)", so "Obstacle_01_Crate(Clone)" yields "Crate".
			if(!aCollision.gameObject.name.Contains("(Clone)"))
			{
				obj = aCollision.gameObject.transform.parent.gameObject;
			}
			
			string[] parts = obj.name.Split('_');
			
			string name = parts[2];
			
			name = name.Substring(0,name.Length - 7);
			
			if(name == string.Empty)
			{
				return;
			}
			
			ContactPoint contact = aCollision.contacts[0];
			
			Debug.DrawLine(contact.point, contact.point + contact.normal, Color.blue, 5.0F);
			Debug.DrawLine(contact.point, contact.point + Vector3.up * 2, Color.white, 5.0F);
			
			bool walkable = false;
			bool topHit = false;
			bool destroy = false;
			
			// A normal of y >= 0.7 means landing on top. A normal of y <= -0.7 means striking the
			// underside, which is ignored.
			if(contact.normal.y >= 0.7)
			{
				walkable = true;
			}
			
			if(contact.normal.y <= -0.7 && topHit == false)
			{
				return;
			}
			
			// Side hits break destroyable obstacles only during a dash and leave the player alive
			// otherwise. Non-destroyable obstacles kill on a side hit.
			if(walkable == false)
			{
				if(Scripts.obstacleManager.isDestroyable(name))
				{
					if(topHit){
						Scripts.obstacleManager.DestroyObstacle(obj , name );
					}
					else if(pState == State.DASH)
					{
						Scripts.obstacleManager.DestroyObstacle(obj , name );
					}else{
						Debug.Log ("Blaat");
					}
					
				}else{
					destroy = true;
				}
			}
			
			if(walkable == true)
			{
				if(Scripts.obstacleManager.isDestroyable(name) && topHit == true)
				{
					Scripts.obstacleManager.DestroyObstacle(obj , name );
				}
				
				// Landing on a top that isn't listed as walkable kills as well.
				if(Scripts.obstacleManager.isWalkable(name))
				{
					return;
				}
				
				destroy = true;	
			}
			
			if(destroy)
			{
				pNextState = State.DIE;
				SwitchState();
				
			}
		}
	}
	
	private void HandleKeyInput()
	{
		if(GameData.player.input["Jump"] > 0) {
			// A jump needs ground contact and no jump in progress or pending. The 0.2 s damp
			// window protects the launch velocity set later in FixedUpdate.
			if(pOnGround && !pJumping && !pJump) {
				pNextState = State.JUMP;
				SwitchState ();
				Scripts.audioManager.PlaySFX ("Player/RhinoJump");
	
				pJump = true;
				pJumpIgnoreDamp = 0.2f;
			}
		}
		
		if(GameData.player.input["Action"] > 0 && pState != State.DASH) {
			if(pOnGround)
			{
				pNextState = State.DASH;
				SwitchState();
			}
		}
		
		if(GameData.player.input["DebugLongTap"] > 0.1f) {
			Scripts.levelScript.PauseGame();
		}
		
		// Cheat keys edit the shared settings entries directly, so Reset, which rereads them,
		// keeps the changes. MaxSpeed edits take effect through the correction in Update.
		if(Data.cheats)
		{
			if(Input.GetKeyUp(KeyCode.KeypadMinus)){
				pPlayerData["MaxSpeed"].f -= 0.5f;
			}
			if(Input.GetKeyUp(KeyCode.KeypadPlus)){
				pPlayerData["MaxSpeed"].f += 0.5f;
			}
			
			if(Input.GetKeyUp(KeyCode.KeypadDivide)){
				pPlayerData["JumpForce"].f -= 0.5f;
				pJumpForce = pPlayerData["JumpForce"].f;
			}
			if(Input.GetKeyUp(KeyCode.KeypadMultiply)){
				pPlayerData["JumpForce"].f += 0.5f;
				pJumpForce = pPlayerData["JumpForce"].f;
			}
						
			if(Input.GetKey(KeyCode.Z) && Data.cheats) {
				pRunCheat = true;
			}else if(pRunCheat && Data.cheats) {
				pRunCheat = false;
			}
		}
	}
	
	private void SwitchState()
	{
		pMaterial = MaterialState.NORMAL;
		// Leaving a dash early, as a jump does, undoes its Y freeze too.
		if (pState == State.DASH)
		{
			rigidbody.constraints = pContraint;
		}
		switch(pNextState)
		{
			case State.IDLE:
				pNextAnimation = "Idle";
				changeFace("Normal");
				
				pPlayable = true;
				break;
			case State.WALK:
				pNextAnimation = "Walk";
				pWalkParticleSystem.enableEmission = true;
				changeFace("Normal");
				break;
			case State.JUMP:
				changeFace("LongJump");
				pNextAnimation = "Jump";
				break;
			case State.CHEER:
				changeFace("Happy");
				pNextAnimation = "Cheer";
				break;
			case State.DASH:
				changeFace("Dash");
				pMaterial = MaterialState.BERSERK;
				pNextAnimation = "Dash";
				pDashCounter[0] = pDashCounter[1];
				
				// The height is captured here, and the constraints become Y-freeze only, which
				// drops the Z and rotation freeze until the dash ends.
				pDashHeight = rigidbody.position.y;
				rigidbody.constraints = RigidbodyConstraints.FreezePositionY;
				break;
			case State.DIE:
				changeFace("Death");
				pNextAnimation = "Death";
				
				Debug.Log ("DIE RHINO!!");
				// With only rotation frozen, the death velocity (up pJumpForce + 5, -3 along Z)
				// throws the body off the track plane.
				rigidbody.velocity = new Vector3(0, 0 , 0);
				rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
				rigidbody.velocity=new Vector3(0, pJumpForce + 5 , -3);
				
				transform.rotation = Quaternion.Euler(0,0,0);
				break;
			case State.DEATH:
				changeFace("Death");
				break;
		}
		
		// pState still holds the old state here, so this clears pJumping only when leaving a dash.
		if (pState == State.DASH && pJumping)
		{
			pJumping = false;
		}
		
		pState = pNextState;
		
		SetNextAnimation();
	}
	
	private void SetNextAnimation()
	{
		// A crossfade only runs when the animation actually changes, and the clip name gets the
		// "RhinoPlayer" prefix.
		if (pAnimation != pNextAnimation)
		{
			pAnimation = pNextAnimation;
			animation.CrossFade("RhinoPlayer" + pAnimation,0.25f);
		}
	}
	
	private void Reset()
	{
		// Settings are reread from pPlayerData, so cheat edits persist. pScore is zeroed before
		// being written to GameData, which therefore shows 0. pTotalScore is not cleared.
		Scripts.levelScript.resetGame();
		
		changeFace("Normal");
		
		//Player Settings
		pRunSpeed = pPlayerData["RunSpeed"].f;
		pJumpForce = pPlayerData["JumpForce"].f;
		
		pMaxSpeed = pPlayerData["MaxSpeed"].f;
		
		pWaitTimer[0] = pPlayerData["WaitTimer"].f;
		pWaitTimer[1] = pPlayerData["WaitTimer"].f;
		
		pDeathCounter[0] = pPlayerData["DeathCounter"].f;
		pDeathCounter[1] = pPlayerData["DeathCounter"].f;
		
		pDashCounter[0] = pPlayerData["DashCounter"].f;
		pDashCounter[1] = pPlayerData["DashCounter"].f;
		
		pDashHeight = 0;
		
		pPlayable = false;
		pJump = false;
		
		pJumping = false;//on jump
		pAirborne = false;//not on ground
	
		
		pDistanceMeter = 0;
		pDistance = 0;
		pScore = 0;
		
		pAnimation = "Idle";
		pNextAnimation = "Idle";
		pState = State.IDLE;
		
		animation.Play("RhinoPlayerIdle");
		
		pWalkParticleSystem.Clear ();
		pWalkParticleSystem.enableEmission = false;
		
		pWalkParticle.transform.position = new Vector3(pStartLocation.x, 0.05f, pStartLocation.z);
		
		pWalkParticleSystem.Clear ();
		
		transform.rotation = Quaternion.Euler(0, 270, 0);
		transform.position = pStartLocation;
		pShadowModel.transform.position = new Vector3(pStartLocation.x, 0.05f, pStartLocation.z);
		rigidbody.velocity = new Vector3(0, 0 , 0);
	
		rigidbody.constraints = pContraint;
		
		GameData.player.score = Mathf.FloorToInt(pScore);
		GameData.player.distance =  Mathf.FloorToInt(pDistance);
	}
	
	private void changeMaterial()
	{
		Transform Root = transform.GetChild(0);
		
		switch(pMaterial)
		{
			case MaterialState.NORMAL:
				Root.renderer.material = Loader.LoadMaterial("Shared", "Characters/RhinoPlayer_Material");
				break;
			case MaterialState.BERSERK:
				Root.renderer.material = Loader.LoadMaterial("Shared", "Characters/RhinoPlayerBerserk_Material");
				break;	
		}
		
	}
	
	private void changeFace(string aFace)
	{
		
		// Swaps in the face mesh from a temporarily loaded prefab child, then destroys the
		// temporary object and the replaced mesh.
		GameObject newHeadMesh = Loader.LoadChildObject("Shared", "Characters/RhinoPlayerFaces_Prefab", "RhinoFace" + aFace);
		Mesh oldHeadMesh = pHeadTransform.gameObject.GetComponent<MeshFilter>().mesh;
		pHeadTransform.gameObject.GetComponent<MeshFilter>().mesh = newHeadMesh.GetComponent<MeshFilter>().mesh;
		Destroy(newHeadMesh);
		Destroy(oldHeadMesh);
	}
	
	public void scorePickup(string aType, int aScore)
	{
		scorePickup (aType, aScore, string.Empty);
	}
	
	public void scorePickup(string aType, int aScore, string aName)
	{
		// A powerup starts a dash only when its settings entry has Type "Dash". Each "Score"
		// pickup counts 1 toward both the money under aName and the score, whatever aScore is.
		switch (aType){
		case "Powerup":
			if(pPowerupData[aName].d["Type"].s == "Dash") {
				pNextState = State.DASH;
				SwitchState();
			}
		break;
		case "Score":
			
			pMoneyInventory.addMoney(aName, 1);
			addScore(1);
			break;
		
		}
	}
	
	public void addDistance(float aScore)
	{
		pDistance += aScore;
		// The floored total is pushed to GameData before the interface refreshes its distance
		// display.
		GameData.player.distance =  Mathf.FloorToInt(pDistance);
		
		Scripts.interfaceScript.updateDistance();
	}
	
	public void addScore(float aScore)
	{
		pScore += aScore;
		GameData.player.score =  Mathf.FloorToInt(pScore);
		pTotalScore += aScore;
	}		
}
