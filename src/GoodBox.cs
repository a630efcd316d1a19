/*
 * Ends the game with gameOverIndex 6 when this object collides with anything tagged Terrain or
 * Road; the gameOver check keeps an earlier reason from being overwritten.
 */
using UnityEngine;

public class GoodBox : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    private void OnCollisionEnter(Collision Coll)
    {
        if (Coll.gameObject.tag == "Terrain" || Coll.gameObject.tag == "Road")
        {
            if (!FindObjectOfType<GameController>().gameOver)
            {
                FindObjectOfType<GameController>().gameOver = true;
                FindObjectOfType<GameController>().gameOverIndex = 6;
            }
        }
    }
}
