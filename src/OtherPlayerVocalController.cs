/*
 * Plays the other player's voice lines in response to GameController flags, all through one shared
 * AudioSource. Start launches one coroutine per event. Most of them poll a flag with WaitUntil,
 * pick a random clip from the matching array, and play it only if nothing is already playing and
 * the game is neither won nor over. They then wait for the flag to clear and restart themselves,
 * so a line fires once per false-to-true change. When an animator is used, a separate coroutine
 * drives the Speak bool from the audio state, and the win check drives Win.
 */
using System.Collections;
using UnityEngine;

public class OtherPlayerVocalController : MonoBehaviour
    {
        // Internal variables

        private GameController gameController;

        /// <summary>
        /// When false, no animator is looked up, Win is never set and the lip-motion coroutine
        /// idles; it is read in Awake, so it must be set before then.
        /// </summary>
        public bool animatorIsRequired;

        private Animator animator;

        // Serialized variables

        [Header("Audio Source")]
        [Space(10)]
        public AudioSource audioSource;

        /// <summary>
        /// Each array needs at least one clip: Random.Range(0, 0) returns 0, so an empty array
        /// throws when its event fires.
        /// </summary>
        [Header("Vocal Audio Clips")]
        [Space(10)]
        public AudioClip[] startAttackVocalClips;
        public AudioClip[] endAttackVocalClips;
        public AudioClip[] failureVocalClips;
        public AudioClip[] successVocalClips;
        public AudioClip[] winVocalClips;

        // Base Functions

        private void Awake()
        {
            // Get reference to internal components

            gameController = FindObjectOfType<GameController>();

            // The animator comes from the object tagged "Other Player", not from this object, so
            // that object must exist and carry an Animator when the flag is set.
            if(animatorIsRequired)
            animator = GameObject.FindGameObjectWithTag("Other Player").GetComponent<Animator>();
        }

        private void Start()
        {
            // Call coroutines that checks game events and make changes

            StartCoroutine(CheckGameWin());

            StartCoroutine(SpeakWithLipMotion());

            StartCoroutine(CheckStartAttack());

            StartCoroutine(CheckEndAttack());

            StartCoroutine(CheckShootFail());

            StartCoroutine(CheckTankExplosion());
            StartCoroutine(CheckAirplaneExplosion());
            StartCoroutine(CheckBoatExploded());

            StartCoroutine(CheckCarExplosion());
            StartCoroutine(CheckHelicopterExplosion());
        }

        // Coroutines

        private IEnumerator CheckGameWin()
        {
            // Runs only once, since it does not restart itself, and it ignores gameOver.
            yield return new WaitUntil(() => gameController.gameWin == true);

            // If game is won, play game win vocals

            audioSource.clip = winVocalClips[Random.Range(0, winVocalClips.Length)];

            // If another line is already playing, the win clip is not started and Win is not set,
            // but the wait below still returns once the current line ends.
            if (!audioSource.isPlaying)
            {
                audioSource.Play();

                if(animatorIsRequired)
                animator.SetBool("Win", true);
            }


            // Holding Win until playback stops ties the win animation's length to the clip's
            // length.
            yield return new WaitUntil(() => audioSource.isPlaying == false);

            if (animatorIsRequired)
            animator.SetBool("Win", false);
        }

    private IEnumerator SpeakWithLipMotion()
    {
        while(!animatorIsRequired)
        yield return null;

        // Speak follows the shared AudioSource, so a line started by any coroutine, win vocals
        // included, drives the lip motion.
        yield return new WaitUntil(() => audioSource.isPlaying == true);

        animator.SetBool("Speak", true);

        yield return new WaitUntil(() => audioSource.isPlaying == false);

        animator.SetBool("Speak", false);

        StartCoroutine(SpeakWithLipMotion());
    }


        private IEnumerator CheckStartAttack()
        {
            // Fires on each false-to-true change of enterAttackPoint; the wait at the end keeps a
            // flag that stays true from retriggering.
            yield return new WaitUntil(() => gameController.enterAttackPoint == true);

            audioSource.clip = startAttackVocalClips[Random.Range(0, startAttackVocalClips.Length)];

            if (!audioSource.isPlaying && !gameController.gameWin && !gameController.gameOver)
            {
                audioSource.Play();
            }

            yield return new WaitUntil(() => gameController.enterAttackPoint == false);

            StartCoroutine(CheckStartAttack());
        }

        private IEnumerator CheckEndAttack()
        {
            // This reacts to isAttack being false rather than to a change, so it can already hold
            // when Start runs.
            yield return new WaitUntil(() => gameController.isAttack == false);
            // After the 12-second wait the line plays only if the attack is still off, so a new
            // attack within that window cancels it.
            yield return new WaitForSeconds(12);

            if (gameController.isAttack == false)
            {
                audioSource.clip = endAttackVocalClips[Random.Range(0, endAttackVocalClips.Length)];

                if (!audioSource.isPlaying && !gameController.gameWin && !gameController.gameOver)
                {
                    audioSource.Play();
                }
            }

            // Re-arms only after the next attack point is entered, so at most one end line plays
            // per attack.
            yield return new WaitUntil(() => gameController.enterAttackPoint == true);

            StartCoroutine(CheckEndAttack());

        }

        private IEnumerator CheckShootFail()
        {
            yield return new WaitUntil(() => gameController.bulletShootFail == true);

            // Rechecked so the line plays only for a miss made during an attack while the enemy is
            // visible; otherwise it just waits for the flag to clear.
            if (gameController.isAttack && gameController.enemyIsVisible && gameController.bulletShootFail)
            {
                audioSource.clip = failureVocalClips[Random.Range(0, failureVocalClips.Length)];

                // The play conditions are checked after this 2-second delay, so a win or game over
                // within it suppresses the line.
                yield return new WaitForSeconds(2);

                if (!audioSource.isPlaying && !gameController.gameWin && !gameController.gameOver)
                {
                    audioSource.Play();
                }
            }


            yield return new WaitUntil(() => gameController.bulletShootFail == false);

            StartCoroutine(CheckShootFail());
        }

        /// <summary>
        /// All five explosion checks follow the same steps: a success clip, a 2-second delay, play
        /// if idle and the game is still running, then re-arm when the flag clears.
        /// </summary>
        private IEnumerator CheckTankExplosion()
        {
            yield return new WaitUntil(() => gameController.tankExploded == true);

            if (gameController.tankExploded)
            {
                audioSource.clip = successVocalClips[Random.Range(0, successVocalClips.Length)];

                yield return new WaitForSeconds(2);

                if (!audioSource.isPlaying && !gameController.gameWin && !gameController.gameOver)
                {
                    audioSource.Play();
                }
            }


            yield return new WaitUntil(() => gameController.tankExploded == false);

            StartCoroutine(CheckTankExplosion());
        }

        private IEnumerator CheckAirplaneExplosion()
        {
            yield return new WaitUntil(() => gameController.airplaneExploded == true);

            if (gameController.airplaneExploded)
            {
                audioSource.clip = successVocalClips[Random.Range(0, successVocalClips.Length)];

                yield return new WaitForSeconds(2);

                if (!audioSource.isPlaying && !gameController.gameWin && !gameController.gameOver)
                {
                    audioSource.Play();
                }
            }


            yield return new WaitUntil(() => gameController.airplaneExploded == false);

            StartCoroutine(CheckAirplaneExplosion());
        }

        private IEnumerator CheckBoatExploded()
        {
            yield return new WaitUntil(() => gameController.boatExploded == true);

            if (gameController.boatExploded)
            {
                audioSource.clip = successVocalClips[Random.Range(0, successVocalClips.Length)];

                yield return new WaitForSeconds(2);

                if (!audioSource.isPlaying && !gameController.gameWin && !gameController.gameOver)
                {
                    audioSource.Play();
                }
            }


            yield return new WaitUntil(() => gameController.boatExploded == false);

            StartCoroutine(CheckBoatExploded());
        }

        private IEnumerator CheckCarExplosion()
        {
            yield return new WaitUntil(() => gameController.carExploded == true);

            if (gameController.carExploded)
            {
                audioSource.clip = successVocalClips[Random.Range(0, successVocalClips.Length)];

                yield return new WaitForSeconds(2);

                if (!audioSource.isPlaying && !gameController.gameWin && !gameController.gameOver)
                {
                    audioSource.Play();
                }
            }


            yield return new WaitUntil(() => gameController.carExploded == false);

            StartCoroutine(CheckCarExplosion());
        }

        private IEnumerator CheckHelicopterExplosion()
        {
            yield return new WaitUntil(() => gameController.helicopterExploded == true);

            if (gameController.helicopterExploded)
            {
                audioSource.clip = successVocalClips[Random.Range(0, successVocalClips.Length)];

                yield return new WaitForSeconds(2);

                if (!audioSource.isPlaying && !gameController.gameWin && !gameController.gameOver)
                {
                    audioSource.Play();
                }
            }


            yield return new WaitUntil(() => gameController.helicopterExploded == false);

            StartCoroutine(CheckHelicopterExplosion());
        }
    }
