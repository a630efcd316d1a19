/*
 * Connects player input to the tank: each frame it copies TankUserInput axes into
 * TankPhysicController, lets a damage bar slowly recover, and only while aiming runs the reload
 * timer and fires shells from the main camera. Projectile triggers push the tank down and fill the
 * bar; a full bar ends the game as a loss and swaps the tank for its wrecked prefab. Two more
 * methods slew the turret and barrel toward LookPoint or back to the hull's heading.
 */
using UnityEngine;
using UnityEngine.UI;

public class TankPlayerController : MonoBehaviour {

    private GameController gameController;

    #region ComponentVariables
    private Rigidbody TankRigidbody;
    #endregion

    [Header("Objects")]
    [Space(10)]

    public GameObject Turret;
    public GameObject Barrel;
    public GameObject ShootPos;
    public GameObject TankBulletPrefab;
    public GameObject TankExplodedPrefab;
    public GameObject LookPoint;
    public Image HealthBar;
    private float ShootTime;
    private bool Exploded;
    private bool CanShoot;

    // Reference to the TankUserInput script
    private TankUserInput TankUserInputScript;
    private TankPhysicController TankPhysicControllerScript;

    [Header("Movement")]
    [Space(10)]

    public float TurretRotationDamping = 5.0f;
    public float BarrelRotationDamping = 1.0f;
    public float ShootTimeDelay = 2.0f;
    private float MinimumBarrelAngle = 10f; // Angle
    private float MaximumBarrelAngle = 50f; // Angle
    private float TurretResetSpeed = 1.0f;

    void Start()
    {
        gameController = FindObjectOfType<GameController>();
        TankUserInputScript = GetComponent<TankUserInput>();
        TankPhysicControllerScript = GetComponent<TankPhysicController>();
        TankRigidbody = GetComponent<Rigidbody>();
        // Lowering the centre of mass two units down and slightly back makes the hull harder to
        // tip over.
        TankRigidbody.centerOfMass = new Vector3(0, -2, -0.8f);
    }

    void Update()
    {
        // The joystick or keyboard input drives the tank.
        TankPhysicControllerScript.Accel = TankUserInputScript.MovementVerticalInput;
        TankPhysicControllerScript.Steer = TankUserInputScript.MovementHorizontalInput;
        TankPhysicControllerScript.TurretDirection = TankUserInputScript.rotationHorizontalInput;
        TankPhysicControllerScript.BarrelDirection = TankUserInputScript.rotationVerticalInput;
        Health();
        if (TankUserInputScript.Aiming)
        {
            Shoot();
        }
    }

    void Shoot()
    {
        // The timer advances only while aiming, because Shoot is only called then; a shot needs
        // more than ShootTimeDelay (2 s by default) of aiming since the last one.
        ShootTime += Time.deltaTime;

        if (TankUserInputScript.Shooting == true && ShootTime > ShootTimeDelay)
        {
            GetComponent<Rigidbody>().AddForce(-transform.forward * 10.0f, ForceMode.VelocityChange);
            // The shell spawns 10 units ahead of the main camera with the camera's rotation, so it
            // flies where that camera looks.
            Instantiate(TankBulletPrefab, Camera.main.transform.position + Camera.main.transform.forward * 10, Camera.main.transform.rotation);
            GetComponentInChildren<ParticleSystem>().Play();
            ShootTime = 0;
            // Clearing the flag consumes the press, so one Shooting signal fires at most one
            // shell.
            TankUserInputScript.Shooting = false;
        }
    }

    void StartInvestigate()
    {
        Vector3 v3TurRelPos = LookPoint.transform.position - transform.position;
        v3TurRelPos.y = 0;
        Quaternion v4TurRelRot = Quaternion.LookRotation(v3TurRelPos);
        Turret.transform.rotation = Quaternion.Slerp(Turret.transform.rotation, v4TurRelRot, Time.deltaTime * TurretRotationDamping);
        Vector3 v3RelPos = LookPoint.transform.position - transform.position;
        Quaternion v4RelRot = Quaternion.LookRotation(v3RelPos);
        Barrel.transform.rotation = Quaternion.Slerp(Barrel.transform.rotation, v4RelRot, Time.deltaTime * BarrelRotationDamping);
        if (Barrel.transform.localEulerAngles.x > 0)
        {
            if (Barrel.transform.localEulerAngles.x < 180)
            {
                // Local pitch between 0 and 180 means the barrel tilts down; it is capped at
                // MinimumBarrelAngle, so 30 becomes 10.
                Barrel.transform.localRotation = Quaternion.Euler(new Vector3(Mathf.Clamp(Barrel.transform.localEulerAngles.x, -360, MinimumBarrelAngle), 0, 0));
            }
        }
        if (Barrel.transform.localEulerAngles.x > 180)
        {
            if (Barrel.transform.localEulerAngles.x < 360)
            {
                // Angles above 180 are shifted into the negative range and floored at
                // -MaximumBarrelAngle: 350 becomes -10 and stays, while 300 becomes -60 and is
                // raised to -50.
                Barrel.transform.localRotation = Quaternion.Euler(new Vector3(Mathf.Clamp(Barrel.transform.localEulerAngles.x - 360, -MaximumBarrelAngle, 360), 0, 0));
            }
        }
    }

    void StopInvestigate()
    {
        // The turret eases back to the hull's rotation and the barrel back to the turret's.
        Turret.transform.rotation = Quaternion.Slerp(Turret.transform.rotation, transform.rotation, Time.deltaTime * TurretResetSpeed);
        Barrel.transform.rotation = Quaternion.Slerp(Barrel.transform.rotation, Turret.transform.rotation, Time.deltaTime * TurretResetSpeed);
    }

    void OnTriggerEnter(Collider coll)
    {
        if (coll.tag == "Tank Bullet" || coll.tag == "RPG" || coll.tag == "Helicopter Bullet")
        {
            GetComponent<Rigidbody>().AddForce(0.0f, -10000.0f, 0.0f, ForceMode.Impulse);
            // The bar measures damage: each projectile trigger adds 0.1, Health drains 0.01 per
            // second, and Image keeps fill between 0 and 1, so about ten quick hits fill it.
            HealthBar.fillAmount += 0.1f;
            // The gameOver check stops a second loss being recorded once the game has ended.
            if(HealthBar.fillAmount == 1 && gameController.gameOver == false)
            {
                // GameOver -> You Lose
                gameController.gameOver = true;
                gameController.gameOverIndex = 1;
                Explosion();
            }
        }
    }

    void Health()
    {
        HealthBar.fillAmount -= 0.01f * Time.deltaTime;
    }

    void Explosion()
    {
        if (Exploded == false)
        {
            Exploded = true;
            Destroy(gameObject);
            // Destroy takes effect only at the end of the frame, so the transform can still be
            // read to place the wreck.
            Instantiate(TankExplodedPrefab, gameObject.transform.position, gameObject.transform.rotation);
        }
    }
}
