/*
 * Plays one randomly chosen clip from SpeekerSounds while an object tagged Player is inside this
 * trigger, and stops it when that object leaves.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Speeker : MonoBehaviour
{
    public AudioClip[] SpeekerSounds;
    private AudioSource audioSource;

    void Awake()
    {
        audioSource = gameObject.GetComponent<AudioSource>();
    }

    void Start()
    {
        // Random.Range with int arguments excludes the upper bound, so every index is valid; an
        // empty array throws here.
        audioSource.clip = SpeekerSounds[Random.Range(0, SpeekerSounds.Length)];
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
            audioSource.Play();
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
            audioSource.Stop();
    }
}
