/*
 * Sets up and runs the "Level" scene. Awake builds the pickup, obstacle and level managers, the
 * camera, player, props, best-distance signs and linear fog, and registers them in the Scripts
 * registry. It then starts a timed loop of rhino idle animations, which StartLevel cancels. Update
 * moves flag objects ahead of the player in each 1000-unit stretch and forwards input once it is
 * accepted. Pause, unpause, superman, completion, retry and quit change Time.timeScale, shared
 * Data/GameData flags and the Jungle, RhinoChiliPepper and Superman track volumes read from
 * Data.Shared["Misc"]. Retry and quit both rebuild the level through resetGame.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Random = UnityEngine.Random;
 
// Script with basic level functions. For now used to test out the level and obstacle creations.
public class LevelScript : MonoBehaviour
{
	public InterfaceScript interfaceScript;
	
	/// <summary>
	/// Stays false until StartLevel sets it and QuitGame clears it again; Update only forwards
	/// input to the input manager while it is true.
	/// </summary>
	private bool acceptUserInput;
	
	public GameObject interfaceRoot;
    public GameObject pCamera;
	
	private GameObject pTileLevelObject;
	
	public PlayerController pPlayerController;
    
	/// <summary>
	/// Static, so it is shared by every instance and replaced with a new "Effects" object on each
	/// Awake.
	/// </summary>
	public static GameObject effectGroup = null;
    
    private PickupManager pPickupManager;
    private ObstacleManager pObstacleManager;
    private LevelManager pLevelManager;
    
    private GameObject pBaboon;
    private GameObject pBaboonDummy;
    private GameObject pShopCam;
    private GameObject pBestSignSmall;
    private UILabel pBestDistanceSmall;
    private GameObject pBestSignBig;
    private UILabel pBestDistanceBig;
    
    /// <summary>
    /// Holds Flag1 to Flag4 at indices 0 to 3; Update and SetRhinoFriend move them along the track.
    /// </summary>
    private List<GameObject> pRhinoFriends;
    /// <summary>
    /// The flag placed for the current 1000-unit stretch; while it is set, Update places no new
    /// flag.
    /// </summary>
    private GameObject pActiveFriend;
    /// <summary>
    /// Count of flags handed out so far; Update only places flags while it is below 5, and
    /// RetryGame resets it to 0.
    /// </summary>
    private int pRhinoFlagNR;
    
    private GameObject pBoilParticle;
    
    /// <summary>
    /// Saved by PauseGame and restored by UnPauseGame; it starts at 1, so unpausing without a prior
    /// pause restores normal speed.
    /// </summary>
    private float pTimeScale = 1f;
    
    public Localization localization;
    
    /// <summary>
    /// True between starSuperman and stopSuperman; pause and unpause use it to decide which music
    /// track stays audible.
    /// </summary>
    private bool pSuperman;

    private GameObject pMiniclipManager;
    
//---------------------------  Initialize  -----------------------
    
    void Awake()
    {
		// Outside the Level scene only this component is removed, and the return skips all the
		// setup below.
		if(Data.scene != "Level")
		{
			Destroy(this);
			return;
		}
		
		if(GameData.usesTouch)
		{
			Options.EnableTouch();
		}
		
		// Registered here and cleared again in OnDestroy.
		Scripts.levelScript = this;

        GameObject gObject = GameObject.Find("Interface");
        interfaceScript = gObject.GetComponent<InterfaceScript>();

        effectGroup = new GameObject("Effects");
        
        Scripts.poolManager = new PoolManager();
        
        if(GameData.branding == "Miniclip")
        {
            pMiniclipManager = new GameObject("MiniclipAPI");
            pMiniclipManager.AddComponent<MiniclipManager>();
        }
		
        gObject = new GameObject("PickupManager");
        pPickupManager = gObject.AddComponent<PickupManager>();
        Scripts.pickupManager = pPickupManager;
        
        gObject = new GameObject("ObstacleManager");
        pObstacleManager = gObject.AddComponent<ObstacleManager>();
        Scripts.obstacleManager = pObstacleManager;

        pTileLevelObject = new GameObject("TileLevelObject");
        pLevelManager = pTileLevelObject.AddComponent<LevelManager>();
        
		// Create Main Camera
        pCamera = GameObject.Find("MainCamera");
        // The camera behaviour is added at runtime to the existing MainCamera object; its target
        // is set further down, once the player exists.
        Scripts.cameraScript = pCamera.AddComponent<CameraScript>();

        // Create Player
        gObject = new GameObject("PlayerObject");
        pPlayerController = gObject.AddComponent<PlayerController>();

		
		GameData.player.playerScript = pPlayerController;
        
        pPlayerController.SetPlayer(GameData.playerSetting);
        // Only call after playerController is active and settings are set
        pLevelManager.InitBlocks();

        // Create Baboon (TEMP)
        pBaboon = Loader.LoadGameObject("Shared", "Characters/Baboon/Baboon_Prefab");
        pBaboonDummy = GameObject.Find("Baboon_Dummy");
        pShopCam = GameObject.Find("CamShop_Dummy");
        
        // The baboon loops its idle clip at the dummy's position, turned 60 degrees around the
        // vertical axis.
        pBaboon.animation.CrossFade("BaboonIdle");
        pBaboon.animation.wrapMode = WrapMode.Loop;
        
        pBaboon.transform.position = pBaboonDummy.transform.position;
        pBaboon.transform.rotation = Quaternion.Euler(0f,60f,0f);
        
        pBoilParticle = Loader.LoadGameObject("Shared", "Effects/ParticleBoil_Prefab");
        pBoilParticle.SetActive(false);
        pBoilParticle.transform.position = new Vector3(-45f,1f,0.4f);
        
        // These steps run after the player is created, because the obstacle manager, the level
        // target and the camera target all refer to it.
        pObstacleManager.SetPlayer();
        SetLevelTarget(pPlayerController.GetCameraTarget());
    
        Scripts.cameraScript.target = pPlayerController.GetCameraTarget().transform;

        // The Level1 ambient style entry supplies the ambient colour and the linear fog settings
        // used below.
        Dictionary<string,DicEntry> d = Data.Shared["AmbientStyle"].d["Level1"].d;
        
        RenderSettings.ambientLight = GenericFunctionsScript.ColorFromList(d["AL"].l);
        
        RenderSettings.fog = true;
        RenderSettings.fogMode = FogMode.Linear;
        RenderSettings.fogColor = GenericFunctionsScript.ColorFromList(d["FC"].l);
        RenderSettings.fogStartDistance = d["FSD"].f;
        RenderSettings.fogEndDistance = d["FED"].f;
        
        // On OpenGL devices the stored density is scaled by 0.01, so a value of 2 becomes 0.02;
        // other devices use it unchanged.
        if (SystemInfo.graphicsDeviceVersion.Contains("OpenGL"))
        {
            RenderSettings.fogDensity = d["FD"].f * 0.01f;
        }
        else
        {
            RenderSettings.fogDensity = d["FD"].f;
        }
        
        localization = GameObject.Find("Localization").GetComponent<Localization>();

        Scripts.inputManager = new InputManager();
        
        pBestSignSmall = Loader.LoadChildObject("Shared","Objects/Objects_Prefab","Shared_Object_TutorialSignSmall");
        pBestSignSmall.transform.rotation = Quaternion.Euler(270,180,0);
        // The sign is only moved once a best distance exists, and then it stands at x equal to
        // that distance (best 1234 puts it at x 1234).
        if(GameData.player.bestDistance != 0)
        {
            pBestSignSmall.transform.position = new Vector3(GameData.player.bestDistance,-0.3f,-1.4f);
        }
        
        // The label shows the distance followed by the localized suffix, and it is cached so
        // RetryGame and QuitGame can rewrite it.
        GameObject txt = GenericFunctionsScript.FindChild(pBestSignSmall,"DistanceLabel");
        if(txt != null)
        {
            ((UILabel)txt.transform.GetComponent(typeof(UILabel))).text = GameData.player.bestDistance.ToString() + localization.Get("InterfaceDistanceText");
            pBestDistanceSmall = (UILabel)txt.transform.GetComponent(typeof(UILabel));
        }
        
        pBestSignBig = Loader.LoadChildObject("Shared","Objects/Objects_Prefab","Shared_Object_TutorialSignBig");
        pBestSignBig.transform.rotation = Quaternion.Euler(270,160,0);
        pBestSignBig.transform.position = new Vector3(0.830f,0.84f,2.4f);
        
        txt = GenericFunctionsScript.FindChild(pBestSignBig,"DistanceLabel");
        if(txt != null)
        {
            ((UILabel)txt.transform.GetComponent(typeof(UILabel))).text = GameData.player.bestDistance.ToString() + localization.Get("InterfaceDistanceText");
            pBestDistanceBig = (UILabel)txt.transform.GetComponent(typeof(UILabel));
        }
        
        pRhinoFriends = new List<GameObject>();
        // Loads Flag1 to Flag4 and parks each below the ground at x = i * 1000, for example Flag2
        // at x 2000, until Update repositions it.
        for(int i = 1;i < 5;i ++)
        {
            gObject = Loader.LoadChildObject("Shared","Objects/Flags_Prefab","Flag" + i);
            gObject.transform.rotation = Quaternion.Euler(270f,0f,0f);
            gObject.transform.position = new Vector3(i * 1000,-10f,1.2f);
            pRhinoFriends.Add(gObject);
        }
        
        Options.SetVisuals();
        
        Debug.Log("-----------------------");

        Scripts.interfaceScript.startScene();
        // Starts the rhino idle cycle after 1.5 seconds; StartLevel's CancelInvoke stops it.
        Invoke("SetRhinoWave",1.5f);
    }

    /// <summary>
    /// SetRhinoWave, SetRhinoIdleDance and SetNewRhinoAnimation call each other through Invoke,
    /// each waiting for the length of the clip it just started.
    /// </summary>
    void SetRhinoWave()
    {
        GameData.player.playerScript.PlayerTransform.gameObject.animation.Play("RhinoPlayerWait1");
        Invoke("SetNewRhinoAnimation",GameData.player.playerScript.PlayerTransform.gameObject.animation.GetClip("RhinoPlayerWait1").length);
    }

    void SetRhinoIdleDance()
    {
        GameData.player.playerScript.PlayerTransform.gameObject.animation.Play("RhinoPlayerIdleDance");
        Invoke("SetNewRhinoAnimation",GameData.player.playerScript.PlayerTransform.gameObject.animation.GetClip("RhinoPlayerIdleDance").length);
    }

    void SetNewRhinoAnimation()
    {
        GameData.player.playerScript.PlayerTransform.gameObject.animation.Play("RhinoPlayerIdle");
        
        // The integer Range excludes its maximum, so i is 30 to 69. Values 46 to 69 schedule a
        // dance after 5.0 to 7.9 seconds; 30 to 45 schedule a wave after 3.0 to 4.5 seconds (i =
        // 40 waves after 4.0 seconds).
        int i = Random.Range(30,70);
        
        if(i > 45)
        {
            i = Random.Range(50,80);
            float t = i * 0.1f;
            Invoke("SetRhinoIdleDance",t);
        }
        else
        {
            float t = i * 0.1f;
            Invoke("SetRhinoWave",t);
        }
        
    }
    
    /// <summary>
    /// Acts only under Miniclip branding, the only case in which Awake creates pMiniclipManager.
    /// </summary>
    public void ShowLeaderboards()
    {
        if(GameData.branding == "Miniclip")
        {
            pMiniclipManager.GetComponent<MiniclipManager>().ToLeaderboards();
        }
    }

    /// <summary>
    /// Casts down from height 8 at x = aDistance over 10 units against the level layer only. A hit
    /// sets the flag's height to the ground point; a miss sets it to 0. Index 4 is clamped to 3
    /// because the list holds four flags.
    /// </summary>
    public void SetRhinoFriend(int aInt,int aDistance)
    {
        RaycastHit rHit;

        if(Physics.Raycast(new Vector3(aDistance,8f,0),Vector3.down,out rHit,10,1<<GameData.levelLayer))
        {
            if(aInt == 4)
            {
                aInt = 3;
            }
            pRhinoFriends[aInt].transform.position = new Vector3(aDistance,rHit.point.y,1.2f);
        }
        else
        {
            if(aInt == 4)
            {
                aInt = 3;
            }
            pRhinoFriends[aInt].transform.position = new Vector3(aDistance,0,1.2f);
        }
    }
    
    /// <summary>
    /// Prefixes "Baboon" to the name and cancels any pending return to idle, so only the newest
    /// clip's timer switches back to BaboonIdle.
    /// </summary>
    public void SetBaboonAnimation(string aAnimation)
    {
        pBaboon.animation.Stop();
        pBaboon.animation.Play("Baboon" + aAnimation);
        CancelInvoke("SetNewBaboonAnimation");
        Invoke("SetNewBaboonAnimation", pBaboon.animation.GetClip("Baboon" + aAnimation).length);
    }

    void SetNewBaboonAnimation()
    {
        pBaboon.animation.Play("BaboonIdle");
    }
    
//---------------------------  Update Loops  -----------------------
	
	void Update ()
	{
        // In the last 25 units of each 1000-unit stretch, counts 0 to 2 place Flag1 to Flag3 at x
        // 1000, 2000 and 3000. Count 3 reuses Flag3 and returns early, skipping input for that
        // frame. Count 4 calls SetRhinoFriend with index 4 (clamped to 3) at x 5000, is set back
        // to 3 and incremented to 4 again.
        if(pActiveFriend == null && pRhinoFlagNR < 5)
        {
            if(pPlayerController.PlayerTransform.position.x % 1000 > 975)
            {
                if(pRhinoFlagNR == 3)
                {
					pActiveFriend = pRhinoFriends[2];
                    pRhinoFlagNR ++;
                    return;
                }
                else
                {
                    SetRhinoFriend(pRhinoFlagNR,(pRhinoFlagNR + 1) * 1000);
                    
                    if(pRhinoFlagNR >= pRhinoFriends.Count)
                    {
                        pRhinoFlagNR = pRhinoFriends.Count - 1;
                    }
                    
               	    pActiveFriend = pRhinoFriends[pRhinoFlagNR];
                    pRhinoFlagNR ++;
                }
            }
        }
        else if(pPlayerController.PlayerTransform.position.x % 1000 > 50)
        {
            if(pPlayerController.PlayerTransform.position.x % 1000 < 100)
            {
                pActiveFriend = null;
            }
        }

		// Get user input from inputManager
		if(Scripts.inputManager != null && acceptUserInput)
			Scripts.inputManager.UpdateInput();
	}
	
	/// <summary>
	/// The parameterless CancelInvoke drops every pending Invoke on this component, including the
	/// rhino idle loop and the baboon return to idle.
	/// </summary>
	public void StartLevel()
	{
        GameData.updateGame = true;
        Data.pausingAllowed = true;
		acceptUserInput = true;
        Scripts.audioManager.PlayMusic("Jungle",Data.Shared["Misc"].d["MusicVolume"].f,-1);
        Scripts.audioManager.PlaySFX("Player/RhinoCheer");
        CancelInvoke();
	}
    
    /// <summary>
    /// Turns Jungle down to the pause volume and plays Superman at full music volume; PauseGame and
    /// UnPauseGame read the flag set here.
    /// </summary>
    public void starSuperman()
    {
        AudioSource a = Scripts.audioManager.GetSound("Jungle");
        if(a)
        {
           a.volume = Data.Shared["Misc"].d["MusicPauseVolume"].f;
        }
        Scripts.audioManager.PlayMusic("Superman",Data.Shared["Misc"].d["MusicVolume"].f,-1);
        pSuperman = true;
    }
    
    public void stopSuperman()
    {
        Scripts.audioManager.StopSound("Superman");
        
        AudioSource a = Scripts.audioManager.GetSound("Jungle");
        if(a)
        {
           a.volume = Data.Shared["Misc"].d["MusicVolume"].f;
        }
        
        pSuperman = false;
    }

    //---------------------------------  Pause Functions  ------------------
    public void PauseGame()
    {
        // Pausing is ignored while the menu or shop panel is showing, and in that case nothing is
        // changed.
        if(interfaceScript.menuPanel.activeSelf)
        {
            return;
        }
        if(interfaceScript.shopPanel.activeSelf)
        {
            return;
        }
        
        Debug.Log("Game paused");
        // The current scale is saved rather than assumed to be 1, so UnPauseGame restores whatever
        // speed was running.
        pTimeScale = Time.timeScale;
        Time.timeScale = 0f;
        
        Scripts.audioManager.MuteSFX(true);

        AudioSource a = Scripts.audioManager.GetSound("Jungle");
        
        if(a)
        {
            a.volume = Data.Shared["Misc"].d["MusicPauseVolume"].f;
        }
        
        // Priority while paused: Jungle drops to the pause volume. If a chili track exists, Jungle
        // is silenced and the chili track plays at pause volume. During superman, Jungle is
        // silenced and the Superman track keeps full music volume.
        AudioSource b = Scripts.audioManager.GetSound("RhinoChiliPepper");
        
        if(b != null)
        {
            if(a) a.volume = 0;
            b.volume = Data.Shared["Misc"].d["MusicPauseVolume"].f;
        }
        if(pSuperman)
        {
            b = Scripts.audioManager.GetSound("Superman");
            
            if(b != null)
            {
                if(a) a.volume = 0;
                b.volume = Data.Shared["Misc"].d["MusicVolume"].f;
            }
        }
        if(Data.sfx && !Data.muteAllSound)
        {
            Scripts.audioManager.MuteSFX(true);
        }
        
        interfaceScript.pauseGame();
        Data.pause = true;
    }
    
    public void UnPauseGame()
    {
        Scripts.audioManager.MuteSFX(false);
        
        Time.timeScale = pTimeScale;
        interfaceScript.unPauseGame();
        
        // Records that the chili track was restored, so Jungle is set back to silent right after
        // its volume is raised.
        bool b2 = false;
        
        AudioSource a = Scripts.audioManager.GetSound("RhinoChiliPepper");
        
        if(a != null && !pSuperman)
        {
            a.volume = Data.Shared["Misc"].d["MusicVolume"].f;
            b2 = true;
        }
        
        a = Scripts.audioManager.GetSound("Jungle");
        
        if(a && !pSuperman)
        {
            a.volume = Data.Shared["Misc"].d["MusicVolume"].f;
            
            if(b2)
            {
                a.volume = 0f;
            }
        }
        
        // During superman, Jungle keeps its paused volume and only the Superman track returns to
        // full music volume.
        if(pSuperman)
        {
            a = Scripts.audioManager.GetSound("Superman");
            
            if(a != null)
            {
               a.volume = Data.Shared["Misc"].d["MusicVolume"].f;
            }
        }
        
        if(Data.sfx && !Data.muteAllSound)
        {
            Scripts.audioManager.MuteSFX(false);
        }
        
        Data.pause = false;
    }
    
//---------------------------------  LEVEL STUFF  ------------------
    
    public void LevelComplete()
    {
        Data.pausingAllowed = false;

        // The counter drops on each completion and resets to 1 when it reaches 0. A start value of
        // 3 shows the ad on the third completion and on every completion after that.
        GameData.showInterstitialRhinoDeath --;

        if(GameData.showInterstitialRhinoDeath <= 0)
        {
            GameData.showInterstitialRhinoDeath = 1;
            ChartBoostScript.ShowInterstitial("RhinoDeath", true);
        }

        interfaceScript.LevelComplete();

        AudioSource a = Scripts.audioManager.GetSound("Jungle");
        if(a)
        {
           a.volume = Data.Shared["Misc"].d["MusicPauseVolume"].f;
        }
        
        Scripts.audioManager.StopSound("Superman");
        Scripts.audioManager.StopSound("RhinoChiliPepper");
    }
    
    public void NextLevel()
    {
        Data.level ++;
        
        // Unpausing first restores the time scale and the audio before the scene switch.
        if(Data.pause)
        {
            UnPauseGame();
        }
        
        Debug.Log("Attempt to go to next Level");

        GameData.player.NextLevel();
        
        LoadApplicationLevel("Loading");
    }
    
    public void RetryGame()
    {
        if(Data.pause)
        {
            UnPauseGame();
        }
        
        Debug.Log("Attempt to retry Level");
        
        // Player state is reset before resetGame rebuilds the level, and the flag count goes back
        // to 0 so flags are placed again from Flag1.
        GameData.player.RetryLevel();
        resetGame();
        
        pRhinoFlagNR = 0;
        
        Scripts.audioManager.MuteSFX(true);

        if(GameData.player.bestDistance != 0)
        {
            // On retry the small sign sits at height 0, while Awake and QuitGame use -0.3.
            pBestSignSmall.transform.position = new Vector3(GameData.player.bestDistance,0,-1.4f);
        }
        pBestDistanceSmall.text = GameData.player.bestDistance.ToString() + localization.Get("InterfaceDistanceText");
        pBestDistanceBig.text = GameData.player.bestDistance.ToString() + localization.Get("InterfaceDistanceText");
        
        Scripts.interfaceScript.ShowInterface();
        
        GameData.updateGame = true;
    }
    
    /// <summary>
    /// Returns to the menu state inside the same scene. It stops all sounds, plays Menu music,
    /// clears the sidekick, gadget and boost selections, blocks input and restarts the rhino idle
    /// cycle after 1.5 seconds.
    /// </summary>
    public void QuitGame()
    {
        if(Data.pause)
        {
            UnPauseGame();
        }
        
        Debug.Log("Attempt to quit Level");
        
        Scripts.audioManager.StopAllSounds();
        Scripts.audioManager.PlayMusic("Menu",Data.Shared["Misc"].d["MusicVolume"].f,-1);

        GameData.player.QuitLevel();
        
        Data.menuScene = "Menu";
        
        GameData.updateGame = false;
        
        resetGame();
        Data.pausingAllowed = false;
		acceptUserInput = false;
		
        Scripts.interfaceScript.startScene();

        GameData.sidekickSetting = string.Empty;
        GameData.gadgetSetting = string.Empty;
        GameData.boostSetting = string.Empty;
        
        if(GameData.player.bestDistance != 0)
        {
           pBestSignSmall.transform.position = new Vector3(GameData.player.bestDistance,-0.3f,-1.4f);
        }
        pBestDistanceSmall.text = GameData.player.bestDistance.ToString() + localization.Get("InterfaceDistanceText");
        pBestDistanceBig.text = GameData.player.bestDistance.ToString() + localization.Get("InterfaceDistanceText");
        
        Invoke("SetRhinoWave",1.5f);
    }
    
    public void addToData(string aSetting, string aType)
    {
    }
    
    /// <summary>
    /// Stops all sounds and moves the audio manager to the scene root before Application.LoadLevel
    /// switches scenes.
    /// </summary>
    private static void LoadApplicationLevel(string aScene)
    {
		Scripts.audioManager.StopAllSounds();
		Scripts.audioManager.transform.parent = null;
		
        Application.LoadLevel(aScene);
    }
    
    /// <summary>
    /// All blocks are removed before the start blocks are rebuilt, as the last step, so the new
    /// blocks survive the reset.
    /// </summary>
    public void resetGame()
    {
        Data.pausingAllowed = true;
        pPlayerController.reset();
        pObstacleManager.ResetObstacles();
        pPickupManager.ResetPickups(true);
        pPickupManager.ResetProgress();

        pLevelManager.removeAllBlocks();
        
        Scripts.cameraScript.resetCamera();
        Scripts.interfaceScript.shopScript.resetEquipped();
        
        pLevelManager.initStartBlocks();     
    }
    
    public void resetController()
    {
        pPlayerController.resetGame();
    }
    
    public void SetLevelTarget(GameObject aTarget)
    {
        pLevelManager.Target = aTarget;
    }

    public void spawnNewSideKickSet()
    {
        pLevelManager.SpawnSideKickObstacle();
    }
    
    public void SpawnNewRhino()
    {
        pLevelManager.SpawnNewRhino();
    }
    
    public void toggleBoil(bool aBool)
    {
        pBoilParticle.SetActive(aBool);
    }

    public void SubmitScore(int aScore)
    {
        if(GameData.branding == "Miniclip")
        {
            pMiniclipManager.GetComponent<MiniclipManager>().submitScore(aScore);
        }
    }
    
    public void DestroyGround()
    {
		// Passes a range of 40 to the level manager.
		pLevelManager.DestroyInRange(40f);   
    }
    
	// Clean up
    void OnDestroy()
    {
        // Restores normal speed in case the component is destroyed while paused, raises the
        // listener volume only when music is enabled, and clears the registry entries set in
        // Awake.
        Time.timeScale = 1f;
        
        if(Data.music)
        {
            AudioListener.volume = 1f;
        }

        Scripts.levelScript = null;
        Scripts.poolManager = null;
    }
}
