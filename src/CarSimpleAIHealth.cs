using UnityEngine;
using System.Collections;

/// <summary>
/// Explodes this car once when the player or a rocket enters its trigger. A player hit while the
/// game is still running also ends the game, with gameOverIndex 5.
/// </summary>
public class CarSimpleAIHealth : MonoBehaviour {

	public GameObject ExplodePrefab;    //Prefab Explode dari Car;
	/// <summary>
	/// Set by the first matching hit, so later trigger events in the same life start no second
	/// coroutine or explosion.
	/// </summary>
	private bool EnteredTrigger;    //Bool untuk state trigger enter

    /// <summary>
    /// Mengatur volume suara.
    /// </summary>
	void Start () {

        //Ambil nilai dari variabel EffectVolume dr class GlobalController ke dalam AudioSource volume dr Car ini
        gameObject.GetComponent<AudioSource>().volume = FindObjectOfType<GlobalController>().EffectVolume;
	}

    /// <summary>
    /// Method untuk meledakkan vehicle.
    /// </summary>
    /// <param name="Coll">Coliider lawan</param>
	void OnTriggerEnter (Collider Coll) {

        // Every branch first needs EnteredTrigger false, and the first one that matches sets it,
        // so at most one branch runs per car.
        if (!EnteredTrigger && Coll.tag == "Player" && 
            !FindObjectOfType<GameController> ().gameOver) {

            //Kita Aktifkan State nya
            EnteredTrigger = true;

            StartCoroutine (AccidentWithMessage ());
        }

        if (!EnteredTrigger && Coll.tag == "RPG" &&
            !FindObjectOfType<GameController>().gameOver)
        {

            //Kita Aktifkan State nya
            EnteredTrigger = true;

            StartCoroutine(ExplodeByRPG());
        }

        // After game over a player hit still explodes the car but leaves gameOverIndex as it is.
        if (!EnteredTrigger && Coll.tag == "Player" &&
            FindObjectOfType<GameController>().gameOver)
        {

            //Kita Aktifkan State nya
            EnteredTrigger = true;

            StartCoroutine (AccidentWithoutMessage());
        }
	}

    #region Functions

    /// <summary>
    /// Collider ini menghasilkan gameover message.
    /// </summary>
    /// <returns>null</returns>
    IEnumerator AccidentWithMessage () {

        // WaitForSeconds(0) still waits at least one frame, so the explosion happens after the
        // trigger callback returns.
        yield return new WaitForSeconds(0);

        //Game Over Message diaktifkan dengan index 5, yaitu pesan tabrakan
        FindObjectOfType<GameController>().gameOver = true;
        FindObjectOfType<GameController>().gameOverIndex = 5;

        //Hancurkan obstacle
        Destroy(gameObject);

        // Destroy takes effect only at the end of the frame, so transform is still readable here
        // for the explosion pose.
        Instantiate(ExplodePrefab, transform.position, transform.rotation);

        yield return null;
    }

    /// <summary>
    /// Collider yang tidak menghasilkan gameover message.
    /// </summary>
    /// <returns>null</returns>
    IEnumerator AccidentWithoutMessage () {

        yield return new WaitForSeconds(0);

        //Hancurkan vehicle
        Destroy(gameObject);

        Instantiate(ExplodePrefab, transform.position, transform.rotation);

        yield return null;
    }

    /// <summary>
    /// Collider ini meledakkan vehicle.
    /// </summary>
    /// <returns>null</returns>
    IEnumerator ExplodeByRPG()
    {

        yield return new WaitForSeconds(0);

        //Hancurkan vehicle
        Destroy(gameObject);

        Instantiate(ExplodePrefab, transform.position, transform.rotation);

        yield return null;
    }
    #endregion Functions
}
