/*
 * When a "Player" enters this trigger, the object tagged "Fighter" is placed at the second child,
 * offset along z. It is rotated to this object's x and y angles while keeping its own roll. It
 * then flies straight toward the first child at speed. On arrival it is parked 500 units below
 * this object.
 */
using UnityEngine;

public class FighterAIController : MonoBehaviour
{
    Transform Fighter;
    Transform Target;
    Transform SpawnPos;
    public float speed;
    bool FlyingState;
    int RandSpawnPos;

    void Start()
    {
        // This value is picked once, so every flight from this trigger uses the same offset. The
        // int overload excludes 10.
        RandSpawnPos = Random.Range(-10, 10);
        Fighter = GameObject.FindGameObjectWithTag("Fighter").GetComponent<Transform>();
        Target = transform.GetChild(0).transform;
        SpawnPos = transform.GetChild(1).transform;
    }
    void Update()
    {
        if (FlyingState)
        {
            var step = speed * Time.deltaTime;
            Fighter.position = Vector3.MoveTowards(Fighter.position, Target.position, step);
        }
        // MoveTowards returns the exact target when it is within one step, so this equality does
        // become true on arrival.
        if (Fighter.position == Target.position)
        {
            FlyingState = false;
            Fighter.transform.position = new Vector3(transform.position.x, transform.position.y - 500f, transform.position.z);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            Vector3 Angles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, Fighter.eulerAngles.z);
            Fighter.transform.rotation = Quaternion.Euler(Angles);
            Fighter.transform.position = new Vector3(SpawnPos.position.x, SpawnPos.position.y, SpawnPos.position.z + RandSpawnPos);
            FlyingState = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        // If the player leaves before arrival, the flight continues.
        if (other.gameObject.tag == "Player" && Fighter.transform.position == Target.transform.position)
        {
            Fighter.transform.position = new Vector3(transform.position.x, transform.position.y - 500f, transform.position.z);
            FlyingState = false;
        }
    }
}
