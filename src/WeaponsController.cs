/*
 * Mirrors the equip flags from UserInput each frame, either stripping the weapon or equipping the
 * bazooka and driving its animator state. The equip path checks the round count kept in
 * GlobalController, ending the game when it is zero, and fires when UserInput.Shooting is set: it
 * spawns a projectile, spends and saves a round, shakes the camera and plays effects. Firing then
 * chains two waits, one for the shoot animation that restores the launcher mesh and plays the
 * reload sound, then one for the reload that finally clears UserInput.Reloading.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using EZCameraShake;


public class WeaponsController : MonoBehaviour {

    GlobalController globalController;
    GameController gameController;
    PlayerStyleManager PlayerStyleManagerScript;
    UserInput UserInputScript;
    Animator Anim;

    public AudioSource weaponAudioSource;
    Text bulletNumberText;

    [Header("Bazooka")]
    [Space(5)]
    public GameObject BazookaMesh;
    public GameObject RPGMesh;
    public GameObject RPGBullet;
    public GameObject BazookaRPGSpawnPoint;
    public ParticleSystem RPGShootParticle;
    public ParticleSystem EnvironmentSmokeParticle;
    public AudioClip rpgShootSound;
    public AudioClip rpgReloadSound;
    Vector3 ShootHitPos;
    bool BazookaShoot;
    RaycastHit hit;

    /// <summary>
    /// Each shot overwrites these with 2, 3 and 2 before shaking the camera.
    /// </summary>
    private float camShakeMagnitude = 4f, camShakeRoughness = 3f;
    private float camShakeFadeOutTime = 4f;

    /// <summary>
    /// Start refills the saved count to this when it is zero, so a save holding 0 rounds starts
    /// with 15.
    /// </summary>
    int minimumRpgBulletNumber = 15;
    /// <summary>
    /// Seconds added after the reload animation before Reloading clears; with a 1.3-second clip,
    /// Reloading stays set for 2.0 seconds after the reload sound starts.
    /// </summary>
    float ExtraReloadTime = 0.7f;


    void Awake()
    {
        globalController = FindObjectOfType<GlobalController>();
        gameController = FindObjectOfType<GameController>();
        Anim = GetComponent<Animator>();
        UserInputScript = FindObjectOfType<UserInput>();
        PlayerStyleManagerScript = GetComponent<PlayerStyleManager>();
        // Requires a scene object with this exact name holding a Text component.
        bulletNumberText = GameObject.Find("RPG Bullet Number Text").GetComponent<Text>();
    }


    void Start()
    {
        if(globalController.RPGBulletNumber == 0)
        {
            globalController.RPGBulletNumber = minimumRpgBulletNumber;
            globalController.Save();
        }

        bulletNumberText.text = globalController.RPGBulletNumber.ToString();
    }


    /// <summary>
    /// UserInput's equip handlers set one flag and clear the other, so normally one branch runs,
    /// re-applying its state every frame.
    /// </summary>
    void Update()
    {
        if(UserInputScript.UnEquip)
        {
            UnEquip();
        }
        if(UserInputScript.EquipBazooka)
        {
            EquipBazooka();
        }
    }


    /// <summary>
    /// Clearing Aiming also hides the crosshair and shoot button through UserInput.UIManager.
    /// </summary>
    void UnEquip()
    {
        PlayerStyleManagerScript.Bazooka = false;
        PlayerStyleManagerScript.RPG = false;
        PlayerStyleManagerScript.Klashinkov = false;
        UserInputScript.Aiming = false;
        BazookaMesh.SetActive(false);
        RPGMesh.SetActive(false);
        Anim.SetLayerWeight(1, 0);
        Anim.SetBool("GetBazooka", false);
    }


    void EquipBazooka()
    {
        PlayerStyleManagerScript.Bazooka = true;
        PlayerStyleManagerScript.RPG = true;

        BazookaMesh.SetActive(true);

        // The launcher's mesh stays hidden from a shot until WaitForShootingFinish ends.
        if(!BazookaShoot)
        {
            RPGMesh.SetActive(true); 
        }
        else
        {
            RPGMesh.SetActive(false);
        }

        Anim.SetLayerWeight(1, 1);
        Anim.SetBool("GetBazooka", true);

        if(UserInputScript.Aiming)
        {
            Anim.SetBool("BazookaIsAiming", true);
        }
        else
        {
            Anim.SetBool("BazookaIsAiming", false);
        }

        //-----------Check if theres the RPG Bullet----------------

        if(globalController.RPGBulletNumber == 0)
        {
            // The guard makes the game over trigger once; switching UserInput to unequipped sends
            // the following frames down the UnEquip path, and the return prevents any shot with no
            // rounds.
            if (!gameController.gameOver)
            {
                gameController.gameOver = true;

                gameController.gameOverIndex = 5;

                UserInputScript.EquipBazooka = false;
                UserInputScript.UnEquip = true;
            }

            return;

        }

        //-------------------------------------------------------

        if (UserInputScript.Shooting)
        {
            // UserInput sets Shooting only while aiming and not reloading.
            BazookaShoot = true;

            // The count is saved right after the projectile is spawned, so spent rounds persist.
            globalController.RPGBulletNumber -= 1;
            gameController.consumeBulletNumber += 1;
            bulletNumberText.text = globalController.RPGBulletNumber.ToString();

            // The projectile spawns 3 units ahead of the main camera, facing where the camera
            // faces, and records this object's name as its shooter.
            GameObject rpgBullet = Instantiate(RPGBullet, Camera.main.transform.position + Camera.main.transform.forward * 3f, Camera.main.transform.rotation);
            rpgBullet.GetComponent<RPGBullet>().shooterName = gameObject.name;
            globalController.Save();


            camShakeMagnitude = 2;
            camShakeRoughness = 3;
            camShakeFadeOutTime = 2;
            CameraShaker.Instance.ShakeOnce(camShakeMagnitude, camShakeRoughness, 0f, camShakeFadeOutTime);


            Anim.SetBool("BazookaIsShooting", true);

            RPGShootParticle.Play();
            EnvironmentSmokeParticle.Play();

            weaponAudioSource.clip = rpgShootSound;
            weaponAudioSource.Play();

            // Clearing Shooting makes one press fire one round; setting Reloading blocks further
            // shots until WaitForReloadingFinish clears it.
            UserInputScript.Shooting = false;

            RPGMesh.SetActive(false);

            UserInputScript.Reloading = true;

            StartCoroutine(WaitForShootingFinish());
        }
    }


    IEnumerator WaitForShootingFinish()
    {
        // Waits for the length of whatever state layer 0 is playing when the wait is created.
        yield return new WaitForSeconds(Anim.GetCurrentAnimatorStateInfo(0).length);
        BazookaShoot = false;
        Anim.SetBool("BazookaIsShooting", false);
        RPGMesh.SetActive(true);
        weaponAudioSource.clip = rpgReloadSound;
        weaponAudioSource.Play();

        StartCoroutine(WaitForReloadingFinish());
    }


    IEnumerator WaitForReloadingFinish()
    {
        yield return new WaitForSeconds(Anim.GetCurrentAnimatorStateInfo(0).length + ExtraReloadTime);
        UserInputScript.Reloading = false;
    }
}
