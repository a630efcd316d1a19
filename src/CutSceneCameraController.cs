/*
 * Plays a cutscene by switching on cameras one after another for set durations, then fades and
 * loads the next scene. On the last camera, the coroutine sets the UIFadeIn found in Awake to
 * start and waits its FadeInDuration before loading sceneToLoad.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CutSceneCameraController : MonoBehaviour
{
    public GameObject[] cameras;
    public float[] cameraActiveTime;
    public string sceneToLoad;
    UIFadeIn uiFadeIn;

    void Awake()
    {
        uiFadeIn = FindObjectOfType<UIFadeIn>();
    }
    void Start()
    {
        foreach (GameObject cameraObject in cameras)
        {
            cameraObject.SetActive(false);
            cameras[0].SetActive(true);
        }
        StartCoroutine(CameraController());

    }


    IEnumerator CameraController()
    {
        for (int i = 0; i < cameras.Length; i++)
        {
            cameras[i].SetActive(true);
            // cameraActiveTime needs at least as many entries as cameras, and entry i is how long
            // camera i stays up before the next one starts.
            yield return new WaitForSeconds(cameraActiveTime[i]);
            if (i == cameras.Length - 1)
            {
                uiFadeIn.StartFadeIn = true;
                yield return new WaitForSeconds(uiFadeIn.FadeInDuration);
                SceneManager.LoadScene(sceneToLoad);
            }
        }

    }
}
