/*
 * Flies an enemy aircraft along a looping chain of waypoints and fires at the player when it is
 * close. Update samples the squared distance to the Player-tagged object every tenth frame, and
 * FixedUpdate reuses that cached value for target detection, flight sound and the fly-away reset,
 * so every range check compares against a squared threshold. Nothing moves until ReSpawn finds the
 * group tagged "Waypoint Group " plus airplaneID, copies its children as the route and turns on
 * movement. A hit by an RPG or tank bullet marks it damaged, which stops the route and makes it
 * tumble while smoking.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(AudioSource))]
public class MobileEnemyAircraftController : MonoBehaviour
{
    /// <summary>
    /// Both are found once in Awake. Start reads globalController.GameModNum with no null check, so
    /// a GlobalController must be in the scene before this aircraft starts.
    /// </summary>
    GlobalController globalController;
    GameController gameController;

    [Header("Movement Section --------------------------------------------------------------------------------------------")]
    [Space(10)]
    public float movementSpeed = 40;
    /// <summary>
    /// Start overwrites rotationSpeed and minDistance from movementSpeed, and ReSpawn sets
    /// waypointInd to 0, so these first values do not last.
    /// </summary>
    private float rotationSpeed = 1;
    private float minDistance = 10;
    private int waypointInd = 1;

    GameObject target;
    GameObject wayPointsGroup;
    GameObject[] wayPoints;
    /// <summary>
    /// Selects the route by tag: airplaneID 2 makes ReSpawn look for "Waypoint Group 2".
    /// </summary>
    public int airplaneID;
    Rigidbody rigidBody;
    Vector3 randomDirection;
    /// <summary>
    /// Captured in Start and used by DamageOnAir to put the aircraft back once it has drifted too
    /// far away.
    /// </summary>
    Vector3 startPosition;
    Quaternion startRotation;
    bool canMove;
    /// <summary>
    /// Squared distance to the target, refreshed only every tenth frame by GetDistance.
    /// </summary>
    float distance;


    [Header("Shoot Section -----------------------------------------------------------------------------------------------")]
    [Space(10)]
    public ParticleSystem ShootExplosionParticle;
    public Transform rightRocketLauncher;
    public Transform leftRocketLauncher;
    public GameObject airplaneBullet;

    public float delayBetweenShoot = 2f;
    /// <summary>
    /// Compared squared, so 100 units becomes a 10000 threshold against distance.
    /// </summary>
    private float minDistanceToTargetDetection = 100f;
    float shootTime;
    private bool targetDetected;


    [Header("Explosion Section -------------------------------------------------------------------------------------------")]
    [Space(10)]

    //Airplane
    public Texture2D unexplodedTexture;
    public Texture2D explodedTexture;

    public MeshRenderer airplaneMesh;

    public ParticleSystem damagedExplotionParticle;
    public ParticleSystem damagedSmokeParticle;

    public bool exploded = false;
    public bool damaged = false;
    /// <summary>
    /// Magnitude, Roughness and FadeOutTime are passed to the camera shake on every collision.
    /// </summary>
    public float Magnitude = 4f;
    public float Roughness = 5f;
    public float FadeOutTime = 5f;

    private int interval = 10;
    /// <summary>
    /// Each range is squared at use: 500 gives 250000, 250 gives 62500 and 100 gives 10000.
    /// </summary>
    private float maxDistanceToExploded = 500f;
    private float minDistanceToPlayFlySound = 250f;
    private float minDistanceToPlayExplosionSound = 100f;

    [Header("Audio Section -----------------------------------------------------------------------------------------------")]
    [Space(10)]
    public AudioClip flyingSound;
    public AudioClip explosionSound;
    AudioSource audioSource;

    [Header("Option Section ----------------------------------------------------------------------------------------------")]
    [Space(10)]
    public bool damagable;
    public bool moveAtStart;
    public bool gameOverIfReachEndOfWay;

    /// <summary>
    /// GetDistance dereferences target every tenth frame, so a Player-tagged object has to exist
    /// when Awake runs.
    /// </summary>
    void Awake()
    {
        // Get variables
        audioSource = GetComponent<AudioSource>();
        rigidBody = GetComponent<Rigidbody>();
        target = GameObject.FindGameObjectWithTag("Player");
        globalController = FindObjectOfType<GlobalController>();
        gameController = FindObjectOfType<GameController>();
    }

    void Start ()
    {
        // With the default movementSpeed of 40 this gives a rotationSpeed of 4 and a minDistance
        // of 1.4 units.
        rotationSpeed = (movementSpeed / 10);
        minDistance = (movementSpeed / 100) + 1;

        //Delay game mod
        if (globalController.GameModNum == 1)
        {
            delayBetweenShoot = 3;
        }
        if (globalController.GameModNum == 2)
        {
            delayBetweenShoot = 2;
        }
        if (globalController.GameModNum == 3)
        {
            delayBetweenShoot = 1;
        }

        // Set airplane start position
        startPosition = transform.position;
        startRotation = transform.rotation;

        if (moveAtStart)
        {
            MoveAtStart();
        }
    }

    void MoveAtStart()
    {
        // Acts only if a waypoint group is already assigned; otherwise canMove stays false.
        if ( wayPointsGroup )
        {
            wayPoints = new GameObject[wayPointsGroup.transform.childCount];
            for ( int i = 0; i < wayPointsGroup.transform.childCount; i++ )
            {
                wayPoints[i] = wayPointsGroup.transform.GetChild(i).gameObject;
            }

            transform.position = wayPoints[0].transform.position;
            canMove = true;
        }
    }

    void Update ()
    {
        // Reduce cpu time
        if (Time.frameCount % interval == 0)
        {
            // Get Distance 
            GetDistance();
        }
    }

    void FixedUpdate()
    {
        // Without a route from ReSpawn, the aircraft does no detection, shooting, movement or
        // sound.
        if (wayPointsGroup == null)
        {
            return;
        }

        // Damage and explode when on air
        if (damaged)
        {
            DamageOnAir();
        }

        // Shoot when target detected
        if (target != null || !damaged)
        {
            TargetDetection();
        }
        else
        {
            targetDetected = false;
        }

        // A damaged aircraft never fires, even when the target is in range.
        if (targetDetected && !damaged)
        {
            Shoot();
        }

        // Move airplane
        if (canMove)
        {
            Move();
        }

        // Sound
        if (canMove)
        {
            Sound();
        }
    }

    void GetDistance()
    {
        // Get airplane distance
        distance = (transform.position - target.transform.position).sqrMagnitude;
    }

    void TargetDetection()
    {
        // Detect player and set target in range
        if (distance < minDistanceToTargetDetection * minDistanceToTargetDetection)
        {
            targetDetected = true;
        }
        else
        {
            targetDetected = false;
        }
    }

    void Sound()
    {
        // Play fly sound near player and !damaged
        if (distance < minDistanceToPlayFlySound * minDistanceToPlayFlySound && !damaged)
        {
            audioSource.clip = flyingSound;
            if (!audioSource.isPlaying)
            {
                audioSource.Play();
            }
        }

        // Play explosion sound near player and damaged
        if (distance <minDistanceToPlayExplosionSound * minDistanceToPlayExplosionSound && damaged)
        {
            audioSource.clip = explosionSound;
            if (!audioSource.isPlaying)
            {
                audioSource.Play();
            }
        }
    }

    void Move()
    {
        Vector3 currentPosition = transform.position;
        Vector3 targetPosition = wayPoints[waypointInd].transform.position;
        // Both the target height and the direction are flattened, so only the horizontal bearing
        // sets the speed factor.
        targetPosition.y = currentPosition.y;
        Vector3 direction = targetPosition - currentPosition;
        direction.y = 0;
        float dot = Vector3.Dot(direction.normalized, gameObject.transform.forward);
        // The dot product scales the speed by heading. Facing the waypoint gives 40, a 60-degree
        // offset gives 20, and a waypoint behind gives a negative value, so the aircraft moves
        // backwards.
        float relativeMovementSpeed = movementSpeed * dot;

        if (direction.magnitude < minDistance)
        {
            // Reaching within minDistance moves on to the next waypoint without turning this step.
            waypointInd++;
        }
        else
        {
            Vector3 wayPointDirection = wayPoints[waypointInd].transform.position - transform.position;
            Quaternion targetRotation = Quaternion.LookRotation(wayPointDirection);
            // Unlike the speed factor, this turn uses the full 3D direction, so the nose also
            // pitches toward the waypoint's height. At rotationSpeed 4 and a 0.02 s step, each
            // step covers 8 percent of the remaining turn.
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, rotationSpeed * Time.fixedDeltaTime);
        }

        // Passing the last waypoint wraps the route back to 0, so the aircraft loops. The gameOver
        // guard means game-over index 3 is set only once.
        if (waypointInd == wayPoints.Length)
        {
            waypointInd = 0;

            if (gameOverIfReachEndOfWay == true && !gameController.gameOver)
            {
                gameController.gameOver = true;
                gameController.gameOverIndex = 3;
            }
        }

        rigidBody.MovePosition(transform.position + transform.forward * relativeMovementSpeed * Time.fixedDeltaTime);
    }

    void Shoot()
    {
        // Shoot bullet
        shootTime += Time.deltaTime;

        if (shootTime > delayBetweenShoot)
        {
            // The integer Random.Range excludes its maximum, so the result is 0 or 1. Each shot
            // leaves exactly one launcher, each with an even chance.
            int Rand = Random.Range(0, 2);

            if (Rand == 0)
            {
                Instantiate(airplaneBullet, rightRocketLauncher.position, rightRocketLauncher.rotation);
            }

            if (Rand == 1)
            {
                Instantiate(airplaneBullet, leftRocketLauncher.position, leftRocketLauncher.rotation);
            }

            shootTime = 0;
        }
    }

    void OnCollisionStay (Collision Other)
    {
        //Fix Fly
        rigidBody.AddForce(0, -100, 0, ForceMode.Acceleration);
    }

    void OnCollisionEnter (Collision Other)
    {
        // Every collision shakes the main camera, whatever it hits, before the bullet tag is
        // checked.
        EZCameraShake.CameraShaker.Instance.ShakeOnce(Magnitude, Roughness, 0f, FadeOutTime);
        
        if (Other.gameObject.CompareTag("RPG Bullet") || Other.gameObject.CompareTag("Tank Bullet"))
        {
            // Only damagable aircraft react. The tag stays "Exploded" until ReSpawn restores
            // "Enemy", and canMove false stops both Move and Sound.
            if (damagable)
            {
                gameObject.tag = "Exploded";
                damaged = true;
                canMove = false;
            }
        }
    }

    void DamageOnAir ()
    {
        // distance is the cached squared value, so this fires beyond 500 units. Making the body
        // kinematic stops the falling forces from moving it further.
        if (distance > maxDistanceToExploded * maxDistanceToExploded)
        {
            damaged = false;
            damagedSmokeParticle.Stop();
            transform.position = startPosition;
            transform.rotation = startRotation;
            rigidBody.isKinematic = true;
        }

        // Change texture to exploded mode
        airplaneMesh.material.mainTexture = explodedTexture;

        // Start smoke on air
        if (!damagedSmokeParticle.isPlaying)
        {
            damagedSmokeParticle.Play();
        }

        // Falling airplane while exploded
        rigidBody.AddForce(transform.right * 40, ForceMode.Acceleration);
        rigidBody.AddForce(transform.forward * 30, ForceMode.Acceleration);
        rigidBody.AddTorque(transform.forward * 2, ForceMode.Acceleration);
    }

    void ExplodeOnGround ()
    {
        // Play Exploded Particle
        damagedExplotionParticle.Play();
        damagedSmokeParticle.Play();

        // Play Sound Effect
        GetComponent<AudioSource>().clip = explosionSound;
        if (!GetComponent<AudioSource>().isPlaying)
        {
            GetComponent<AudioSource>().Play();
            exploded = true;
        }
    }

    public void ReSpawn()
    {
        gameObject.tag = "Enemy";

        // With index 0 and the aircraft placed on waypoint 0, the first Move measures zero
        // distance, advances to index 1 and does not move forward, because a normalized zero
        // vector gives a dot product of 0.
        waypointInd = 0;
        damaged = false;
        exploded = false;
        targetDetected = false;

        damagedSmokeParticle.Stop();
        
        // Restore the unexploded texture
        airplaneMesh.material.mainTexture = unexplodedTexture;

        // If no object has this tag, wayPointsGroup stays null and FixedUpdate keeps returning
        // early.
        wayPointsGroup = GameObject.FindGameObjectWithTag("Waypoint Group " + airplaneID);

        if (wayPointsGroup)
        {
            // The group needs at least one child, because waypoint 0 is read right after the copy.
            // Children are taken in hierarchy order as the route order.
            wayPoints = new GameObject[wayPointsGroup.transform.childCount];
            for ( int i = 0; i < wayPointsGroup.transform.childCount; i++)
            {
                wayPoints[i] = wayPointsGroup.transform.GetChild(i).gameObject;
            }

            // Set Initial Airplane Location
            transform.position = wayPoints[0].transform.position;
            transform.rotation = wayPoints[0].transform.rotation;
            // Undoes the kinematic state that the fly-away reset in DamageOnAir may have set.
            rigidBody.isKinematic = false;
            canMove = true;
        }
    }
}
