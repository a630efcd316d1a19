using UnityEngine;

public class CarSimpleAI : MonoBehaviour {

	public GameObject[] WayPoints;
	public Transform[] Wheels;
	public float CarSpeed;
	public float RotationSpeed;
	public bool DrivingState;

	public AudioClip carMove;
	public AudioClip carIdle;
	private AudioSource audioSource;

	private float WheelSpeed;

	private int WaypointInd;


	// Use this for initialization
	void Awake () {
		audioSource = GetComponent<AudioSource>();
	}
	
	// Use this for initialization
	void Start () {
		// For CarSpeed 5 this gives 1000 degrees per second of wheel spin.
		WheelSpeed = CarSpeed * 200;
	}
	
	// Update is called once per frame
	void Update () {
		// Can this car move, if so then move
		if (DrivingState)
			Move ();
		// Earth friction force
		if (WaypointInd == (WayPoints.Length - 1) && CarSpeed > 0) {
			CarSpeed -= 2f * Time.deltaTime;
			audioSource.volume -= 0.2f * Time.deltaTime;
			WheelSpeed -= 400f * Time.deltaTime;
		}

	}

	// Rotation Wheel
	void Move () {

		audioSource.clip = carMove;
		if (!audioSource.isPlaying)
			audioSource.Play();
		
		foreach (Transform wheel in Wheels)
		{
			wheel.Rotate (WheelSpeed * Time.deltaTime, 0f, 0f);
		}

		//Move the vehicle
		transform.position += transform.forward * CarSpeed * Time.deltaTime;

		//Switch Waypoint
		if (Vector3.Distance (transform.position, WayPoints[WaypointInd].transform.position) < 1f) 
			WaypointInd += 1;
		
		//End
		if (WaypointInd == WayPoints.Length) 
		{
			// The index wraps to 0 so the rotation below still reads a valid waypoint after
			// driving stops.
			WaypointInd = 0;
			DrivingState = false;
			Idle ();
		}
		
		//Rotate to waypoint
		Vector3 direction = (WayPoints[WaypointInd].transform.position - transform.position);
		Quaternion rotation = Quaternion.LookRotation (direction);
		transform.rotation = Quaternion.Slerp (transform.rotation, rotation, RotationSpeed * Time.deltaTime);

	}

	void Idle () {
		audioSource.clip = carIdle;
		if (!audioSource.isPlaying)
			audioSource.Play();
	}
}
