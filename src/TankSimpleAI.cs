/*
 * Drives a tank through WayPoints in order while DrivingState is true. Each frame it moves along
 * its own facing, turns smoothly toward the current waypoint, spins the wheels and scrolls the
 * tread texture. It stops driving after reaching the last waypoint.
 */
using UnityEngine;

public class TankSimpleAI : MonoBehaviour
{
    public GameObject[] WayPoints;
    public Transform[] Wheels;
    public Renderer Trends;

    public float TankSpeed = 4f;
    private float WheelSpeed;
    public float RotationSpeed = 2f;
    public bool DrivingState = true;

    private int WaypointInd = 0;

    // Start is called before the first frame update
    void Start()
    {
        // Wheel spin in degrees per second; the default speed of 4 gives 400.
        WheelSpeed = TankSpeed * 100;
    }

    // Update is called once per frame
    void Update()
    {
        if (DrivingState)
            Move();
    }

    void Move()
    {
        if (!GetComponent<AudioSource>().isPlaying)
            GetComponent<AudioSource>().Play();

        var off = new Vector2(Time.time * 1, 0);
        Trends.material.mainTextureOffset = off;
        foreach (var wheel in Wheels)
        {
            wheel.Rotate(WheelSpeed * Time.deltaTime, 0, 0);
        } // Animate wheels and treads
        transform.position += transform.forward * TankSpeed * Time.deltaTime;
        // A waypoint counts as reached within 1 unit. Because the tank moves along its facing and
        // only turns toward the point, it has to turn tightly enough to pass that close.
        if (Vector3.Distance(transform.position, WayPoints[WaypointInd].transform.position) < 1)//Calculate distance to point
        {
            WaypointInd++;
        }
        // After the last waypoint the index wraps to 0 and driving stops, so the rotation below
        // aims at the first waypoint for this one frame.
        if (WaypointInd == WayPoints.Length)
        {
            WaypointInd = 0;
            DrivingState = false;
        } // Driving By WayPoints

        // Rotation update
        var relative = WayPoints[WaypointInd].transform.position - transform.position;
        var rotation = Quaternion.LookRotation(relative);
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, RotationSpeed * Time.deltaTime);

    }
}
