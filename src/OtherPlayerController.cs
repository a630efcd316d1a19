using UnityEngine;

/// <summary>
/// The companion: it attacks while a wave runs, and watches how far the player is. Past
/// farDistance the far-away message shows until the player comes back; past loseDistance the game
/// is lost with gameOverIndex 4.
/// </summary>
public class OtherPlayerController : MonoBehaviour
{
    GameController gameController;
    GameObject player;
    Animator animator;

    public bool attack;
    public float farDistance = 30f;
    public float loseDistance = 60f;

    void Awake()
    {
        gameController = FindObjectOfType<GameController>();
        player = GameObject.FindGameObjectWithTag("Player");
        animator = GetComponent<Animator>();
    }

    void Update()
    {
        // The level controllers clear attack when a wave ends.
        if (gameController.isAttack)
        {
            attack = true;
        }
        animator.SetBool("Attack", attack);

        float distance = Vector3.Distance(transform.position, player.transform.position);

        if (distance > farDistance && gameController.gameMessageIndex == 0)
        {
            gameController.FarFromPlayer();
        }
        if (distance <= farDistance && gameController.gameMessageIndex == 1)
        {
            gameController.CloseToPlayer();
        }

        if (distance > loseDistance && !gameController.gameOver)
        {
            gameController.gameOver = true;
            gameController.gameOverIndex = 4;
        }
    }
}
