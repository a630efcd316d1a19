using UnityEngine;

//Require AudioSource and Rigidbody components
[RequireComponent (typeof(AudioSource))]
[RequireComponent (typeof(Rigidbody))]

public class MobileEnemyGroundVehicleController : MonoBehaviour {

	// Variables for auto-assigned components
	GameController gameController;
	EnemyHealthController[] enemyHealthController;
	EnemyWeaponsController[] enemyWeaponsController;
	GameObject target;
	//END

	//Variables for movement settings
	[Header
		("Movement Section -------------------------------------------------------------------------------")]
	[Space(10)]
	public Transform[] wheels;				//Rotating wheels meshes
	public float moveSpeed;					//Moving speed (units per second)
	public GameObject[] wayPoints;			//target waypoins to move through
	private GameObject waypointGroup;		//Target waypoint group
	private float wheelSpeed;				//Wheel speed
	private int carID;						//Id for target waypoint group
	private float minDistance;				//Minimum distance for swithing target to the next waypoint
	private int waypointInd;				//Index for target waypoint
	private bool canMove;					//Is enemy able to move
	private float rotationSpeed;			//Rotation speed for rotation to the target waypoint
	private Rigidbody rigidBody; 			//Reference to Rigidbody component

	private Vector3 startPosition;

	private Quaternion startRotation;

	private bool grounded;
	//END

	//Variables for audio
	[Header
		("Audio Section ----------------------------------------------------------------------------------")]
	[Space(10)]
	public AudioClip idleAudioClip;			//Will play when enemy is Idle
	public AudioClip moveAudioClip;			//Will play when enemy is Move
	public AudioClip burnAudioClip;			//Will play when enemy is destroyed and burning
	private AudioSource audioSource;		//Reference to AudioSource component
	//END

	//Variables for explosion effects
	[Header
		("Explosion Section ------------------------------------------------------------------------------")]
	[Space(10)]
	public Texture2D carExplodedTexture;	//Texture for destroyed(exploked) state of car
	public Texture2D carUnexplodedTexture;	//Texture for normal state of car
	private MeshRenderer[] carRenderers;	//Mesh renderers references to all child objects
	public ParticleSystem carExplosionSmock;//Refernce to Smock Particle system
	public ParticleSystem carExplosionFire;	//Refernce to Fire Particle system
	public bool exploded;					//Determines if enemy destroyed already
	private float explosionForce = 10000f;	//Explosion force
	private float explosionTorque = 100000f;//Explosion torque
	//END

	//Variables for additional options
	[Header
		("Option Section ---------------------------------------------------------------------------------")]
	[Space(10)]
	public bool moveAtStart;				//Should car move when game started?
	public bool gameOverIfReachEndOfWay;	//Should game end when car reachs end of waypoints group?
	//END

	
	//In Awake method we assign references
	void Awake
	(){
		target = GameObject.FindGameObjectWithTag ("Player");
		carRenderers = GetComponentsInChildren <MeshRenderer> ();
		rigidBody = GetComponent <Rigidbody> ();
		audioSource = GetComponent <AudioSource> ();
		enemyHealthController = GetComponentsInChildren <EnemyHealthController> ();
		enemyWeaponsController = GetComponentsInChildren <EnemyWeaponsController> ();
		gameController = FindObjectOfType <GameController>();
	}//END


	void Start
	(){
		rigidBody.constraints =  RigidbodyConstraints.FreezeRotation;
		// Derived from moveSpeed; for moveSpeed 10 this gives 1000 degrees per second of wheel
		// spin, a turn rate of 2 and a waypoint reach radius of 1.1 units.
		wheelSpeed = moveSpeed * 100f;
		rotationSpeed = moveSpeed / 5f;
		minDistance = (moveSpeed / 100f) + 1f;

		startPosition = transform.position;
		startRotation = transform.rotation;

		if (moveAtStart) MoveAtStart ();
	}


	//Moving action
	void MoveAtStart
	(){
		// Runs only after ReSpawn has found a waypoint group. The group needs at least one child,
		// because the car is snapped to wayPoints[0].
		if (waypointGroup)
		{
			wayPoints = new GameObject[waypointGroup.transform.childCount];

			for (int i = 0; i < waypointGroup.transform.childCount; i++)
			{
				wayPoints [i] = waypointGroup.transform.GetChild (i).gameObject;
			}

			transform.position = wayPoints[0].transform.position;
			canMove = true;
		}
	}//END


	public void ResetPosition
	(){
		transform.position = startPosition;
		transform.rotation = startRotation;
	}


	void FixedUpdate
	(){
		
		// A wrecked car never drives. A car that has not touched anything since it spawned or
		// respawned waits until it lands.
		if (exploded) return;
		
		if (!grounded) return;
		
		if (canMove) Move ();
	}


	void Idle
	(){
		audioSource.clip = idleAudioClip;

		if (!audioSource.isPlaying) audioSource.Play ();
	}


	void Move
	(){
		if (wayPoints == null) return;
		
		// A downward impulse every physics step keeps the car pressed onto the ground while it
		// drives.
		rigidBody.AddForce (0, -1000, 0, ForceMode.Impulse);

		foreach (Transform wheel in wheels)
		{
			wheel.Rotate (wheelSpeed * Time.deltaTime, 0f, 0f);
		}

		audioSource.clip = moveAudioClip;
		
		if (!audioSource.isPlaying) audioSource.Play ();

		Vector3 thisPosition = transform.position;
            
		// waypointInd must be below wayPoints.Length here; the end check below pulls it back into
		// range.
		Vector3 targetPosition = wayPoints[waypointInd].transform.position;
		targetPosition.y = thisPosition.y;

		Vector3 checkPosition = (targetPosition - thisPosition);
		checkPosition.y = 0;

		// Only horizontal distance counts, so height differences between car and waypoint never
		// block the switch.
		if (checkPosition.magnitude < minDistance)
		{
			waypointInd += 1;
		}
		else
		{
			Vector3 direction = (wayPoints[waypointInd].transform.position - transform.position);
			
			direction.y = 0;
			
			Quaternion rotation = Quaternion.LookRotation (direction);

			transform.rotation = Quaternion.Slerp (transform.rotation, rotation, rotationSpeed * Time.deltaTime);
		}

		// After the increment the index can equal Length. It is clamped to the last waypoint so
		// later reads stay in range, and the car stops and idles.
		if (waypointInd == wayPoints.Length)
		{
			waypointInd = wayPoints.Length - 1;
			canMove = false;
			
			Idle ();
			
			// The game-over flag is set only if no other source has set it already.
			if (gameOverIfReachEndOfWay && !gameController.gameOver) 
			{
				gameController.gameOver = true;
				gameController.gameOverIndex = 3;
			}	
		}

		// Moves the car moveSpeed units per second along its facing.
		rigidBody.MovePosition (transform.position + transform.forward * moveSpeed * Time.fixedDeltaTime);
	}


	void OnCollisionEnter (Collision other) 
	{
		// Any contact, including the first touch of the ground, counts as landed and releases the
		// rotation freeze set in Start or ReSpawn.
		grounded = true;
		
		rigidBody.constraints = RigidbodyConstraints.None;
		
		if (other.gameObject.CompareTag ("Player") || other.gameObject.CompareTag ("Other Player")) 
		{
			// While touching a player the car is kinematic, so the contact cannot shove it.
			// OnCollisionExit turns this back off.
			rigidBody.isKinematic = true;
		}
		
		if (other.gameObject.CompareTag ("RPG Bullet") || other.gameObject.CompareTag ("Tank Bullet")) 
		{
			gameObject.tag = "Exploded";
			// The body must be non-kinematic, otherwise the explosion impulses below would have no
			// effect.
			rigidBody.isKinematic = false;

			rigidBody.useGravity = true; 
                            
			foreach (MeshRenderer carRenderer in carRenderers)
			{
				carRenderer.material.mainTexture = carExplodedTexture;
			}
                            
			// Pointing from the impact point through the car, so the wreck is thrown away from the
			// hit and lifted.
			Vector3 explosionDirection = other.contacts [0].point - transform.position;
			explosionDirection = -explosionDirection.normalized;
			
			rigidBody.AddForce (transform.up * explosionForce, ForceMode.Impulse);
			rigidBody.AddForce (explosionDirection * explosionForce, ForceMode.Impulse);

			// Acceleration mode ignores mass, so the spin does not depend on the car's weight.
			rigidBody.AddTorque (explosionDirection * explosionTorque, ForceMode.Acceleration);
			
			carExplosionSmock.Play ();
			carExplosionFire.Play ();

			audioSource.clip = burnAudioClip;
			
			if (!audioSource.isPlaying) audioSource.Play ();
			
			// With exploded set, FixedUpdate stops moving the car until ReSpawn clears it.
			canMove = false;
			
			exploded = true;
			
			foreach (EnemyHealthController healthController in enemyHealthController)
			{
				healthController.Death ();
			}

			foreach (EnemyWeaponsController weaponController in enemyWeaponsController)
			{
				weaponController.TargetDetected = false;
			}
		}
	}


	void OnCollisionExit (Collision other) 
	{
		if (other.gameObject.CompareTag ("Player") || other.gameObject.CompareTag ("Other Player")) 
		{
			rigidBody.isKinematic = false;
		}
	}


	//Resseting carr
	public void ReSpawn () 
	{
		gameObject.tag = "Enemy";
		
		// Rotation is frozen again until the respawned car touches something.
		rigidBody.constraints =  RigidbodyConstraints.FreezeRotation;
		rigidBody.isKinematic = false;

		foreach (EnemyHealthController healthController in enemyHealthController)
		{
			healthController.Alive ();
		}

		foreach (EnemyWeaponsController weaponController in enemyWeaponsController)
		{
			weaponController.TargetDetected = true;
		}
		
		carExplosionSmock.Stop ();
		
		carExplosionFire.Stop ();

		foreach (MeshRenderer carRenderer in carRenderers)
		{
			carRenderer.material.mainTexture = carUnexplodedTexture;
		}
		
		// The route is always the group tagged "Waypoint Group 1".
		carID = 1;
		
		waypointGroup = GameObject.FindGameObjectWithTag (("Waypoint Group ") + carID);

		if (waypointGroup)
		{
			wayPoints = new GameObject[waypointGroup.transform.childCount];
			
			for (int i = 0; i < waypointGroup.transform.childCount; i++)
			{
				wayPoints [i] = waypointGroup.transform.GetChild (i).gameObject;
			}
			
			// Needs at least two waypoints. The first one is turned to face the second, so the car
			// starts facing along the route.
			wayPoints[0].transform.LookAt (wayPoints[1].transform);

			transform.position = wayPoints[0].transform.position;
			
			transform.rotation = wayPoints[0].transform.rotation;

			// Cleared so the respawned car waits to land before it drives.
			grounded = false;
		}

		exploded = false;
		
		waypointInd = 0;
		
		canMove = true;
	}//END

}
