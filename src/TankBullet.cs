/*
 * Flies a shell forward until it collides with something other than another projectile, then stops
 * it, swaps smoke for explosion effects and sound, and briefly widens its collider into a trigger
 * before removal. For shells whose shooterName is "Player" it drives
 * GameController.bulletShootFail: the flag is cleared at launch and set either by a hit on
 * anything not tagged "Enemy" or when four seconds pass without a collision.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(SphereCollider))]
public class TankBullet : MonoBehaviour
{
    private GameController gameController;

    public ParticleSystem tankBulletSmoke;
    public ParticleSystem tankBulletExplosion;
    private AudioSource audioSource;
    public AudioClip tankBulletSound;
    public AudioClip tankShootSound;
    private Rigidbody rigidBody;
    private bool collided;
    public string shooterName;
    private float ShootSpeed = 150.0f;


    private void Awake()
    {
        gameController = FindObjectOfType<GameController>();
        rigidBody = GetComponent<Rigidbody>();
        audioSource = GetComponent<AudioSource>();
    }

    // Use this for initialization
    void Start()
    {
        if(shooterName == "Player")
        {
            gameController.bulletShootFail = false;
            StartCoroutine(BulletShootOnAir());
        }

        tankBulletSmoke.Play();
        audioSource.clip = tankShootSound;
        audioSource.Play();
        // Five-second lifetime cap so a shell that never hits is still removed; the four-second
        // miss check runs out first.
        Destroy(gameObject, 5);
    }

    void FixedUpdate()
    {
        if (!collided)
        {
            // At 150 units per second and a 0.02 s physics step the shell advances 3 units per
            // step, until the collided flag freezes it.
            rigidBody.MovePosition(transform.position + transform.forward * ShootSpeed * Time.fixedDeltaTime);
        }
    }

    void OnCollisionEnter(Collision other)
    {
        // Other projectiles are ignored, so shells crossing each other neither explode nor count
        // as a miss.
        if(other.gameObject.tag == "RPG Bullet" || 
        other.gameObject.tag == "Tank Bullet" || 
        other.gameObject.tag == "Helicopter Bullet")
        {
            return;
        }
        if(shooterName == "Player" && other.gameObject.tag != "Enemy")
        {
            gameController.bulletShootFail = true;
        }

        collided = true;
        tankBulletSmoke.Stop();
        tankBulletExplosion.Play();
        audioSource.clip = tankBulletSound;
        audioSource.Play();
        GetComponent<Renderer>().enabled = false ;
        // The radius-8 trigger lets nearby trigger handlers register the blast for 0.1 s before
        // DisableTrigger switches it off; destroying after 3 s leaves time for the explosion and
        // sound.
        GetComponent<SphereCollider>().isTrigger = true; 
        GetComponent<SphereCollider>().radius = 8f;
        StartCoroutine(DisableTrigger());
        Destroy(gameObject, 3);
    }

    IEnumerator DisableTrigger()
    {
        yield return new WaitForSeconds(0.1f);
        GetComponent<SphereCollider>().enabled = false;
    }

    IEnumerator BulletShootOnAir()
    {
        yield return new WaitForSeconds(4);
        if (!collided)
            gameController.bulletShootFail = true;
    }

}
