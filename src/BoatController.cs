/*
 * Drives a player boat from the cross-platform Horizontal and Vertical axes on each physics step.
 * The boat turns through torque and, once faster than 10, also by adding directly to its heading.
 * It is pushed forward by a relative force. The same steer value feeds both the boat and driver
 * animators, engine pitch follows speed, and the water trail is toggled by speed. Start needs the
 * children "Bone Body/Soldier" and "Boat Water Trail" to exist, or the GetComponent calls fail on
 * a null Transform.
 */
using UnityEngine;

public class BoatController : MonoBehaviour
{
    Animator BoatObjectAnimator;
    Animator BoatDriverAnimator;
    Rigidbody BoatRigidBody;
    public float MoveSpeed;
    public float RotateSpeed;
    ParticleSystem WaterTrail;
    AudioSource BoatAudioSource;
    public bool includeChildren = true;

    /// <summary>
    /// Looks on this object itself for a particle system only while WaterTrail is still null; Start
    /// normally fills WaterTrail from the child first.
    /// </summary>
    private ParticleSystem system
    {
        get
        {
            if (WaterTrail == null)
            {
                WaterTrail = GetComponent<ParticleSystem>();
            }
            return WaterTrail;
        }
    }

    void Start()
    {
        BoatObjectAnimator = GetComponent<Animator>();
        BoatDriverAnimator = transform.Find("Bone Body/Soldier").GetComponent<Animator>();
        BoatRigidBody = GetComponent<Rigidbody>();
        BoatAudioSource = GetComponent<AudioSource>();
        WaterTrail = transform.Find("Boat Water Trail").GetComponent<ParticleSystem>();
    }

    void FixedUpdate()
    {
        // Rotate Boat
        float Rotate = (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal") * 30) * Time.deltaTime;
        // The turn is added to the heading, the y angle.
        float z = transform.eulerAngles.z;
        float x = transform.eulerAngles.x;
        float y = transform.eulerAngles.y;
        Vector3 Angles = new Vector3(x, y + Rotate, z);
        // Below speed 10 this direct heading change is skipped, so a slow boat turns only through
        // the torque added further down.
        if (GetComponent<Rigidbody>().velocity.magnitude > 10)
        {
            transform.rotation = Quaternion.Euler(Angles);
        }

        // Trigger Boat Animation
        BoatObjectAnimator.SetFloat("Boat Object Steer", UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal"));
        BoatDriverAnimator.SetFloat("Boat Driver Steer", UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal"));

        // Boat Sound
        if (BoatRigidBody.velocity.magnitude > 1)
        {
            // Pitch is speed / 10, so the engine plays at normal pitch at speed 10 and at double
            // pitch at 20. Below speed 1 the last pitch is kept.
            BoatAudioSource.pitch = BoatRigidBody.velocity.magnitude / 10;
        }

        // Boat Particle System
        if ((BoatRigidBody.velocity.magnitude > 5) && (!WaterTrail.isPlaying))
        {
            WaterTrail.Play();
        }
        // The trail plays above speed 5 and stops below it.
        if ((BoatRigidBody.velocity.magnitude < 5) && (WaterTrail.isPlaying))
        {
            WaterTrail.Stop();
        }

        // Move Boat
        BoatRigidBody.AddRelativeTorque(0, UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal") * RotateSpeed, 0);
        BoatRigidBody.AddRelativeForce(0, 0, UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Vertical") * MoveSpeed);
    }
}
