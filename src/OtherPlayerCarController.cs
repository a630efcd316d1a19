using UnityEngine;

/// <summary>
/// Follows the waypoints by turning the transform and setting Accel on OtherPlayerCarEngine, which
/// must sit on the same object. That engine applies the wheel torque.
/// </summary>
public class OtherPlayerCarController : MonoBehaviour {

	/// <summary>
	/// Only an assigned group sets canMove in Start. Without one the car idles with Accel 0.
	/// </summary>
	public GameObject wayPointsGroup; //A movement waypoints
	public GameObject[] wayPoints; //A movement waypoint

	public float moveSpeed; //The car move speed, only used internaly
	/// <summary>
	/// Both values are fixed in Start: arrival within 1 unit, and a slerp factor of 1 per second.
	/// </summary>
	private float minDistance; //Minimal Distance between two triggers to other waypoint
	private float rotationSpeed;
	private int waypointInd; //Set and get waypoints index
	public bool canMove;

	public float ChassisRotationDamping = 2f;//Chasis rotation variables

    void Start()
    {

        //Rotation speed, could be variable due gearbox
        rotationSpeed = 1;

        //The minimal distance when the car ( on collide one way point ) move to next point
        minDistance = 1;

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

            //Can move at start
            canMove = true;
        }
    }
	
	void Update ()
	{

		//Call the car move method
		if (canMove)
		{
			Move();
		}

		//If canMove is false, stop the car
		if (!canMove)
		{
			// Idle also runs in the step where Move cleared canMove, so Accel drops to 0 and the
			// engine brakes at once. Nothing shown sets canMove true again.
			Idle();
		}
	}

	//void idle
	void Idle ()
	{
		//the car can't move
		canMove = false;

		//set accel to 0
		GetComponent<OtherPlayerCarEngine> ().Accel = 0;
	}
	//void idle

	//void wayPoints
	void Move ()
	{

		//If there is no way ponts, just return
		if (wayPointsGroup == null)
		{
			// With no group, Accel keeps its last value.
			return;
		}

		//put the Accel to move
		GetComponent<OtherPlayerCarEngine> ().Accel = 1;

		//Get the current car position
		Vector3 carPosition = transform.position;

		//Get the waypoint position
		Vector3 wayPointPosition = wayPoints[waypointInd].transform.position;

		//The waypoint will always have same y axis with the car
		wayPointPosition.y = carPosition.y;

		//The direction vector toward the waypoint position.
		Vector3 dirVector = wayPointPosition - carPosition;
		// Height is ignored, so a waypoint above or below the car still counts as reached within
		// minDistance.
		dirVector.y = 0;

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
			dirVectorRot.y = 0;

			//The variable will update rotation
			Quaternion lookRotation = Quaternion.LookRotation (dirVectorRot);

			//The car rotation to look toward the waypoint
			transform.rotation = Quaternion.Slerp (transform.rotation, lookRotation, rotationSpeed * Time.deltaTime);
			//Equation to allow car rotate towards the waypoint 
		}

		//The car will always look toward the way point
		//Keeps the wayPointInd at the last way point when the target is out of way points
		if (waypointInd == wayPoints.Length)
		{
			// The index was already used above this step, so the clamp only keeps it valid while
			// the car stops.
			waypointInd = wayPoints.Length - 1;

			//The car can't move
			canMove = false;
		}
	}
}
