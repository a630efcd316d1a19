using UnityEngine;

/// <summary>
/// The rider of an enemy vehicle: its vehicle lays it down through the Animator when it explodes
/// and brings it back when it respawns.
/// </summary>
public class EnemyHealthController : MonoBehaviour
{
    Animator animator;

    void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public void Alive()
    {
        animator.SetBool("Death", false);
    }

    public void Death()
    {
        animator.SetBool("Death", true);
    }
}
