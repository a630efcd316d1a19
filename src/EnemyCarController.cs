using UnityEngine;

public class EnemyCarController : MonoBehaviour 
{
	// Variables for movement settings
	[Header("Movement")]
	[Space(10)]
	public GameObject[] WayPoints;      // Target waypoins to move through
	private GameObject SpawnPoint;      // Where to spawn the car
	public int CarID;                 // Id waypoint group
	private int WaypointInd;            // Index for target waypoint
	private bool CanMove;               // Is enemy able to move   
	public bool TargetDetected;         // Is this car see a target to attack?
	// END

	// Variables for destroyed car settings
	[Header("Explosion")]
	[Space(10)]
	public GameObject CarExplodedPrefabe;
	// END
	private float rotationSpeed = 2f;   // Speed to rotat to targe waypoint

	// Use this for initialization
	void Start () {
		// Can this car move
		CanMove = true;
		// At the moment CarID is 1;
		CarID = 1;
		// Get all waypoints from the WayPoint Group
		SpawnPoint = GameObject.FindGameObjectWithTag("Waypoint Group "+CarID);
		// If no group is tagged, WayPoints keeps whatever was set in the inspector.
		if (SpawnPoint) {
			WayPoints = new GameObject[SpawnPoint.transform.childCount];

			for (int i = 0; i < SpawnPoint.transform.childCount; ++i)
				WayPoints[i] = SpawnPoint.transform.GetChild (i).gameObject;

			// The car starts at the group object itself, not at its first child.
			transform.position = SpawnPoint.transform.position;
		}
	}

	// Update is called once per frame
	void Update () {
		// Can this car move, if so then move
		if (CanMove)
			Move ();
		// Or, is this car idle
		if (!CanMove) 
			Idle ();
		
	}

	// Stops the car engine
	void Idle () {
		// An Accel of 0 makes EnemyCarEngine brake and play the idle sound.
		GetComponent<EnemyCarEngine> ().Accel = 0;
	}

	/// <summary>
	/// Move to the target way point
	/// </summary>
	void Move () {
		// Or move to the waypoint group through WayPoint array  
		if ((WayPoints.Length == 0) || !CanMove) return;
		// Enable accel to move the car
		GetComponent<EnemyCarEngine> ().Accel = 1;
		// Get the position of this car
		Vector3 tPosition = transform.position;			// tP => This car position vector3
		// Get the position of the target way point
		Vector3 wPosition = WayPoints[WaypointInd].transform.position;		// wP => way pointPosition vector3
		// The height is flattened so only the horizontal gap is checked against the 1-unit reach
		// radius.
		wPosition.y = tPosition.y;
		// To find out the distance
		if ((wPosition - tPosition).magnitude < 1f) {
			// Switch to the next way point
			WaypointInd++;
		}
		else {
			// To find out the target direction
			Vector3 direction = (WayPoints[WaypointInd].transform.position - transform.position);
			// Discount up down distance
			direction.y = 0;
			// Rotation to the target
			Quaternion rotation = Quaternion.LookRotation (direction);
			// Rotate slowly to the target 
			transform.rotation = Quaternion.Slerp (transform.rotation, rotation, Time.deltaTime * rotationSpeed);
		}
		// Have you reach to the end of the waypoint?
		if (WaypointInd == WayPoints.Length) {
			// This waypoint is already at the end
			WaypointInd = WayPoints.Length-1;
			// Now cannot move
			CanMove = false;

		}
	}


	// To see if any collision has come
	void OnTriggerEnter(Collider col){
		//Object has collided
		if (col.gameObject.tag == "Player") 
			TargetDetected = true;
	   
	}


	// To see if any collision has come
	void OnCollisionEnter(Collision Other){
		//Object has collided
		if (Other.gameObject.tag == "RPG")
			Explosion();
		// A hit from either the "RPG" or the "Tank Bullet" tag destroys the car.
		if (Other.gameObject.tag == "Tank Bullet")
			Explosion();
	}


	// This method for explosion the existing car and then will exchanged with an exploeded vehicle 
	public void Explosion () {
		// Destroy this car that needs to be exploded
		Destroy(gameObject);
		// Instantiate a exploded vehiclew with same position as this current position
		GameObject CarExplosion = Instantiate(CarExplodedPrefabe, gameObject.transform.position, gameObject.transform.rotation);
		// At the end destroy the exploded vehicle
		Destroy(CarExplosion, 10);
	}
}
