using UnityEngine;

/// <summary>
/// Looks up the GameController once at start.
/// </summary>
public class EndPoint : MonoBehaviour
{
    GameController gameController;

    private void Start()
    {
        gameController = FindObjectOfType<GameController>();
    }
}
