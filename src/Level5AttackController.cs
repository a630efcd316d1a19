/*
 * Runs the fifth level's waves with a single enemy tank and no ally or airplane. Each wave
 * activates its waypoint group, clears tankExploded and respawns the tank. When the tank reports
 * exploded, the wave ends and the counter advances. Visibility is judged from the player tank's
 * turret rather than from a Player-tagged object.
 */
using UnityEngine;

public class Level5AttackController : MonoBehaviour
{
    GameController gameController;

    GameObject target;
    GameObject player;

    public GameObject[] WaypointGroups;

    MobileEnemyTankController enemyTank;
    public int AttackNumber = 0;

    void Awake()
    {
        gameController = FindObjectOfType<GameController>();
        enemyTank = FindObjectOfType<MobileEnemyTankController>();
        // The cone below uses this turret's forward, so visibility follows where the turret
        // points, not the hull.
        player = GameObject.Find("Mobile Player Tank MK 5/Turret");
        target = enemyTank.gameObject;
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
        // Every group has been deactivated in Start, so this is the only place a group turns on.
        if (gameController.isAttack == false && gameController.enterAttackPoint == true && AttackNumber < WaypointGroups.Length)
        {
            // Group on
            WaypointGroups[AttackNumber].SetActive(true);

            //Check Targets Exploded
            gameController.tankExploded = false;

            enemyTank.ReSpawn();

            gameController.isAttack = true;
        }

        if (gameController.isAttack && enemyTank.exploded)
        {
            gameController.tankExploded = true;
            // Ending the wave lets the start block run on the next frame while groups remain.
            gameController.isAttack = false;

            // Disable waypoint group
            WaypointGroups[AttackNumber].SetActive(false);

            // Next group
            AttackNumber++;
        }

        Vector3 targetDir = target.transform.position - player.transform.position;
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
