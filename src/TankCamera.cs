/*
 * Positions the camera after the player tank has moved each frame: a damped chase view behind the
 * tank normally, and a narrower view set on the turret and matched to the barrel's rotation while
 * TankUserInput reports aiming.
 */
using UnityEngine;

public class TankCamera : MonoBehaviour
{
    public TankUserInput tankUserInput;

    #region Aim Mode Variables
    private Transform tank;
    private Transform turret;
    private Transform barrel;
    private Camera cam;
    #endregion


    public float rotationDamping;
    public float heightDamping;

    public float distance = 4f;
    public float height = 4f;

    private Vector3 targetPos;

    void Awake()
    {
        tank = GameObject.FindGameObjectWithTag("Player").transform;
        tankUserInput = FindObjectOfType<TankUserInput>();
        barrel = tank.transform.Find("Turret/Barrel");
        turret = tank.transform.Find("Turret");
        cam = GetComponentInChildren<Camera>();
    }


    void Start()
    {
        
    }


    void LateUpdate()
    {
        // Once the player tank object is destroyed its Transform compares equal to null, so the
        // camera stops updating.
        if (tank == null)
        {
            return;
        }
        if (tankUserInput.Aiming)
        {
            AimMode();
        } else
        {
            MoveMode();
        }
    }

    void MoveMode()
    {
        cam.fieldOfView = 45;
        float WantedRotationAngle = tank.eulerAngles.y;
        float WantedHeight = tank.position.y + height;

        float CurrentRotationAngle = transform.eulerAngles.y;
        float CurrentHeight = transform.position.y;

        // Yaw and height each close a fraction (rotationDamping or heightDamping times deltaTime)
        // of the remaining gap per frame, so the camera trails the tank instead of snapping.
        CurrentRotationAngle = Mathf.LerpAngle(CurrentRotationAngle, WantedRotationAngle, rotationDamping * Time.deltaTime);
        CurrentHeight = Mathf.LerpAngle(CurrentHeight, WantedHeight, heightDamping * Time.deltaTime);

        targetPos = tank.position;
        targetPos.y = CurrentHeight;

        var currentRot = Quaternion.Euler(0f, CurrentRotationAngle, 0f);

        // Steps back distance units along the damped yaw; with the tank at the origin facing +Z,
        // height 4 and distance 4, the settled camera sits at (0, 4, -4) looking at the tank.
        targetPos -= currentRot * Vector3.forward * distance;

        transform.position = targetPos;
        transform.LookAt(tank);

    }

    void AimMode()
    {
        if (tank != null)
        {
            cam.fieldOfView = 30;
            transform.position = new Vector3(turret.position.x, turret.position.y + 1f, turret.position.z);
            transform.rotation = barrel.rotation;
        }
    }
}
