/*
 * Runs waves against enemy cars in a fixed rotation. Each wave first resets every car's position,
 * then respawns the car at enemyCarNumber and targets it. When that car explodes, the index
 * advances and wraps to 0. Visibility is measured from the player tank's turret found by path, and
 * the test is skipped until a target exists.
 */
using UnityEngine;

public class Level7AttackController : MonoBehaviour
{
    GameController gameController;

    GameObject target;
    GameObject player;

    public GameObject[] WaypointGroups;

    public MobileEnemyCarController[] enemyCar;

    OtherPlayerController otherPlayer;
    public int AttackNumber = 0;
    /// <summary>
    /// Index of the car for the current wave. It advances only when a wave ends, so the car stays
    /// fixed for that wave.
    /// </summary>
    public int enemyCarNumber;

    void Start()
    {
        gameController = FindObjectOfType<GameController>();
        player = GameObject.Find("Mobile Player Tank T55/Turret");
        enemyCar = FindObjectsOfType<MobileEnemyCarController>();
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

            // Every car is put back before one is respawned, so cars from earlier waves do not
            // stay where they ended.
            foreach(var car in enemyCar)
            {
                car.ResetPosition();
            }

            enemyCar[enemyCarNumber].ReSpawn();

            target = enemyCar[enemyCarNumber].gameObject;

            gameController.isAttack = true;
        }

        if (gameController.isAttack && enemyCar[enemyCarNumber].exploded)
        {
            gameController.carExploded = true;
            gameController.isAttack = false;

            // This wraps at the end of the array: with three cars the order is 0, 1, 2, 0, 1 and
            // so on.
            if (enemyCarNumber < enemyCar.Length - 1)
            {
                enemyCarNumber++;
            }
            else
            {
                enemyCarNumber = 0;
            }

            // Disable waypoint group
            WaypointGroups[AttackNumber].SetActive(false);

            // Next group
            AttackNumber++;

            otherPlayer.attack = false;
        }

        // target is null until the first wave starts, since Start does not set it.
        if (target == false)
        {
            return;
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
