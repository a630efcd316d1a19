/*
 * Shows a frame-rate label, refreshed by the Start coroutine about every 0.6 seconds of game time
 * while the time scale is 1. At any other time scale, the label shows Pause instead.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Calculate and display the frames per second.
/// </summary>
public class FPS : MonoBehaviour
{
    private string label = string.Empty;
    private float count;

    private IEnumerator Start()
    {
        GUI.depth = 2;
        while (true)
        { 
            if (Time.timeScale == 1)
            {
                yield return new WaitForSeconds(0.1f);
                // This is the rate of a single frame, not an average, so a 20 ms frame shows 50.
                count = (1 / Time.deltaTime);
                label = "FPS :" + Mathf.Round(count);
            }
            else
            {
                label = "Pause";
            }
            yield return new WaitForSeconds(0.5f);
        }
    }
    void OnGUI()
    {
        GUI.Label(new Rect(50, 400, 100, 500), label);
    }
}
