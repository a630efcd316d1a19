/*
 * Drives an enemy tank that follows a tagged waypoint group, aims at and shoots the Player-tagged
 * object, and is disabled by RPG hits. FixedUpdate first runs the life cycle. SetWay places the
 * tank at its group's start when CanMove is set, Explosion freezes it while damage is true, and
 * Repair returns it to the start once damage is cleared. After that, it picks actions by distance
 * to the target. The damage and Teleport flags together form the state: a hit sets damage,
 * Explosion clears Teleport, and Repair needs both false.
 */
using UnityEngine;

public class TankStateController : MonoBehaviour
{

    TankPhysicController TankPhysicControllerScript;

    [Header("Objects")]
    [Space (10)]
    public GameObject Turret;
    public GameObject Barrel;
    public GameObject ShootPos;
    public GameObject TankBulletPrefab;
    public GameObject ShootExplosion;
    public GameObject TankExplodedPrefab;
    /// <summary>
    /// Selects the tag "Waypoint Group " plus this number, so each tank follows its own group.
    /// </summary>
    public int TankID = 1;
 

    GameObject Target;
    
    [Header("Movement")]
    [Space (10)]
    public bool CanMove;
    public float ChassisRotationDamping = 5;
    public float TurretRotationDamping = 5;
    public float BarrelRotationDamping = 1;
    public float ChaseSpeed = 2;
    public float ShootTimeDelay = 2;
    public float StartShootDistance = 20;
    public float StartInvestigateDistance = 40;
    public float StartMoveDistance = 50;

    public Transform[] Waypoints;

    Rigidbody TankRigidbody;

    /// <summary>
    /// Seconds gathered toward the next shot; it is reset to 0 on each shot.
    /// </summary>
    float ShootTime;

    /// <summary>
    /// Index of the waypoint being driven to; Move clamps it to the last index at the end of the
    /// route.
    /// </summary>
    int WaypointInd;

    /// <summary>
    /// False from a knockout until Repair has moved the tank back to its first waypoint; Move does
    /// nothing while it is false.
    /// </summary>
    bool Teleport;

    [Header("Sensors")]
    [Space(10)]
    public float SensorLength = 30;
    public Vector3 FrontSensorPosition = new Vector3(0, 0.2f, 0.5f);
    public float TorquePower = 4000;
    float FrontSideSensorPosition = 0.2f;
    float FrontSensorAngle = 30;

    [Header("Sounds")]
    [Space(10)]
    public AudioClip TankMoveSound;
    public AudioClip TankIdleSound;

    [Header("Damage")]
    [Space(10)]
    public Texture2D TankSafeTexture;
    public Texture2D TankDamageTexture;
    public GameObject DamageSmokeParticle;
    public bool damage = false;
    public Material TankChassisMaterial;
    public float AvoidOffset;
    bool Avoiding;

    void Start()
    {
        TankPhysicControllerScript = GetComponent<TankPhysicController>();
        TankRigidbody = GetComponent<Rigidbody>();
        Teleport = true;
        Target = GameObject.FindGameObjectWithTag("Player");
        // The chassis gets its own copy of the shared material, so damage shows on this tank only.
        Material sharedChassisMaterial = TankChassisMaterial;
        // Renderers still using the shared material are switched to this copy, so texture changes
        // stay on this tank.
        TankChassisMaterial = new Material(sharedChassisMaterial);
        foreach (Renderer chassisRenderer in GetComponentsInChildren<Renderer>())
            if (chassisRenderer.sharedMaterial == sharedChassisMaterial)
                chassisRenderer.sharedMaterial = TankChassisMaterial;
        TankChassisMaterial.mainTexture = TankSafeTexture;
    }

    void FixedUpdate()
    {
        // These three calls run before the null check, so the damage cycle proceeds even without a
        // target.
        SetWay();
        Explosion();
        Repair();

        if (Target == null)
            return;

        // Ranges overlap. At 15 units the tank both shoots and aims, and at 30 it only aims and
        // stops. Between 40 and 50 none of these run, so Accel keeps its last value.
        if (Vector3.Distance(transform.position, Target.transform.position) < StartShootDistance)
            Shoot();

        if (Vector3.Distance(transform.position, Target.transform.position) < StartInvestigateDistance)
            Investigate();

        if (Vector3.Distance(transform.position, Target.transform.position) > StartMoveDistance)
            Move();

    }

    public void SetWay()
    {
        if (CanMove && GameObject.FindGameObjectWithTag("Waypoint Group " + TankID))
        {
            // FindGameObjectWithTag finds only active objects, so this succeeds once the group is
            // switched on. GetComponentsInChildren includes the group's own transform, so
            // Waypoints[0] is the group object itself.
            Waypoints = GameObject.FindGameObjectWithTag("Waypoint Group " + TankID).GetComponentsInChildren<Transform>();
            transform.position = Waypoints[0].transform.position;

            CanMove = false;
            // Clearing damage here lets Repair run on this same step, since Teleport is false
            // after a knockout.
            damage = false;
        }
    }

    void Sounds()
    {
        if (damage)
            GetComponent<AudioSource>().Stop();

        // The idle clip plays while Accel is exactly 0, and the move clip plays otherwise.
        if (TankPhysicControllerScript.Accel == 0)
            GetComponent<AudioSource>().clip = TankIdleSound;
        else
            GetComponent<AudioSource>().clip = TankMoveSound;

        if (!GetComponent<AudioSource>().isPlaying)
        {
            GetComponent<AudioSource>().Play();
        }
    }

    void Move()
    {
        if (Waypoints.Length == 0)
            return;

        if (!Teleport)
            return;

        if (damage)
            return;

        if (Avoiding)
            return;

        // Drives forward while an unvisited waypoint remains.
        if (WaypointInd < Waypoints.Length)
            TankPhysicControllerScript.Accel = 1;

        // A waypoint counts as reached within 10 units, and the index then moves to the next one.
        if (Vector3.Distance(transform.position,Waypoints[WaypointInd].transform.position) < 10)
        {
            WaypointInd++;
        }

        // Past the last waypoint, the index is held at the last one and the tank stops.
        if (WaypointInd == Waypoints.Length)
        {
            WaypointInd = Waypoints.Length - 1;
            TankPhysicControllerScript.Accel = 0;
            return;
        }

        var ChassisRotation = (Waypoints[WaypointInd].transform.position - transform.position);
        // Zeroing y keeps the chassis turning only about the vertical axis.
        ChassisRotation.y = 0;
        var rotation2 = Quaternion.LookRotation(ChassisRotation);
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation2, Time.deltaTime * ChassisRotationDamping);
    }

    void Investigate()
    {
        if (damage)
            return;

        TankPhysicControllerScript.Accel = 0;

        var TurretRotation = Target.transform.position - transform.position;
        // The turret only yaws, while the barrel below keeps the vertical component and so also
        // pitches toward the target.
        TurretRotation.y = 0;
        var rotation = Quaternion.LookRotation(TurretRotation);
        Turret.transform.rotation = Quaternion.Slerp(Turret.transform.rotation, rotation, Time.deltaTime * TurretRotationDamping);


        var BarrelRotation = Target.transform.position - transform.position;
        var rotation1 = Quaternion.LookRotation(BarrelRotation);
        Barrel.transform.rotation = Quaternion.Slerp(Barrel.transform.rotation, rotation1, Time.deltaTime * BarrelRotationDamping);
    }

    void Shoot()
    {
        if (damage == true)
            return;

        // In FixedUpdate, Time.deltaTime is the fixed step, so this sums physics time. With
        // ShootTimeDelay 2, a shot fires about every 2 seconds.
        ShootTime += Time.deltaTime;

        if (ShootTime > ShootTimeDelay)
        {
            Instantiate(TankBulletPrefab, ShootPos.transform.position, ShootPos.transform.rotation);
            var ParticleClone = Instantiate(ShootExplosion, ShootPos.transform.position, ShootPos.transform.rotation);
            ShootTime = 0;
            // The muzzle effect is removed after 2 seconds; the bullet itself is left to its own
            // prefab.
            Destroy(ParticleClone, 2);
        }
    }

    void Chase()
    {
        if (damage)
            return;
 
        TankPhysicControllerScript.Accel = 1;

        var ChassisRotation = Target.transform.position - transform.position;
        ChassisRotation.y = 0;
        var rotation2 = Quaternion.LookRotation(ChassisRotation);
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation2, Time.deltaTime * ChassisRotationDamping);

        Turret.transform.rotation = Quaternion.Slerp(Turret.transform.rotation, rotation2, Time.deltaTime * TurretRotationDamping);

        Barrel.transform.rotation = Quaternion.Slerp(Barrel.transform.rotation, rotation2, Time.deltaTime * BarrelRotationDamping);


        // This moves the transform directly toward the target at ChaseSpeed units per second, on
        // top of any physics drive.
        transform.position = Vector3.MoveTowards(transform.position, Target.transform.position, Time.deltaTime * ChaseSpeed);
    }

    void Explosion()
    {

        if (!damage)
            return;

        TankPhysicControllerScript.Accel = 0;
        TankPhysicControllerScript.Steer = 0;
        // Sets mainTexture on this tank's own copy of the material, made in Start.
        TankChassisMaterial.mainTexture = TankDamageTexture;

        DamageSmokeParticle.SetActive(true);
        damage = true;

        // Marks the tank as needing a reset, which Repair performs once damage is false again.
        Teleport = false;
    }

    void Repair()
    {
        if (damage)
            return;

        // Teleport true means the tank is already in place, so a healthy tank is not moved back
        // every step.
        if (Teleport == true)
            return;

        TankChassisMaterial.mainTexture = TankSafeTexture;
        TankPhysicControllerScript.Accel = 1;
        TankPhysicControllerScript.Steer = 1;
        DamageSmokeParticle.SetActive(false);

        // Sends the tank back to its group's first transform and restarts its route from index 0.
        Waypoints = GameObject.FindGameObjectWithTag("Waypoint Group " + TankID).GetComponentsInChildren<Transform>();
        transform.position = Waypoints[0].transform.position;
        WaypointInd = 0;
        Teleport = true;
    }

    void Destroy()
    {
        Destroy(gameObject);
    }

    void OnCollisionEnter(Collision Coll)
    {
        // Only objects tagged RPG disable the tank; further hits while damaged change nothing.
        if (Coll.gameObject.tag == "RPG")
            if (damage == false)
                damage = true;
    }


    void Sensors()
    {

        RaycastHit Hit;
        Vector3 Sensorstart = transform.position;
        Sensorstart += transform.forward * FrontSensorPosition.z;
        Sensorstart += transform.up * FrontSensorPosition.y;
        float AvoidOffsetCalculation = 0;

        // Avoiding is cleared on each call, so it stays true only while some ray still hits a
        // Tank.
        Avoiding = false;

        if (Physics.Raycast(Sensorstart, transform.forward, out Hit, SensorLength) && Hit.collider.CompareTag("Tank"))
        {
            Debug.DrawLine(Sensorstart, Hit.point);

            Avoiding = true;

            // The sign of the hit surface's normal x picks the starting turn direction: -1 or 1.
            if (Hit.normal.x < 0)
                AvoidOffsetCalculation = -1;
            else
                AvoidOffsetCalculation = 1;
        }

        // Moves the origin right for the right-hand rays. A straight hit counts -1 and an angled
        // hit -0.5, and the angled ray is cast only if the straight one hits nothing.
        Sensorstart += transform.right * FrontSideSensorPosition;

        if (Physics.Raycast(Sensorstart, transform.forward, out Hit, SensorLength))
        {
            if (Hit.collider.CompareTag("Tank"))
            {
                Debug.DrawLine(Sensorstart, Hit.point);

                Avoiding = true;
                AvoidOffsetCalculation -= 1;
            }
        }

        else if (Physics.Raycast(Sensorstart, Quaternion.AngleAxis(FrontSensorAngle, transform.up) * transform.forward, out Hit, SensorLength))
        {
            if (Hit.collider.CompareTag("Tank"))
            {
                Debug.DrawLine(Sensorstart, Hit.point);
                Avoiding = true;

                AvoidOffsetCalculation -= 0.5f;
            }
        }

        // Moves the origin the same distance left of centre, where hits add +1 straight or +0.5
        // angled.
        Sensorstart -= transform.right * FrontSideSensorPosition * 2;

        if (Physics.Raycast(Sensorstart, transform.forward, out Hit, SensorLength))
        {

            if (Hit.collider.CompareTag("Tank"))
            {
                Debug.DrawLine(Sensorstart, Hit.point);

                Avoiding = true;
                AvoidOffsetCalculation += 1;
            }
        }

        else if (Physics.Raycast(Sensorstart, Quaternion.AngleAxis(-FrontSensorAngle, transform.up) * transform.forward, out Hit, SensorLength))
        {
            if (Hit.collider.CompareTag("Tank"))
            {
                Debug.DrawLine(Sensorstart, Hit.point);
                Avoiding = true;
                AvoidOffsetCalculation += 0.5f;
            }
        }

        if (Avoiding)
        {
            TankPhysicControllerScript.Accel = 0.1f;
            // Yaw torque grows with the summed offset. For example, a centre hit on a surface with
            // negative normal x (-1) plus a right straight hit (-1) gives -2 × AvoidOffset × 4000.
            TankRigidbody.AddTorque(0, AvoidOffsetCalculation * AvoidOffset * TorquePower, 0);
        }

    }

}
