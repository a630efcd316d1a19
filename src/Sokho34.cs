/*
 * Plays this object's sound when a "Player" enters its trigger, unless the game is over.
 */
using UnityEngine;

public class Sokho34 : MonoBehaviour {

	void Start ()
    {
		
	}

    void OnTriggerEnter (Collider Coll)
    {
        if ( Coll.tag == "Player" && !FindObjectOfType<GameController>().gameOver )
        {
            GetComponent<AudioSource>().Play();
        }     
    }
}
