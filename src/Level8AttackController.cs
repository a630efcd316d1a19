/*
 * Runs a series of attack waves against a respawning enemy tank, sharing state through flags on
 * the GameController. Each wave shows one waypoint group and respawns the tank. When the tank
 * explodes, the group is hidden, AttackNumber advances, and on listed waves the airplane respawns.
 * Every frame it also flags whether the tank lies within 10 degrees of the player's facing.
 */
using UnityEngine;

public class Level8AttackController : MonoBehaviour
{
    GameController gameController;
    public GameObject[] WaypointGroups;
    GameObject target;
	GameObject player;
	MobileEnemyTankController enemyTank;
	MobileEnemyAirplaneController enemyAirplane;
	OtherPlayerController otherPlayer;
    public int AttackNumber;

    void Awake()
    {
        gameController = FindObjectOfType<GameController>();
		enemyTank = FindObjectOfType<MobileEnemyTankController>();
		enemyAirplane = FindObjectOfType<MobileEnemyAirplaneController>();
        otherPlayer = FindObjectOfType<OtherPlayerController>();
		// Visibility is always measured to this tank, so a MobileEnemyTankController must exist
		// when Awake runs.
		target = enemyTank.gameObject;
		player = GameObject.FindGameObjectWithTag("Player");
    }
	
	void Start ()
	{
		foreach(GameObject Group in WaypointGroups)
        {
            Group.SetActive(false);
        }
	}

    // Update is called once per frame
    void Update()
    {
        // A wave starts only while no attack is running and the attack point has been entered.
        // Once AttackNumber reaches WaypointGroups.Length, no more waves start.
        if(!gameController.isAttack && gameController.enterAttackPoint && AttackNumber < WaypointGroups.Length)
        {
            WaypointGroups[AttackNumber].SetActive(true); 
            gameController.tankExploded = false;
            enemyTank.ReSpawn();
            gameController.isAttack = true;
        }
        if(gameController.isAttack && enemyTank.exploded)
        {
            gameController.tankExploded = true;
            gameController.isAttack = false;
            if(AttackNumber == 0 || AttackNumber == 3 || AttackNumber == 6 || AttackNumber == 8 || AttackNumber == 11 || AttackNumber == 13 || AttackNumber == 15 || AttackNumber == 19)
            {
                gameController.airplaneExploded = false;
                enemyAirplane.ReSpawn();
            }
            WaypointGroups[AttackNumber].SetActive(false);
            AttackNumber++;
            otherPlayer.attack = false;
        }

        if(enemyAirplane.damaged)
        {
            gameController.airplaneExploded = true;
        }

		Vector3 Direction = (target.transform.position - player.transform.position);

		float Angle = Vector3.Angle(player.transform.forward, Direction);
		
		
		if(Angle < 10)
		{
			gameController.enemyIsVisible = true;
		}
		else
		{
			gameController.enemyIsVisible = false;
		}
    }
}
