/*
 * Runs one level's waves by polling GameController flags every frame. Once the player has entered
 * the attack point, each wave switches on the next waypoint group and respawns the enemy tank.
 * When that tank reports exploded, the wave ends, some waves also respawn the airplane, and the
 * counter moves on. Each frame it also flags whether the tank lies in a narrow cone in front of
 * the player.
 */
using UnityEngine;

public class Level1AttackController : MonoBehaviour
{
    GameController gameController;

    GameObject target;
    GameObject player;

    public GameObject[] WaypointGroups;

    MobileEnemyTankController enemyTank;
    MobileEnemyAirplaneController enemyAirplane;
    OtherPlayerController otherPlayer;
    /// <summary>
    /// Index of the current wave and of its waypoint group; once it equals WaypointGroups.Length,
    /// no new wave starts.
    /// </summary>
    public int AttackNumber = 0;



    void Awake()
    {
        gameController = FindObjectOfType<GameController>();
        enemyTank = FindObjectOfType<MobileEnemyTankController>();
        enemyAirplane = FindObjectOfType<MobileEnemyAirplaneController>();
        otherPlayer = FindObjectOfType<OtherPlayerController>();
        target = enemyTank.gameObject;
        player = GameObject.FindGameObjectWithTag("Player");
    }

    private void Start()
    {
        // Every group starts inactive, so only the current wave's group is ever switched on.
        foreach (var Group in WaypointGroups)
        {
            Group.SetActive(false);
        }
    }

    void Update()
    {
        // isAttack false means no wave is running; this block and the exploded check below
        // alternate, so only one wave runs at a time.
        if (gameController.isAttack == false && gameController.enterAttackPoint == true && AttackNumber < WaypointGroups.Length)
        {
            // Group on
            WaypointGroups[AttackNumber].SetActive(true);

            //Check Targets Exploded
            gameController.tankExploded = false;

            enemyTank.ReSpawn();

            gameController.isAttack = true;
        }

        if(gameController.isAttack && enemyTank.exploded)
        {
            gameController.tankExploded = true;
            gameController.isAttack = false;

            // Airplane respawn
            if (AttackNumber == 0 || AttackNumber == 2 || AttackNumber == 4 || AttackNumber == 6
                 || AttackNumber == 7 || AttackNumber == 8 || AttackNumber == 10 || AttackNumber == 12
                  || AttackNumber == 13 || AttackNumber == 18)
            {
                // AttackNumber still holds the finished wave here, so finishing wave 0, 2, 4, 6,
                // 7, 8, 10, 12, 13 or 18 brings the airplane back before the counter increments.
                gameController.airplaneExploded = false;
                enemyAirplane.ReSpawn();
            }

            // Disable waypoint group
            WaypointGroups[AttackNumber].SetActive(false);

            // Next group
            AttackNumber++;

            otherPlayer.attack = false;
           }

        if (enemyAirplane.damaged==true)
        {
            gameController.airplaneExploded = true;
        }

        Vector3 targetDir = target.transform.position - player.transform.position;
        // Angle in degrees between the player's facing and the line to the tank. For example, a
        // tank 5 units ahead and 1 to the side gives about 11.3 degrees, which is not visible
        // under the 10-degree limit.
        float Angle = Vector3.Angle(player.transform.forward, targetDir);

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
