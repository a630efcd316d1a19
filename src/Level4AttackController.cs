/*
 * Runs the boat level's waves: each wave activates the next waypoint group, clears boatExploded
 * and respawns the enemy boat. When the boat reports exploded, the wave ends and the counter
 * advances. No airplane takes part. A 10-degree cone from the player's facing sets enemyIsVisible.
 */
using UnityEngine;

public class Level4AttackController : MonoBehaviour
{
    GameController gameController;

    GameObject target;
    GameObject player;

    public GameObject[] WaypointGroups;

    MobileEnemyBoatController enemyBoat;
    OtherPlayerController otherPlayer;
    public int AttackNumber = 0;


    void Awake()
    {
        gameController = FindObjectOfType<GameController>();
        enemyBoat = FindObjectOfType<MobileEnemyBoatController>();
        otherPlayer = FindObjectOfType<OtherPlayerController>();
        target = enemyBoat.gameObject;
        player = GameObject.FindGameObjectWithTag("Player");
    }

    private void Start()
    {
        foreach (var Group in WaypointGroups)
        {
            Group.SetActive(false);
        }
    }

    void Update()
    {
        // Starts the next wave only when none is running and the attack point has been entered.
        // Once AttackNumber reaches the group count, no more waves start.
        if (gameController.isAttack == false && gameController.enterAttackPoint == true && AttackNumber < WaypointGroups.Length)
        {
            // Group on
            WaypointGroups[AttackNumber].SetActive(true);

            //Check Targets Exploded
            gameController.boatExploded = false;

            // boatExploded is cleared before the respawn, so it reads false for the whole wave.
            enemyBoat.ReSpawn();

            gameController.isAttack = true;
        }

        if (gameController.isAttack && enemyBoat.exploded)
        {
            gameController.boatExploded = true;
            // Clearing isAttack lets the start block above open the next group on the following
            // frame.
            gameController.isAttack = false; 

            // Disable waypoint group
            WaypointGroups[AttackNumber].SetActive(false);

            // Next group
            AttackNumber++;

            otherPlayer.attack = false;
        }


        Vector3 targetDir = target.transform.position - player.transform.position;
        float Angle = Vector3.Angle(player.transform.forward, targetDir);

        // The target is fixed to the boat in Awake, so the test runs every frame even between
        // waves.
        if (Angle < 10)
        {
            gameController.enemyIsVisible = true;
        }
        else
        {
            gameController.enemyIsVisible = false;
        }

    }

}
