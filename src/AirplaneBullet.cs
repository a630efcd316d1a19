/*
 * A projectile that flies straight along its local down axis until it hits something, then turns
 * into a brief explosion. On the hit it stops, hides its mesh, widens its sphere collider for a
 * tenth of a second, plays particles and sound, and shakes the camera. If it never hits, it
 * removes itself 10 s after spawning; after a hit it is removed 3 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(CapsuleCollider))]
[RequireComponent(typeof(SphereCollider))]
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(AudioSource))]
public class AirplaneBullet : MonoBehaviour
{
    public ParticleSystem bulletExplosionParticle;

    public AudioClip airplaneBulletSound;
    private AudioSource audioSource;

    private float ShootSpeed = 20;
    private Rigidbody rigidBody;
    private bool collided;

    public float Magnitude = 6f;
    public float Roughness = 2f;
    public float FadeOutTime = 5f;

    void Awake()
    {
        //get Audio Sources
        audioSource = GetComponent<AudioSource>();
        rigidBody = GetComponent<Rigidbody>();
    }

    void Start()
    {
        Destroy(gameObject, 10f);
    }

    void FixedUpdate()
    {
        if (collided == false)
        {
            //Move Bullet Forward
            rigidBody.MovePosition(transform.position + transform.up * -ShootSpeed * Time.fixedDeltaTime);
        }     
    }

    void OnCollisionEnter(Collision Other)
    {
        collided = true;
        rigidBody.isKinematic = true;
        GetComponent<Renderer>().enabled = false;
        GetComponent<CapsuleCollider>().enabled = false;
        // The widened sphere can reach nearby colliders only until DisableTrigger switches it off
        // 0.1 s later.
        GetComponent<SphereCollider>().radius = 30f;

        //Play Effect
        bulletExplosionParticle.Play();

        //Play Sound Effect
        audioSource.clip = airplaneBulletSound;
        if (!audioSource.isPlaying)
        {
            audioSource.Play();
        }

        StartCoroutine(DisableTrigger());
        // The third argument is the fade-in time, so the shake starts at full strength and fades
        // over FadeOutTime.
        EZCameraShake.CameraShaker.Instance.ShakeOnce(Magnitude, Roughness, 0f, FadeOutTime);
        Destroy(gameObject, 3f);
    }

    IEnumerator DisableTrigger()
    {
        yield return new WaitForSeconds(0.1f);
        GetComponent<SphereCollider>().enabled = false;
    }
}
