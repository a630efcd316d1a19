/*
 * Drives an enemy boat along a chain of waypoints taken from the children of a group object,
 * pushing it through its Rigidbody each physics step while turning it toward the next point. A hit
 * from an object tagged "RPG Bullet" puts it into an exploded state: textures swap, effects play,
 * impulses throw it, and its child health and weapon controllers are switched off. ReSpawn
 * reverses this and reloads the waypoints by boatID. The canMove and exploded flags are shared by
 * FixedUpdate, Sound, Move and the collision handler, so movement, engine audio and the wake all
 * follow them. Reaching the last waypoint stops the boat and can end the game.
 */
using UnityEngine;
using UnityEngine.UI;

public class MobileEnemyBoatController : MonoBehaviour
{
    GameController gameController;
    [Header("Movement Section ---------------------------------------------------------------------------------------------------------------")]

    [Space(10)]
    private GameObject wayPointsGroup;
    private GameObject[] wayPoints;
    public int boatID = 1;
    private EnemyHealthController[] enemyHealthController;
    private EnemyWeaponsController[] enemyWeaponsController;
    private GameObject target;
    private bool TargetDetected;
    private bool canMove;
    public float moveSpeed = 1.0f;
    public float rotationSpeed = 1.0f;
    private float minDistance = 10f;
    /// <summary>
    /// Starts at 1 because Start places the boat on waypoint 0, so the first target is the second
    /// point.
    /// </summary>
    private int waypointInd = 1;
    private Rigidbody rigidBody;

    public ParticleSystem BoatWaterTrail;

    [Header("Explosion Section --------------------------------------------------------------------------------------------------------------")]

    [Space(10)]
    public Texture2D boatExplodedTexture;
    public Texture2D boatUnexplodedTexture;
    public MeshRenderer[] boatMeshRenderers;
    public ParticleSystem boatExplosionSmock;
    public ParticleSystem boatExplosionWaterEffect;
    public bool exploded;
    private float explosionForce = 5000f;
    private float explosionTorque = 1000f;

    [Header("Audio Section -----------------------------------------------------------------------------------------------------------------")]

    [Space(10)]
    public AudioClip EngineSound;
    private AudioSource audioSource;

    [Header("Option Section ---------------------------------------------------------------------------------")]

    [Space(10)]
    public bool gameOverIfReachEndOfWay = false;


    void Awake ()
    {
        target = GameObject.FindGameObjectWithTag("Player");
        audioSource = GetComponent<AudioSource>();
        rigidBody = GetComponent<Rigidbody> ();
        // Child controllers are gathered once here, so ReSpawn and the collision handler act on
        // the same set.
        enemyHealthController = GetComponentsInChildren<EnemyHealthController>();
        enemyWeaponsController = GetComponentsInChildren<EnemyWeaponsController>();
        gameController = FindObjectOfType<GameController>();
    }
    void Start()
    {
        // Waypoints load here only if the group is already assigned; otherwise canMove stays false
        // and the boat idles until ReSpawn finds its group.
        if (wayPointsGroup)
        {
            wayPoints = new GameObject [wayPointsGroup.transform.childCount];
            for (int i = 0; i < wayPointsGroup.transform.childCount; i++)
            {
                wayPoints[i] = wayPointsGroup.transform.GetChild(i).gameObject;
            }
            transform.position = wayPoints[0].transform.position;
            BoatWaterTrail.Play();
            canMove = true;
        }
       
        // Both values scale with speed, e.g. moveSpeed 10 gives rotationSpeed 2 and an arrival
        // radius of 1.1 units.
        rotationSpeed = moveSpeed/5f;
        minDistance = moveSpeed/100f + 1f;
        audioSource.clip = EngineSound;
    }

    void FixedUpdate()
    {
        if (canMove)
        {
            Move();
        }
        // Runs every physics step while stopped, keeping the wake trail off.
        if (!canMove)
        {
            Idle();
        }
        Sound();
    }

void Sound()
    {
        // Any stopped or exploded boat is silenced; otherwise the clip is restarted whenever it
        // has finished, so the engine loops.
        if (!canMove || exploded)
        {
            audioSource.Stop();
            return;
        }
        if (!audioSource.isPlaying)
        {
            audioSource.Play();
        }
    }

    void Idle()
    {
        BoatWaterTrail.Stop();
    }


    void Move()
    {
        if (!canMove) return;

        Vector3 boatPos = transform.position;
        Vector3 nextWP = wayPoints[waypointInd].transform.position;
        nextWP.y = boatPos.y;                                                      // keep on the same level
        Vector3 directionToTarget = (nextWP - boatPos);
        directionToTarget.y = 0;
        // The dot product is the cosine of the angle between heading and target, so speed shrinks
        // while turning: with moveSpeed 10 and a 60° offset it is 5, and a target behind gives a
        // negative speed that moves the boat backward.
        float dot = Vector3.Dot(directionToTarget.normalized, transform.forward);

        float speed = moveSpeed * dot;

        // Inside the arrival radius the index advances and no turn is applied this step.
        if (directionToTarget.magnitude < minDistance)
        {
            waypointInd++;
        }
        else
        {
            Vector3 targetDir = wayPoints[waypointInd].transform.position - transform.position;
            targetDir.y = 0;
            Quaternion targetRotation = Quaternion.LookRotation(targetDir);
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, rotationSpeed * Time.fixedDeltaTime);
        }
        // Past the last index the route wraps to 0 and the boat halts; gameOverIndex 3 is set only
        // if the game is not already over.
        if (waypointInd == wayPoints.Length)
        {
            waypointInd = 0;
            canMove = false; // comment this to make the boat go back and forth
            if (gameOverIfReachEndOfWay && !gameController.gameOver)
            {
                gameController.gameOver = true;
                gameController.gameOverIndex = 3;
            }
        }
        // Moves along the current heading, e.g. speed 10 at a 0.02 s step gives 0.2 units; it
        // still runs on the step that halts the boat.
        rigidBody.MovePosition(transform.position + transform.forward * speed * Time.fixedDeltaTime);
    }

    /// <summary>
    /// Needs a group with at least two children, since the start point is aimed at the second one.
    /// </summary>
    public void ReSpawn()
    {
        gameObject.tag = "Enemy";
        foreach (var healthController in enemyHealthController)
        {
            healthController.Alive();
        }
        foreach (var weaponController in enemyWeaponsController)
        {
            weaponController.TargetDetected = true;
        }
        BoatWaterTrail.Play();
        boatExplosionSmock.Stop();
        boatExplosionWaterEffect.Stop();
        rigidBody.useGravity = false;
        rigidBody.isKinematic = false;
        wayPointsGroup = GameObject.FindGameObjectWithTag("Waypoint Group " + boatID);
        foreach (var boatMesh in boatMeshRenderers)
        {
            boatMesh.material.mainTexture = boatUnexplodedTexture;
        }
        if (wayPointsGroup)
        {
            wayPoints = new GameObject[wayPointsGroup.transform.childCount];
            for (int i = 0; i < wayPointsGroup.transform.childCount; i++)
            {
                wayPoints[i] = wayPointsGroup.transform.GetChild(i).gameObject;
            }
            // Waypoint 0 is turned toward waypoint 1 so the boat copies that heading on spawn.
            wayPoints[0].transform.LookAt(wayPoints[1].transform);
            transform.position = wayPoints[0].transform.position;
            transform.rotation = wayPoints[0].transform.rotation;
        }

        // Index 0 targets the spawn point itself, which lies inside the arrival radius, so the
        // first Move step advances straight to waypoint 1.
        waypointInd = 0;
        exploded = false;
        canMove = true;
    }

    void OnCollisionEnter (Collision other)
    {
        if (other.gameObject.CompareTag("RPG Bullet"))
        {
            gameObject.tag = "Exploded";
            rigidBody.useGravity = true;
            foreach (var boatMesh in boatMeshRenderers)
            {
                boatMesh.material.mainTexture = boatExplodedTexture;
            }
            boatExplosionSmock.Play();
            boatExplosionWaterEffect.Play();
            // The push points from the first contact point back through the hull, so a hit on the
            // bow throws the boat backward.
            Vector3 explosionDirection = (other.contacts[0].point - transform.position);
            explosionDirection = -explosionDirection.normalized;
            rigidBody.AddForce(explosionDirection * explosionForce, ForceMode.Impulse);
            // The same vector is used as the spin axis, and Acceleration mode ignores the body's
            // mass.
            rigidBody.AddTorque(explosionDirection * explosionTorque, ForceMode.Acceleration);
            foreach (var healthController in enemyHealthController)
            {
                healthController.Death();
            }
            foreach (var weaponController in enemyWeaponsController)
            {
                weaponController.TargetDetected = false;
            }
            audioSource.Stop();
            canMove = false;
            exploded = true;
        }
        if (other.gameObject.CompareTag("Player") || other.gameObject.CompareTag("Other Player"))
        {
            // Contact with either player makes the boat kinematic so collisions no longer push it;
            // ReSpawn clears this.
            rigidBody.isKinematic = true;
        }
    }
    /// <summary>
    /// Draws red segments between consecutive waypoints once they are loaded, with no segment
    /// closing the route.
    /// </summary>
    public void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        // drawing lines between waypoints
        if (wayPoints == null)
            return;
        for (int i = 0; i < wayPoints.Length; i++)
        {
            Vector3 wayPos = wayPoints[i].transform.position;
            if (i > 0)
            {
                Vector3 prevPos = wayPoints[i - 1].transform.position;
                Gizmos.DrawLine(prevPos, wayPos);
            }
        }
    }
}
