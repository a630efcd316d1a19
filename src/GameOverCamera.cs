/*
 * Orbits a game-over camera around the object tagged Player while applying one randomized shake.
 * The camera is placed at an offset in Start, then aimed and rotated 30 degrees per second around
 * the player in every LateUpdate.
 */
using UnityEngine;
public class GameOverCamera : MonoBehaviour
{
    GameObject target;

    public Vector3 cameraBasePosOffset;
    public Vector3 cameraTargetPosOffset;
    float camSpeed = 30;
    float Magnitude = 2.0f;
    float Roughness = 10.0f;
    float FadeOutTime = 5f;



    void Awake()
    {
        target = GameObject.FindGameObjectWithTag("Player");
    }

    // Use this for initialization
    void Start()
    {
        // The integer Range excludes its upper bound, so Magnitude is 1 or 2, Roughness is 5 to 9,
        // and FadeOutTime is 2 to 5.
        Magnitude = Random.Range(1, 3);
        Roughness = Random.Range(5, 10);
        FadeOutTime = Random.Range(2, 6);
        transform.position = target.transform.position + cameraBasePosOffset;
        EZCameraShake.CameraShaker.Instance.ShakeOnce(Magnitude, Roughness, 0f, FadeOutTime);
        
    }

    void LateUpdate()
    {

        transform.LookAt(target.transform.position + cameraTargetPosOffset);
        transform.RotateAround(target.transform.position, Vector3.up, camSpeed * Time.deltaTime);
    }
}
