/*
 * Drives the first end-scene camera. It follows the target car at PosOffset while the car's AI is
 * driving, lifts the camera once the car stops, and hands over to Camera2 after 25 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EndSceneCam1Controller : MonoBehaviour
{
    public Transform Target;
    public GameObject Camera1;
    public GameObject Camera2;
    public Vector3 PosOffset;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(ActiveNextCam());
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if (Target.GetComponent<CarSimpleAI>().DrivingState)
        {
            transform.position = Target.position + PosOffset;

        }
        if (!Target.GetComponent<CarSimpleAI>().DrivingState)
        {
            // While the camera is below a height of 2, each frame starts a CamMoveUp. One second
            // later, that coroutine raises the camera by one frame's worth of a unit-per-second
            // climb.
            if (transform.position.y < 2)
            {
                StartCoroutine(CamMoveUp());
            }
        }
    }
    IEnumerator CamMoveUp()
    {
        yield return new WaitForSeconds(1);
        transform.position += transform.up * 1 * Time.deltaTime;
        yield return null;
    }
    IEnumerator ActiveNextCam()
    {
        yield return new WaitForSeconds(25);
        Camera2.SetActive(true);
        Camera1.SetActive(false);
        yield return null;
    }
}
