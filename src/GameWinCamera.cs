/*
 * Orbits a win camera around the object tagged Player. The camera starts at cameraBasePosOffset
 * from the player, and each LateUpdate it looks at an offset point and rotates 30 degrees per
 * second about the vertical axis.
 */
using UnityEngine;
public class GameWinCamera : MonoBehaviour
{
    GameObject target;
    public Vector3 cameraBasePosOffset;
    public Vector3 cameraTargetPosOffset;
    float camSpeed = 30;


    void Awake()
    {
        target = GameObject.FindGameObjectWithTag("Player");
    }
    // Use this for initialization
    void Start()
    {
        transform.position = target.transform.position + cameraBasePosOffset;
    }
    void LateUpdate()
    {
        transform.LookAt(target.transform.position + cameraTargetPosOffset);
        transform.RotateAround(target.transform.position, Vector3.up, camSpeed * Time.deltaTime);
    }
}
