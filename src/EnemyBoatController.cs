/*
 * Moves an enemy boat along waypoints taken from the children of the object tagged "Waypoint Group
 * " plus BoatID. Each frame it moves forward at MovementSpeed and eases its heading toward the
 * current waypoint. After the last waypoint it stops and idles for good, with its engine pitch
 * dropping from 1.2 to 0.8. A collision with an "RPG"-tagged object replaces the boat with
 * ExplodedPrefabe for 5 s.
 */
using UnityEngine;

public class EnemyBoatController : MonoBehaviour
{
    [Header("Movement")]
    [Space(10)]
    ParticleSystem BoatWaterTrail;
    GameObject SpawnPoint;
    public GameObject[] WayPoints;
    public int BoatID;
    bool CanMove;
    public float MovementSpeed = 1;
    public float RotationDamping = 1;
    float MinDistance = 10;
    /// <summary>
    /// Starts at 1, so the boat spawns at the group object's own position and heads first to its
    /// second child.
    /// </summary>
    int WaypointInd = 1;

    [Header("Damage")]
    [Space(10)]
    public GameObject ExplodedPrefabe;

    [Header("Sound")]
    [Space(10)]
    public AudioClip EngineSound;

    void Start ()
    {
        CanMove = true;
        // Overwrites any inspector value, so every boat looks up the tag "Waypoint Group 1".
        BoatID = 1;
        BoatWaterTrail = GetComponentInChildren<ParticleSystem>();
        SpawnPoint = GameObject.FindGameObjectWithTag("Waypoint Group " + BoatID);
        BoatWaterTrail.Play();
        // Without a tagged group, WayPoints keeps its inspector value and the boat stays where it
        // was placed.
        if (SpawnPoint)
        {
            WayPoints = new GameObject[SpawnPoint.transform.childCount];
            for (int i = 0; i < SpawnPoint.transform.childCount; i++)
            {
                WayPoints[i] = SpawnPoint.transform.GetChild(i).gameObject;
            }
            // Set Initial Boat Location
            transform.position = SpawnPoint.transform.position;
        }
    }

    void Update ()
    {
        if (CanMove)
        {
            Move();
        }
        else
        {
            Idle();
        }

        Sound();
    }

    void Sound()
    {
        GetComponent<AudioSource>().clip = EngineSound;
        if (!GetComponent<AudioSource>().isPlaying)
        {
            GetComponent<AudioSource>().Play();
        }
        if (CanMove)
            GetComponent<AudioSource>().pitch = 1.2f;
        else
            GetComponent<AudioSource>().pitch = 0.8f;
    }

    void Idle()
    {
        BoatWaterTrail.Stop();
    }

    void Move()
    {
        if (CanMove == false)
        {
            return;
        }
        
        transform.position += transform.forward * MovementSpeed * Time.deltaTime;

        // Within 10 units the target advances. With 4 waypoints the boat visits indices 1, 2 and
        // 3; reaching index 4 ends the route.
        if ( Vector3.Distance(transform.position, WayPoints[WaypointInd].transform.position) < MinDistance )
        {
            WaypointInd++;
        }

        // CanMove is never set back to true, so the boat stays idle once the route ends.
        if (WaypointInd == WayPoints.Length)
        {
            WaypointInd = 0;
            CanMove = false;
        }
        
        Vector3 directionVector = WayPoints[WaypointInd].transform.position - transform.position;
        Quaternion rotation = Quaternion.LookRotation(directionVector);
        // A factor of deltaTime times RotationDamping turns the boat only part of the way each
        // frame, so its heading eases toward the waypoint instead of snapping.
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * RotationDamping);
    }

    void OnCollisionEnter(Collision Other)
    {
        if (Other.gameObject.tag == "RPG")
        {
            Damage();
        }
    }

    void Damage()
    {
        // Destroy takes effect at the end of the frame, so the transform is still readable when
        // the wreck is placed on the next line.
        Destroy(gameObject);
        GameObject Exploded = Instantiate(ExplodedPrefabe, transform.position, transform.rotation);
        Destroy(Exploded, 5f);
    }

    public void OnDrawGizmos()
    {
        Gizmos.color = Color.red;

        // Draws lines between consecutive waypoints in the editor; no line joins the last waypoint
        // back to the first.
        if (WayPoints == null) return;

        for (int i = 0; i < WayPoints.Length; i++ )
        {
            Vector3 pos = WayPoints[i].transform.position;

            if (i > 0)
            {
                Vector3 prev = WayPoints[i - 1].transform.position;
                Gizmos.DrawLine(prev, pos);
            }
        }
    }
}
