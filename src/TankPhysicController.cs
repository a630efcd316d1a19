/*
 * Turns the Accel, Steer, TurretDirection and BarrelDirection values written by another component
 * into tank motion each physics step: wheel collider torque or brakes for driving, body torque for
 * turning, clamped local angles for turret and barrel, scrolling track textures and wheel meshes
 * following their colliders. Track dummies are kept under their wheels every frame. Engine and
 * idle clips share one AudioSource, chosen by whether throttle is applied. Wheel, collider and
 * dummy arrays on each side are matched by index.
 */
using UnityEngine;

public class TankPhysicController : MonoBehaviour
{

    public WheelCollider[] LeftWheelColliders;
    public WheelCollider[] RightWheelColliders;
    public Transform[] LeftWheels;
    public Transform[] RightWheels;
    public Transform[] LeftTourgeWheels;
    public Transform[] RightTourgeWheels;
    public Transform[] LeftTrackDummies;
    public Transform[] RightTrackDummies;
    public Transform Turret;
    public Transform Barrel;
    public Renderer LeftTrack;
    public Renderer RightTrack;
    private Rigidbody rigidBody;
    /// <summary>
    /// Degrees per physics step the torque wheels spin at full throttle, set in Start to MaxSpeed /
    /// 10 (2.5 with the default 25).
    /// </summary>
    private float WheelRotateSpeed;

    // input value from controller
    public float Steer;
    public float Accel;
    public float TurretDirection;
    public float BarrelDirection;
    public bool dynamicTrack;

    #region PhysicVariables
    public float MaxSpeed = 25.0f;
    public float MaxSteerPower = 5000;
    private float MaxBrake = 10000; // 탱크 제동거리 값
    #endregion

    #region MovementVariables
    private Vector3 TurretAngle;
    private Vector3 BarrelAngle;
    private float TurretRotateSpeed = 50;
    /// <summary>
    /// Turret yaw and barrel pitch are clamped to plus or minus these angles and turn at up to the
    /// matching speed in degrees per second.
    /// </summary>
    private float TurretRotateAngle = 160;
    private float BarrelRotateSpeed = 50;
    private float BarrelRotateAngle = 10;
    #endregion

    // sound of moving & idle tank
    public AudioClip TankMoveSound;
    public AudioClip TankIdleSound;
    private AudioSource audioSource;


    private Vector3 WheelPosition = new Vector3();
    private Quaternion WheelRotation = new Quaternion();


    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        rigidBody = GetComponent<Rigidbody>();
        TurretAngle = Turret.transform.localEulerAngles;
        BarrelAngle = Barrel.transform.localEulerAngles;
        WheelRotateSpeed = MaxSpeed / 10.0f;
        dynamicTrack = true;
    }

    void Update()
    {
        if (dynamicTrack == true)
        {
            DynamicTrack();
        }
    }

    void FixedUpdate()
    {
        if (Accel != 0)
        {
            MoveTrack();
        }
        if (TurretDirection != 0)
        {
            TurretMove();
        }
        if (BarrelDirection != 0)
        {
            BarrelMove();
        }
        // Moving and Braking are mutually exclusive: any nonzero throttle releases the brakes,
        // zero throttle applies them.
        if (Accel != 0)
        {
            Moving();
        }
        if (Accel == 0)
        {
            Braking();
        }
        if (Steer != 0)
        {
            Turning();
        }

        if(Accel != 0)
        {
            RotateWheelMesh();
        }

    }

    void MoveTrack()
    {
        // Both tracks share one offset whose y grows with Time.time scaled by throttle, so the
        // texture scrolls; at Time.time 10 with Accel 0.5 the y offset is 5, and reverse throttle
        // flips its sign.
        Vector2 tiling = new Vector2(-1.35f, Time.time * Accel);
        LeftTrack.material.mainTextureOffset = tiling;
        RightTrack.material.mainTextureOffset = tiling;
    }


    void DynamicTrack()
    {
        // local wheel reset
        for (int i = 0; i < LeftTrackDummies.Length; i++)
        {
            // Each dummy is placed 0.35 units below the wheel with the same index, so LeftWheels
            // needs at least as many entries as LeftTrackDummies; the right side follows the same
            // rule.
            LeftTrackDummies[i].transform.position = new Vector3(LeftWheels[i].transform.position.x, LeftWheels[i].transform.position.y - 0.35f, LeftWheels[i].transform.position.z);
        }
        for (int i = 0; i < RightTrackDummies.Length; i++)
        {
            RightTrackDummies[i].transform.position = new Vector3(RightWheels[i].transform.position.x, RightWheels[i].transform.position.y - 0.35f, RightWheels[i].transform.position.z);
        }
       
    }

    // rotate wheels according to player accel input
    void RotateWheelMesh()
    {
        for(int i = 0; i < LeftWheelColliders.Length; i++)
        {
            // Copies the collider's simulated pose, including suspension travel and spin, onto the
            // visible wheel with the same index.
            LeftWheelColliders[i].GetWorldPose(out WheelPosition, out WheelRotation);
            LeftWheels[i].transform.position = WheelPosition;
            LeftWheels[i].transform.rotation = WheelRotation;
        }
        for(int i = 0; i < RightWheelColliders.Length; i++)
        {
            RightWheelColliders[i].GetWorldPose(out WheelPosition, out WheelRotation);
            RightWheels[i].transform.position = WheelPosition;
            RightWheels[i].transform.rotation = WheelRotation;
        }
    }

    void Braking()
    {
        foreach (WheelCollider wheelColl in LeftWheelColliders)
        {
            wheelColl.brakeTorque = MaxBrake;
            // Accel is zero whenever this runs, so this clears any leftover motor torque while
            // full brake torque holds the tank.
            wheelColl.motorTorque = Accel;
        }
        foreach (WheelCollider wheelColl in RightWheelColliders)
        {
            wheelColl.brakeTorque = MaxBrake;
            wheelColl.motorTorque = Accel;
        }
        audioSource.clip = TankIdleSound;
        if(!audioSource.isPlaying)
        audioSource.Play();
    }

    void Moving() // when user input gas
    {
        // Pushes the hull down along its own up axis with a force equal to its current speed,
        // pressing it harder onto the ground the faster it goes.
        rigidBody.AddForce(-transform.up * rigidBody.velocity.magnitude);
        foreach (WheelCollider wheelColl in LeftWheelColliders)
        {
            wheelColl.brakeTorque = 0;
            // At full throttle (Accel 1) each wheel gets 25 with the default MaxSpeed.
            wheelColl.motorTorque = Accel * MaxSpeed; // torque -> 회전력 -> 타이어가 땅을 굴려서 차량을 앞으로 나가게끔 함.
        }
        foreach (WheelCollider wheelColl in RightWheelColliders)
        {
            wheelColl.brakeTorque = 0;
            wheelColl.motorTorque = Accel * MaxSpeed;
        }
        foreach (Transform wheel in LeftTourgeWheels)
        {
            wheel.Rotate(Accel * WheelRotateSpeed, 0, 0);
        }
        foreach (Transform wheel in RightTourgeWheels)
        {
            wheel.Rotate(Accel * WheelRotateSpeed, 0, 0);
        }

        audioSource.clip = TankMoveSound;
        if (!audioSource.isPlaying)
        audioSource.Play();
    }

    void Turning()
    {
        // Torque sign follows the direction of travel in local space: moving forward, Steer 1
        // gives +5000 about Y; reversing or stopped gives -5000, so the steering response is
        // mirrored.
        if(transform.InverseTransformDirection(rigidBody.velocity).z > 0)
        {
            rigidBody.AddTorque(0, Steer * MaxSteerPower, 0);
        } else
        {
            rigidBody.AddTorque(0, Steer * MaxSteerPower * -1, 0);
        }
    }

    void TurretMove()
    {
        // Inside FixedUpdate, Time.deltaTime is the fixed step, so full input at 0.02 s adds 1
        // degree per step, clamped to plus or minus 160.
        TurretAngle.y = Mathf.Clamp(TurretAngle.y + (TurretDirection * Time.deltaTime * TurretRotateSpeed), -TurretRotateAngle, TurretRotateAngle);
        Turret.transform.localEulerAngles = TurretAngle;
    }
    void BarrelMove()
    {
        // The input is negated before clamping to plus or minus 10 degrees, so positive
        // BarrelDirection lowers the local x angle.
        BarrelAngle.x = Mathf.Clamp(BarrelAngle.x + (BarrelDirection * Time.deltaTime * BarrelRotateSpeed * -1), -BarrelRotateAngle, BarrelRotateAngle);
        Barrel.transform.localEulerAngles = BarrelAngle;
    }
}
