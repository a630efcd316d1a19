/*
 * Runs waves against enemy cars. Each wave picks one of the first two cars at random, respawns it
 * and makes it the target. The wave ends when that same car reports exploded. The airplane returns
 * after five specific waves. References are gathered in Start, so target stays unset until the
 * first wave starts, and the cone test is skipped until then.
 */
using UnityEngine;

public class Level6AttackController : MonoBehaviour
{
    GameController gameController;

    GameObject target;
    GameObject player;

    public GameObject[] WaypointGroups;

    public MobileEnemyCarController[] enemyCar;

    MobileEnemyAirplaneController enemyAirplane;
    OtherPlayerController otherPlayer;
    public int AttackNumber = 0;
    /// <summary>
    /// This field keeps the chosen index, so the completion check below watches the car that was
    /// respawned.
    /// </summary>
    public int randomNumber;

    void Start()
    {
        gameController = FindObjectOfType<GameController>();
        player = GameObject.FindGameObjectWithTag("Player");
        // This overwrites whatever was assigned to enemyCar in the Inspector with every car in the
        // scene.
        enemyCar = FindObjectsOfType<MobileEnemyCarController>();
        enemyAirplane = FindObjectOfType<MobileEnemyAirplaneController>();
        otherPlayer = FindObjectOfType<OtherPlayerController>();
        foreach (var Group in WaypointGroups)
        {
            Group.SetActive(false);
        }
    }

    void Update()
    {
        if (gameController.isAttack == false && gameController.enterAttackPoint == true && AttackNumber < WaypointGroups.Length)
        {
            // Group on
            WaypointGroups[AttackNumber].SetActive(true);

            //Check Targets Exploded
            gameController.carExploded = false;

            // The integer Range excludes the upper bound, so this yields 0 or 1 and needs at least
            // two cars in enemyCar.
            randomNumber = Random.Range(0, 2);
            enemyCar[randomNumber].ReSpawn();
            target = enemyCar[randomNumber].gameObject;

            gameController.isAttack = true;
        }

        if (gameController.isAttack && enemyCar[randomNumber].exploded)
        {
            gameController.carExploded = true;
            gameController.isAttack = false;

            // Airplane respawn
            if (AttackNumber == 1 || AttackNumber == 3 || AttackNumber == 6
                  || AttackNumber == 9 || AttackNumber == 13)
            {
                // Waves 1, 3, 6, 9 and 13 respawn the airplane when they finish.
                gameController.airplaneExploded = false;
                enemyAirplane.ReSpawn();
            }

            // Disable waypoint group
            WaypointGroups[AttackNumber].SetActive(false);

            // Next group
            AttackNumber++;

            otherPlayer.attack = false;
        }

        if (enemyAirplane.damaged == true)
        {
            gameController.airplaneExploded = true;
        }

        // Unity objects compare false when unassigned or destroyed, so this skips the angle test
        // before the first wave.
        if(target == false)
        {
            return;
        }

        Vector3 targetDir = target.transform.position - player.transform.position;
        float Angle = Vector3.Angle(player.transform.forward, targetDir);

        // The cone is measured from the Player-tagged object's forward.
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
