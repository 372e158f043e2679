/*
 * Spawns a fireball at a given position and moves it each frame along pDir at 15 plus the vehicle
 * speed. CreateProjectile must call Initialize before the first Update, because Update uses the
 * speed, cast mask, player transform and sound that Initialize sets. On each frame, if the next
 * step would hit level or obstacle geometry, Explode runs; otherwise the fireball advances and is
 * removed once it is more than 13 units from the player.
 */
using UnityEngine;

public class ProjectileScript : MonoBehaviour {

    private string pName;
    private float pSpeed = 1.0f;
    private Vector3 pDir = new Vector3(1.0f, 0.0f, 0.0f);
    private float pRange = 30.0f;
    private int pCastMask;
    private GameObject pParticle;
    private float pDistTravelled;
    private AudioSource pSound;
    private Transform pTransform;

    public static void CreateProjectile(string aProjectileName, Vector3 aFireTransform)
    {
        GameObject tGameObject = new GameObject("DragonFireball");
        tGameObject.transform.position = aFireTransform;
        tGameObject.AddComponent<ProjectileScript>().Initialize();
    }
	

    void Initialize()
    {
        pSpeed = 15.0f + GameData.vehicleSpeed;
        pTransform = GameData.player.playerScript.PlayerTransform;

        // Layer mask with one bit per layer: with levelLayer 8 and obstacleLayer 9 it is 256 | 512
        // = 768, so the raycast sees only those two layers.
        pCastMask = 1 << GameData.levelLayer | 1 << GameData.obstacleLayer;

        // Load effect.
        pParticle = Loader.LoadGameObject("Shared", "Effects/ParticleFireball_Prefab");
        pSound = Scripts.audioManager.PlaySFX("Player/DragonFireBall", 1.0f, -1);

        GameObject pHead = gameObject;
        pHead.transform.position = transform.position - pDir * 2f;

        pParticle.transform.parent = gameObject.transform;
        pParticle.transform.localPosition = new Vector3();
        pParticle.transform.localRotation = new Quaternion();
        pParticle.transform.localScale = Vector3.one;

        pDistTravelled = 0f;
    }
	
	// Update is called once per frame
	void Update () {
        if(Data.pause){return;}

        float pSpeedChange = pSpeed * Time.deltaTime;
        // The ray reaches only as far as this frame's step, so anything the fireball would pass
        // through before moving is caught.
        if(Physics.Raycast(transform.position,pDir,pSpeedChange,pCastMask))
        {
            Explode();
            Destroy(pSound);
        }
        else
        {
            transform.position = transform.position + pDir * pSpeedChange;
            if (Vector3.Distance(transform.position, pTransform.position) > 13f)
            {
                Destroy(gameObject);
                Destroy(pSound);
            }
        }
	}

    void Explode()
    {
        Scripts.obstacleManager.DestroyInRange(5f, transform);
        Destroy(gameObject);
        Destroy(pParticle);
        Destroy(pSound);
        Scripts.audioManager.PlaySFX("Misc/Explosion");
    }
}
