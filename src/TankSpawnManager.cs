/*
 * Spawns one tank per spawn point in array order, giving each TankStateController a TankID from 1
 * upward. It waits a random one to four whole seconds between spawns until every point has been
 * used, so three points give IDs 1, 2 and 3.
 */
using UnityEngine;
using System.Collections;

public class TankSpawnManager : MonoBehaviour
{

    public GameObject TankPrefabe;
    public GameObject[] SpawnPoints;
    public bool StartSpawn;
    private int SpawnCounter;
    private int RandomSpawnTime;

    // Use this for initialization
    void Start()
    {
        StartSpawn = true;
    }

    void Update()
    {

        if (StartSpawn == true)
        {
            StartSpawn = false;
            GameObject Tank = Instantiate(TankPrefabe, SpawnPoints[SpawnCounter].transform.position, SpawnPoints[SpawnCounter].transform.rotation);
            Tank.GetComponent<TankStateController>().TankID = SpawnCounter + 1;
            SpawnCounter++;

            if (SpawnCounter < SpawnPoints.Length)
            {
                // Integer Random.Range excludes its upper bound, so the delay is 1, 2, 3 or 4
                // seconds.
                RandomSpawnTime = Random.Range(1, 5);
                StartCoroutine(Respawn());
            }
        }
    }


    IEnumerator Respawn()
    {
        yield return new WaitForSeconds(RandomSpawnTime);
        StartSpawn = true;
    }
}
