using UnityEngine;

/// <summary>
/// Looks up the GameController once at start; the player entering its trigger wins the level.
/// </summary>
public class EndPoint : MonoBehaviour
{
    GameController gameController;

    private void Start()
    {
        gameController = FindObjectOfType<GameController>();
    }

    void OnTriggerEnter(Collider Other)
    {
        if (Other.gameObject.tag == "Player")
        {
            gameController.gameWin = true;
        }
    }
}
