/*
 * Schedules two timed events from Start that run in parallel. After 20 seconds, every target's
 * TankSimpleAI starts driving. After 42 seconds, the scene named "Start Scene 2" loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndSceneCam2Controller : MonoBehaviour
{
    public GameObject Camera2;
    public GameObject Camera3;
    public GameObject[] Targets;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(ActiveTargets());
        StartCoroutine(StartNextScene());
    }

    IEnumerator ActiveTargets()
    {
        yield return new WaitForSeconds(20);
        foreach (GameObject target in Targets)
        {
            // Every entry in Targets must carry a TankSimpleAI component.
            target.GetComponent<TankSimpleAI>().DrivingState = true;
        }
        yield return null;
    }
    IEnumerator ActiveNextCam()
    {
        yield return new WaitForSeconds(42);
        Camera3.SetActive(true);
        Camera2.SetActive(false);
        yield return null;
    }
    IEnumerator StartNextScene()
    {
        yield return new WaitForSeconds(42);
        SceneManager.LoadScene("Start Scene 2");
        yield return null;
    }
}
