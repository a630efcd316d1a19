using UnityEngine;

public class AttackPoint : MonoBehaviour
{
   /// <summary>
   /// When the player enters the trigger, auto-move on UserInput is switched off, the attack point
   /// is marked entered on GameController and this point deactivates so it fires once.
   /// </summary>
   void OnTriggerEnter(Collider Other)
    {
        if (Other.gameObject.tag == "Player")
        {
            FindObjectOfType<GameController>().enterAttackPoint = true;

            if(FindObjectOfType<UserInput>())
                FindObjectOfType<UserInput>().AutoMove = false;

            this.gameObject.SetActive(false);
        }
    }
}
