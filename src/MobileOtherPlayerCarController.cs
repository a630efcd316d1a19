using UnityEngine;

/// <summary>
/// Follows the waypoints in order using a Rigidbody. Speed depends on heading, and the car stops at
/// the last waypoint. Explosion and Repair switch between damaged and driving.
/// </summary>
public class MobileOtherPlayerCarController : MonoBehaviour {

	private GameController gameController; //The GameController

	[Header("Movement Section ---------------------------------------------------------------------------------------")]
	[Space(10)]
	public Transform[] wheels; //The car wheels
	/// <summary>
	/// If set, its children in hierarchy order replace wayPoints in Start and Repair. Otherwise the
	/// inspector array is used.
	/// </summary>
	public GameObject wayPointsGroup; //A movement waypoints
	public GameObject[] wayPoints; //A movement waypoint

	/// <summary>
	/// Start derives the other speeds from this. With 10, wheelSpeed is 1000 deg/s, rotationSpeed
	/// is 2, and minDistance is 1.1.
	/// </summary>
	public float moveSpeed; //The car move speed, only used internaly
	private float wheelSpeed; //The wheel rotation speed, only used internaly 
	/// <summary>
	/// Repair always sets this to 1, so it always searches for the tag "Waypoint Group 1".
	/// </summary>
	private int carID; //ID to used locate the waypoint game object
	private float minDistance; //Minimal Distance between two triggers to other waypoint
	private int waypointInd; //Set and get waypoints index
	public bool canMove;
	private float rotationSpeed;
	private Rigidbody rigidBody; //The car rigidBody
	private Vector3 startPosition; //The car Start Position
	/// <summary>
	/// Captured in Start and restored by Repair.
	/// </summary>
	private Quaternion startRotation; //The car start rotation

	[Header("Explosion Section --------------------------------------------------------------------------------------")]
	[Space(10)]
	public Texture2D carExplodedTexture; //A car exploded texture
	public Texture2D carUnexplodedTexture; //A car unexploded texture
	private MeshRenderer[] carMeshRenderers; //All of car mesh renderers
	public ParticleSystem carExplosionSmock; //The car smock after explosion
	/// <summary>
	/// Set by Explosion, so later calls add no further force and no second texture swap, until
	/// Repair clears it.
	/// </summary>
	private bool exploded; //Check if car is exploded or not

	[Header("Audio Section ------------------------------------------------------------------------------------------")]
	[Space(10)]
	public AudioClip carIdleSound; //The car sound when car is idle
	public AudioClip carMoveSound; //The car sound when car is move
	private AudioSource audioSource; //The car audio sound

	/// <summary>
	/// The force is an impulse, so it depends on mass. The torque uses Acceleration mode, so it
	/// ignores mass.
	/// </summary>
	private float explosionForce = 1000; //Explosion force when car exploded
	private float explosionTorque = 1000; //Explosion torque when car exploded

	void Awake ()
	{
		//Get the references
		gameController = FindObjectOfType<GameController>();
		// Collected once here. Renderers added after Awake get no texture swap.
		carMeshRenderers = GetComponentsInChildren<MeshRenderer>();
		rigidBody = GetComponent<Rigidbody>();
		audioSource = GetComponent<AudioSource>();
	}

	void Start () 
	{
		//The wheels speed
		wheelSpeed = moveSpeed * 100;

		//The rotation speed
		rotationSpeed = moveSpeed / 5;

		//The minimal distance when the car ( on collide one way point ) move to next point
		minDistance = (moveSpeed / 100) + 1;

		//The start position of car
		startPosition = transform.position;

		//The start rotation of car
		startRotation = transform.rotation;

		//Can move at start
		canMove = true;

		//Set default car id
		carID = 1;

		//Collect the waypoints from the waypoints group
		if (wayPointsGroup)
		{
			//Check the child count of way point group in the hierarchy
			wayPoints = new GameObject[wayPointsGroup.transform.childCount];

			//Loop to get all the child of the way point group
			for (int i = 0; i < wayPointsGroup.transform.childCount; i++)
			{
				wayPoints[i] = wayPointsGroup.transform.GetChild(i).gameObject;
			}
		}
	}

	/// <summary>
	/// Once gameWin or gameOver clears canMove it stays false. Only Repair sets it true again.
	/// </summary>
	void FixedUpdate () 
	{
		//If gameWin, stop the movement
		if (gameController.gameWin)
		{
			//Stop the movement of car
			canMove = false;
		}

		//If gameOver, stop the movement
		if (gameController.gameOver)
		{
			//Stop the movement of car
			canMove = false;
		}

		//Call the car move method
		if (canMove)
		{
			Move();
		}

		//If canMove is false, play the car idle sound, unless the car is exploded
		if (!canMove && !exploded)
		{
			// Move can clear canMove at the last waypoint, so Idle already runs in that same step.
			Idle();
		}
	}

	//void idle
	void Idle ()
	{
		//Set the car sound to idle sound
		audioSource.clip = carIdleSound;

		//Playing the car sound when the car isn't playing the sound
		if (!audioSource.isPlaying)
		{
			audioSource.Play ();
		}
	}
	//void idle

	//void wayPoints
	void Move ()
	{
		//If there is no way ponts, just return
		if (wayPoints == null)
		{
			// With no array the car does not move, turn its wheels or play the move sound.
			return;
		}

		//Rotate all wheel axis, change to the left or right for other wheel axis
		//Then rotate the wheel forward, backwards, or none
		//Every car sould have car axis, speedcontroller, or defined self controller
		//The wheel always rotate by its axis
		foreach (Transform wheel in wheels)
		{
			// The wheels spin at the fixed wheelSpeed whatever the actual speed is. For example,
			// 1000 deg/s at 0.02 s per step gives 20 degrees.
			wheel.Rotate (wheelSpeed * Time.fixedDeltaTime, 0, 0);
		}

		//Set the car sound to move sound
		audioSource.clip = carMoveSound;

		//Playing the car sound when the car isn't playing the sound
		if (!audioSource.isPlaying)
		{
			audioSource.Play ();
		}

		//Get the current car position
		Vector3 carPosition = transform.position;

		//Get the waypoint position
		Vector3 wayPointPosition = wayPoints[waypointInd].transform.position;

		//The waypoint will always have same y axis with the car
		wayPointPosition.y = carPosition.y;

		//The direction vector toward the waypoint position.
		Vector3 dirVector = wayPointPosition - carPosition;
		// Height is dropped, so arrival and the speed below depend only on the horizontal offset.
		// Speed is moveSpeed times the cosine of the heading error: 60 degrees off gives 5 from
		// 10, 90 degrees gives 0, and a waypoint behind gives a negative speed.
		dirVector.y = 0;

		//Equation to allow car control speed
		//The dot product will calculate Cosine of two vector, ffs
		//This method will return 1 for parallel and 0 for perpendicular
		float dot = Vector3.Dot (dirVector.normalized, transform.forward);

		//The current speed will always multiply by dot, so that the car can slowdown before the waypoint
		float currentSpeed = moveSpeed * dot;
		//Equation to allow car control speed

		//Check when the car near the way point
		if (dirVector.magnitude < minDistance)
		{
			//Changes target to next way point
			waypointInd++;
		}

		//Otherwise
		else
		{
			//Equation to allow car rotate towards the waypoint 
			Vector3 dirVectorRot = wayPoints[waypointInd].transform.position - transform.position;
			// This is only reached at horizontal distance of at least minDistance (at least 1 for
			// non-negative moveSpeed), so LookRotation never gets a zero vector.
			dirVectorRot.y = 0;

			//The variable will update rotation
			Quaternion lookRotation = Quaternion.LookRotation (dirVectorRot);

			//The car rotation to look toward the waypoint
			transform.rotation = Quaternion.Slerp (transform.rotation, lookRotation, rotationSpeed * Time.fixedDeltaTime);
			//Equation to allow car rotate towards the waypoint 
		}

		//The car will always look toward the way point
		//Keeps the wayPointInd at the last way point when the target is out of way points
		if (waypointInd == wayPoints.Length)
		{
			// The index was already used above this step, so the clamp only keeps the next read in
			// range and ends the route.
			waypointInd = wayPoints.Length - 1;

			//The car can't move
			canMove = false;
		}

		//Respond by moving the rigidbody
		rigidBody.MovePosition (transform.position + (transform.forward * currentSpeed) * Time.fixedDeltaTime);
	}
	//void wayPoints

	//void Repair
	public void Repair ()
	{
		//Set the car position to start position
		transform.position = startPosition;

		//Set the car rotation to start rotation
		transform.rotation = startRotation;

		//Stop particle effect
		carExplosionSmock.Stop();

		//Loops every car mesh renderers
		foreach (MeshRenderer renderer in carMeshRenderers)
		{
			//Change the car exploded texture to the unexploded texture
			renderer.material.mainTexture = carUnexplodedTexture;
		}

		//Set car id to 1
		carID = 1;

		//Looking for waypointsgroup based on new car id
		wayPointsGroup = GameObject.FindGameObjectWithTag("Waypoint Group " + carID);
		// If no object has the tag, the previous wayPoints are kept and the route restarts at
		// index 0.
		if (wayPointsGroup)
		{
			//Check the child count of way point group in the hierarchy
			wayPoints = new GameObject[wayPointsGroup.transform.childCount];

			//Loop to get all the child of the way point group
			for (int i = 0; i < wayPointsGroup.transform.childCount; i++)
			{
				wayPoints[i] = wayPointsGroup.transform.GetChild(i).gameObject;
			}
		}

		//Set way ponint indeks back to 0
		waypointInd = 0;

		//The car can explode again
		exploded = false;

		//And can drive
		canMove = true;
	}
	//void Repair

	//void Explosion
	public void Explosion()
	{
		//If the car is'nt exploded
		if (!exploded)
		{
			//Exploded is set to true
			exploded = true;

			//Set the rigidbody to not kinematic
			rigidBody.isKinematic = false;

			//Add the rigidbody force based on explosion force variables
			rigidBody.AddForce (transform.up * explosionForce, ForceMode.Impulse);

			//Add the rigidbody torque based on explosion torque variables
			rigidBody.AddTorque (transform.right * explosionTorque, ForceMode.Acceleration);

			//Loops every car mesh renderers
			foreach (MeshRenderer renderer in carMeshRenderers)
			{
				//Change the car unexploded texture to the exploded texture
				renderer.material.mainTexture = carExplodedTexture;
			}

			//The car will be smock after explosion
			carExplosionSmock.Play();

			//Stop the car sound
			audioSource.Stop();

			//And can't drive
			canMove = false;
		}
	}
	//void Explosion
}
