/*
 * Runs the same wave cycle as the tank levels, but with an allied car in place of the other
 * player. Each frame the car is exploded if the health component found under it reports dead.
 * While a wave runs, the car moves at speed 4, and it returns to 8 once the enemy tank explodes.
 * The airplane respawns after a fixed set of waves, and a 10-degree cone test sets enemyIsVisible.
 */
using UnityEngine;

public class Level2AttackController : MonoBehaviour
{
    GameController gameController;

    GameObject target;
    GameObject player;

    public GameObject[] WaypointGroups;

    PlayerHealthController playerHealth;
    MobileEnemyTankController enemyTank;
    MobileOtherPlayerCarController otherPlayerCar;
    MobileEnemyAirplaneController enemyAirplane;
    public int AttackNumber = 0;



    void Awake()
    {
        gameController = FindObjectOfType<GameController>();
        enemyTank = FindObjectOfType<MobileEnemyTankController>();
        enemyAirplane = FindObjectOfType<MobileEnemyAirplaneController>();
        otherPlayerCar = FindObjectOfType<MobileOtherPlayerCarController>();
        // Health is read from a child of the allied car, not from the player.
        playerHealth = otherPlayerCar.GetComponentInChildren<PlayerHealthController>();
        target = enemyTank.gameObject;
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
        // This is checked every frame, so Explosion is called again on each frame while alive
        // stays false.
        if(playerHealth.alive == false)
        {
            otherPlayerCar.Explosion();
        }

        // This starts a wave only when none is running, the attack point has been entered and
        // groups remain.
        if (gameController.isAttack == false && gameController.enterAttackPoint == true && AttackNumber < WaypointGroups.Length)
        {
            // Group on
            WaypointGroups[AttackNumber].SetActive(true);

            //Check Targets Exploded
            gameController.tankExploded = false;

            enemyTank.ReSpawn();

            gameController.isAttack = true;

            // The allied car slows to 4 for the length of the wave.
            otherPlayerCar.moveSpeed = 4;
        }

        if (gameController.isAttack && enemyTank.exploded)
        {
            gameController.tankExploded = true;
            gameController.isAttack = false;

            // Airplane respawn
            if (AttackNumber == 0 || AttackNumber == 1 || AttackNumber == 5 || AttackNumber == 8
                 || AttackNumber == 9 || AttackNumber == 12 || AttackNumber == 17)
            {
                // Uses the finished wave's index, so waves 0, 1, 5, 8, 9, 12 and 17 bring the
                // airplane back as they end.
                gameController.airplaneExploded = false;
                enemyAirplane.ReSpawn();
            }

            // Disable waypoint group
            WaypointGroups[AttackNumber].SetActive(false);

            // Next group
            AttackNumber++;

            otherPlayerCar.moveSpeed = 8;
        }

        // In this class, airplaneExploded is set true here and is reset only when the airplane
        // respawns above.
        if (enemyAirplane.damaged == true)
        {
            gameController.airplaneExploded = true;
        }

        Vector3 targetDir = target.transform.position - player.transform.position;
        // The angle is unsigned, so a target 9 degrees to either side counts as visible.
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
