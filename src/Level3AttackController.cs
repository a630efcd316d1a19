/*
 * Runs the helicopter level's waves through the shared GameController flags. Entering the attack
 * point starts the first wave. Each wave activates its waypoint group, clears helicopterExploded
 * and respawns the helicopter. The wave ends as soon as the helicopter reports damaged. The
 * airplane returns after four specific waves, and a 15-degree cone from the player's facing sets
 * enemyIsVisible.
 */
using UnityEngine;

public class Level3AttackController : MonoBehaviour
{
    GameController gameController;

    GameObject target;
    GameObject player;

    public GameObject[] WaypointGroups;

    MobileEnemyHelicopterController enemyHelicopter;
    MobileEnemyAirplaneController enemyAirplane;
    OtherPlayerController otherPlayer;
    public int AttackNumber = 0;


    public bool IsAttack = false;

    void Awake()
    {
        gameController = FindObjectOfType<GameController>();
        enemyHelicopter = FindObjectOfType<MobileEnemyHelicopterController>();
        otherPlayer = FindObjectOfType<OtherPlayerController>();
        enemyAirplane = FindObjectOfType<MobileEnemyAirplaneController>();
        target = enemyHelicopter.gameObject;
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
        // A new wave needs isAttack false, enterAttackPoint true and an unused group index.
        if (gameController.isAttack == false && gameController.enterAttackPoint == true && AttackNumber < WaypointGroups.Length)
        {
            // Group on
            WaypointGroups[AttackNumber].SetActive(true);

            //Check Targets Exploded
            gameController.helicopterExploded = false;

            enemyHelicopter.ReSpawn();

            gameController.isAttack = true;
        }

        // Unlike the tank levels, the wave ends on damaged, not on exploded.
        if (gameController.isAttack && enemyHelicopter.damaged)
        {
            gameController.helicopterExploded = true;
            gameController.isAttack = false;

            // Airplane respawn
            if (AttackNumber == 1 || AttackNumber == 7 || AttackNumber == 11 || AttackNumber == 13)
            {
                // Only waves 1, 7, 11 and 13 bring the airplane back as they finish.
                gameController.airplaneExploded = false;
                enemyAirplane.ReSpawn();
            }

            // Disable waypoint group
            WaypointGroups[AttackNumber].SetActive(false);

            // Next group
            AttackNumber++;

            // Clears the ally's attack flag at the end of each wave.
            otherPlayer.attack = false;
        }

        if (enemyAirplane.damaged == true)
        {
            gameController.airplaneExploded = true;
        }

        Vector3 targetDir = target.transform.position - player.transform.position;
        float Angle = Vector3.Angle(player.transform.forward, targetDir);

        // This cone is wider than in the other levels. A target 5 ahead and 1 to the side, about
        // 11.3 degrees, counts as visible here.
        if (Angle < 15)
        {
            gameController.enemyIsVisible = true;
        }
        else
        {
            gameController.enemyIsVisible = false;
        }

    }

}
