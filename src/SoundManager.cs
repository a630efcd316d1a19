/*
 * Plays one of two clips, or silence, on this object's AudioSource according to state. Start
 * enables the source, preloads SoundClip1 and runs Sounds, which acts on state once and then ends,
 * so changing state afterwards has no effect unless Sounds is started again.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : MonoBehaviour {

	public static bool Alive;
	public enum SoundState { Silent, SoundClip1, SoundClip2 }

	public SoundState state = SoundState.Silent;

	public AudioClip SoundClip1;
	public AudioClip SoundClip2;

	// Use this for initialization
	void Start () {
		GetComponent<AudioSource>().enabled = true;
		GetComponent<AudioSource>().clip = SoundClip1;
		StartCoroutine("Sounds");
	}
	
	IEnumerator Sounds () {
		switch (state) {
		case SoundState.Silent:
			Silent ();
			break;
		case SoundState.SoundClip1:
			PlaySoundClip1 ();
			break;
		case SoundState.SoundClip2:
			PlaySoundClip2 ();
			break;
		}
		yield return null;
	}

	void Silent () {
		gameObject.GetComponent<AudioSource>().Stop ();
	}

	void PlaySoundClip1 () {
		gameObject.GetComponent<AudioSource>().clip = SoundClip1;
		gameObject.GetComponent<AudioSource>().Play ();
	}

	void PlaySoundClip2 () {
		gameObject.GetComponent<AudioSource>().clip = SoundClip2;
		gameObject.GetComponent<AudioSource>().Play ();
	}
}
