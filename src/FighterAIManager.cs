/*
 * Runs the same fly-by as FighterAIController, but it is started by a "Vehicle" tag and skipped
 * once GameController reports game over. Movement comes from OnTriggerStay: on each physics step
 * while a Vehicle stays inside, it queues one MoveFighter coroutine. The fighter therefore
 * advances only while a Vehicle remains in the trigger, and it is parked 500 units below this
 * object on arrival.
 */
using System.Collections;
using UnityEngine;

public class FighterAIManager : MonoBehaviour
{
    Transform Fighter;
    Transform Target;
    Transform SpawnPos;
    public float speed;
    bool FlyingState;
    int RandSpawnPos;

    void Start()
    {
        RandSpawnPos = Random.Range(-10, 10);
        Fighter = GameObject.FindGameObjectWithTag("Fighter").GetComponent<Transform>();
        Target = transform.GetChild(0).transform;
        SpawnPos = transform.GetChild(1).transform;
    }

    void OnTriggerEnter(Collider other)
    {
        // The scene is searched on each enter. Once gameOver is set no new fly-by starts, but one
        // already under way keeps receiving moves.
        if ( FindObjectOfType<GameController>().gameOver == true )
        {
            return;
        }

        if (other.gameObject.tag == "Vehicle")
        {
            Vector3 Angles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, Fighter.eulerAngles.z);
            Fighter.transform.rotation = Quaternion.Euler(Angles);
            Fighter.transform.position = new Vector3(SpawnPos.position.x, SpawnPos.position.y, SpawnPos.position.z + RandSpawnPos);
            FlyingState = true;
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "Vehicle" && FlyingState == true)
        {
            StartCoroutine(MoveFighter());
        }
    }

    void OnTriggerExit(Collider other)
    {
        // Before arrival, leaving only stops new moves from being queued; the fighter stays
        // mid-route with FlyingState still true.
        if (other.gameObject.tag == "Vehicle" && Fighter.transform.position == Target.transform.position)
        {
            Fighter.transform.position = new Vector3(transform.position.x, transform.position.y - 500f, transform.position.z);
            FlyingState = false;
        }
    }

    IEnumerator MoveFighter()
    {
        // Resumes on a later frame. Each physics step queued one move, so each move covers one
        // physics step, and a fighter parked meanwhile stays parked.
        yield return new WaitForSeconds(0);
        if (!FlyingState) yield break;
        // With speed 50 and a 0.02 s step, each queued call moves the fighter 1 unit.
        var step = speed * Time.fixedDeltaTime;
        Fighter.position = Vector3.MoveTowards(Fighter.position, Target.position, step);
        if (Fighter.position == Target.position)
        {
            FlyingState = false;
            Fighter.transform.position = new Vector3(transform.position.x, transform.position.y - 500f, transform.position.z);
        }
    }
}
