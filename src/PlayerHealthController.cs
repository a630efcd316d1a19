using UnityEngine;

/// <summary>
/// The escort car's rider: each enemy projectile that reaches it costs one point of health, and at
/// none it is no longer alive and the game is lost with gameOverIndex 2.
/// </summary>
public class PlayerHealthController : MonoBehaviour
{
    GameController gameController;

    public float health = 10f;
    public bool alive = true;

    void Awake()
    {
        gameController = FindObjectOfType<GameController>();
    }

    void OnTriggerEnter(Collider coll)
    {
        // The same projectiles that damage the player's tank.
        if (alive && (coll.tag == "Tank Bullet" || coll.tag == "RPG" || coll.tag == "Helicopter Bullet"))
        {
            health -= 1;
            if (health <= 0)
            {
                alive = false;
                // Only the first loss counts.
                if (!gameController.gameOver)
                {
                    gameController.gameOver = true;
                    gameController.gameOverIndex = 2;
                }
            }
        }
    }
}
