/*
 * Runs the end of a level. Each frame it watches the gameOver and gameWin flags, which other
 * scripts set along with gameOverIndex. On either outcome it shows a message, swaps cameras and
 * music, and records the star result in the shared GlobalController. A loss clears the current
 * level's stars for the active difficulty and saves; reasons 2 to 6 then slow time until the pause
 * menu appears, while reason 1 switches to the game over camera at half speed. A win marks the
 * level as won, awards stars from consumeBulletNumber, saves, and after a delay fades into the
 * next scene.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Shared progress store. This class reads the difficulty from GameModNum, writes star counts
    /// and won flags, and persists them through Save.
    /// </summary>
    private GlobalController globalController;
    /// <summary>
    /// StartFadeIn raises this component's StartFadeIn flag, and its FadeInDuration sets how long
    /// the win path waits before loading the next scene.
    /// </summary>
    private UIFadeIn uiFadeIn;

    [Header("Camera Variables")]
    [Space(5f)]
    private GameObject cameraMain;
    /// <summary>
    /// The end cameras are enabled by ActiveGameOverCamera and ActiveGameWinCamera, replacing the
    /// main camera found by tag in Awake.
    /// </summary>
    public GameObject gameOverCamera;
    public GameObject gameWinCamera;

    [Header("UI Variables")]
    [Space(5f)]
    private GameObject pauseMenu;
    /// <summary>
    /// SlowMotion hides this button when it opens the pause menu after a loss, so that menu has no
    /// resume entry.
    /// </summary>
    private GameObject resumeButton;
    private VerticalLayoutGroup verticalLayoutGroup;

    [Header("Game Variables")]
    [Space(5f)]
    public bool gameOver = false;
    public bool gameWin = false;
    /// <summary>
    /// Read each frame while gameOver is true. A value of 1 selects HitByEnemy and the game over
    /// camera, and 2 to 6 select the other message methods followed by SlowMotion. SlowMotion sets
    /// it back to 0 to end its branch, and GoodBox sets 6.
    /// </summary>
    public int gameOverIndex = 0;
    /// <summary>
    /// FarFromPlayer sets this to 1 and CloseToPlayer sets it back to 0.
    /// </summary>
    public int gameMessageIndex = 0;
    private Text messageText;
    /// <summary>
    /// Start fills this from the active scene. SaveStarScore and GameWin compare it with "Level 01"
    /// to "Level 08", so a scene with any other name records no stars.
    /// </summary>
    public string levelName;
    /// <summary>
    /// Seconds ResetLevel waits before reloading the scene.
    /// </summary>
    private float delayTime = 20f;

    [Header("Attack Variables")]
    [Space(5f)]
    public int consumeBulletNumber;
    public bool enemyIsVisible;
    public bool carExploded = false;
    public bool tankExploded = false;
    public bool airplaneExploded = false;
    public bool helicopterExploded = false;
    public bool boatExploded = false;
    public bool bulletShootFail = false;
    public bool enterAttackPoint = false;
    public bool isAttack = false;

    [Header("Sound Variables")]
    [Space(5f)]
    public AudioClip[] SoundClips;
    private AudioSource audioSource;

    /// <summary>
    /// Runs before any Start, so the references exist when Start configures the text.
    /// GameObject.Find only returns active objects, so the pause menu, resume button and message
    /// text must be active when the scene loads; a missing object throws here or at its first use.
    /// </summary>
    void Awake()
    {
        globalController = FindObjectOfType<GlobalController>();
        uiFadeIn = FindObjectOfType<UIFadeIn>();
        audioSource = GetComponent<AudioSource>();

        pauseMenu = GameObject.Find("Pause Menu");
        resumeButton = GameObject.Find("Resume Button");
        // SlowMotion changes this layout's spacing when it shows the game over menu.
        verticalLayoutGroup = pauseMenu.GetComponent<VerticalLayoutGroup>();
        messageText = GameObject.Find("Massage Text").GetComponent<Text>();
        cameraMain = GameObject.FindGameObjectWithTag("MainCamera");
    }

    // Use this for initialization
    void Start()
    {
        // Time.timeScale persists across scene loads, and SlowMotion leaves it at 0 after a loss,
        // so each level start restores normal speed.
        Time.timeScale = 1f;
        levelName = SceneManager.GetActiveScene().name;
        messageText.fontSize = 45;
        messageText.color = new Color32(220, 255, 0, 255);
        // The text stays hidden until one of the message methods enables it.
        messageText.enabled = false;

        // Background clip for the level; the end sounds later replace it on the same source.
        audioSource.clip = SoundClips[0];
        if (!audioSource.isPlaying) { audioSource.Play(); }
    }

    // Update is called once per frame
    void Update()
    {
        // This branch runs every frame while gameOver stays true, so SaveStarScore clears and
        // saves again on each frame.
        if (gameOver)
        {
            SaveStarScore();
            // Index 1 never calls SlowMotion, so it is never reset to 0. The message, camera swap
            // and sound coroutines start again every frame, and ActiveGameOverCamera keeps time at
            // half speed.
            if (gameOverIndex == 1)
            {
                HitByEnemy();
                StartCoroutine(ActiveGameOverCamera());
                StartCoroutine(PlayGameOverSound());
            }
            // Indices 2 to 6 show their message and slow time until SlowMotion opens the menu and
            // clears the index. After that, only SaveStarScore keeps running.
            if (gameOverIndex == 2)
            {
                OtherPlayerKilled();
                SlowMotion();
            }
            if (gameOverIndex == 3)
            {
                EnemyEscape();
                SlowMotion();
            }
            if (gameOverIndex == 4)
            {
                SoFarFromPlayer();
                SlowMotion();
            }
            if (gameOverIndex == 5)
            {
                BulletFinished();
                SlowMotion();
            }
            if (gameOverIndex == 6)
            {
                ExitPath();
                SlowMotion();
            }
        }

        // Runs every frame while gameWin stays true. Each pass repeats GameWin, including its
        // save, and starts another StartFadeIn along with new camera and sound coroutines.
        if (gameWin)
        {
            GameWin();
            StartCoroutine(ActiveGameWinCamera());
            StartCoroutine(PlayGameWinSound());
        }
    }

    /// <summary>
    /// Unity calls this with true when the application is paused and false when it resumes; only
    /// the pause saves progress.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            globalController.Save();
        }
    }

    /// <summary>
    /// Called once per frame for reasons 2 to 6. Each step subtracts 0.3 times Time.deltaTime, and
    /// deltaTime shrinks as timeScale drops, so the slowdown itself slows. For example, at 60
    /// frames per second the first step from 1 is about 0.005.
    /// </summary>
    private void SlowMotion()
    {
        if (Time.timeScale > 0.01f)
        {
            Time.timeScale -= 0.3f * Time.deltaTime;
        }
        // Once time falls below 0.1 it stops completely and the game over menu replaces the
        // message. Clearing gameOverIndex stops Update from calling SlowMotion again, so this
        // block runs only once.
        if (Time.timeScale < 0.1f)
        {
            Time.timeScale = 0f;
            messageText.text = string.Empty;
            messageText.enabled = false;

            pauseMenu.SetActive(true);
            resumeButton.SetActive(false);
            // Negative spacing draws the menu's remaining children closer together.
            verticalLayoutGroup.spacing = -300;
            
            gameOverIndex = 0;
        }
    }

    /// <summary>
    /// Swaps cameras only after the current frame has finished, then sets half speed. Update starts
    /// a new copy every frame while gameOverIndex is 1.
    /// </summary>
    private IEnumerator ActiveGameOverCamera()
    {
        yield return new WaitForEndOfFrame();
        cameraMain.SetActive(false);
        gameOverCamera.SetActive(true);
        Time.timeScale = 0.5f;
        yield return null;
    }

    /// <summary>
    /// Same camera swap as the loss case, but it leaves Time.timeScale unchanged.
    /// </summary>
    private IEnumerator ActiveGameWinCamera()
    {
        yield return new WaitForEndOfFrame();
        cameraMain.SetActive(false);
        gameWinCamera.SetActive(true);     
        yield return null;
    }

    /// <summary>
    /// Loops the loss clip. The isPlaying check stops the repeated calls from Update from
    /// restarting playback every frame.
    /// </summary>
    private IEnumerator PlayGameOverSound()
    {
        audioSource.loop = true;
        audioSource.clip = SoundClips[1];
        if (!audioSource.isPlaying) { audioSource.Play(); }
        yield return null;
    }

    /// <summary>
    /// Turns looping off so the win clip plays through once.
    /// </summary>
    private IEnumerator PlayGameWinSound()
    {
        audioSource.loop = false;
        audioSource.clip = SoundClips[2];
        if (!audioSource.isPlaying) { audioSource.Play(); }
        yield return null;
    }

    /// <summary>
    /// Waits delayTime seconds, then reloads the active scene by build index. WaitForSeconds counts
    /// scaled time, so it stalls while Time.timeScale is 0.
    /// </summary>
    private IEnumerator ResetLevel()
    {
        yield return new WaitForSeconds(delayTime);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Waits 15 scaled seconds, raises UIFadeIn's flag, and waits out the fade before loading
    /// levelToLoad in place of all open scenes. The target scene must be listed in the build
    /// settings.
    /// </summary>
    private IEnumerator StartFadeIn(string levelToLoad)
    {
        yield return new WaitForSeconds(15f);
        uiFadeIn.StartFadeIn = true;
        
        yield return new WaitForSeconds(uiFadeIn.FadeInDuration);
        SceneManager.LoadScene(levelToLoad, LoadSceneMode.Single);
    }

    /// <summary>
    /// Each message method enables the text and sets a fixed string, and Update calls it again
    /// every frame while its index is active.
    /// </summary>
    private void HitByEnemy()
    {
        messageText.enabled = true;
        messageText.text = "...SwHki#·Hjo¶#½Hn#RjI¿{";
    }

    private void OtherPlayerKilled()
    {
        messageText.enabled = true;
        messageText.text = "...kºI¶#³IµU#Iº#SÄn¼¶I¶#.kÃwn#RjI¿{#¾M#·IT¶poµÀ";
    }

    private void EnemyEscape()
    {
        messageText.enabled = true;
        messageText.text = "...jo¨#n¼L–#oL•¶#pH#¸µ{j";
    }

    /// <summary>
    /// Called by other scripts. It returns early after game over so a loss message is never
    /// replaced by this one.
    /// </summary>
    public void FarFromPlayer()
    {
        if (gameOver) { return; }
        gameMessageIndex = 1;
        messageText.enabled = true;
        messageText.text = "...kÄjo¬oM#oT•Äow#!#kÄk{#n»j#j¼i#³poµÀ#pH";
    }

    /// <summary>
    /// Counterpart of FarFromPlayer: it hides and clears the text, and it is also ignored after
    /// game over.
    /// </summary>
    public void CloseToPlayer()
    {
        if (gameOver) { return; }
        gameMessageIndex = 0;
        messageText.enabled = false;
        messageText.text = string.Empty;
    }

    private void SoFarFromPlayer()
    {
        messageText.enabled = true;
        messageText.text = "...kºI¶#³IµUIº#SÄn¼¶I¶#!kÄk{n»j#ke#pH#yÃM#j¼i#³poµÀ#pH";      
    }

    private void BulletFinished()
    {
        messageText.enabled = true;
        messageText.text = "...#kÃwn#³IµUH#¾M#RIµ¿¶";
    }

    private void ExitPath()
    {
        messageText.enabled = true;
        messageText.text = "...kÄk{#ZnIi#Â±‚H#½jI]#pH";
    }


    /// <summary>
    /// Clears the star count for the current level at difficulty GameModNum 1, 2 or 3; for example,
    /// Level 03 with mode 2 sets Level3StarsMedium to 0. Any other level name or mode changes
    /// nothing, but Save still runs.
    /// </summary>
    private void SaveStarScore()
    {
        if (levelName == "Level 01" && globalController.GameModNum == 1) { globalController.Level1StarsEasy = 0; }
        if (levelName == "Level 01" && globalController.GameModNum == 2) { globalController.Level1StarsMedium = 0; }
        if (levelName == "Level 01" && globalController.GameModNum == 3) { globalController.Level1StarsHard = 0; }

        if (levelName == "Level 02" && globalController.GameModNum == 1) { globalController.Level2StarsEasy = 0; }
        if (levelName == "Level 02" && globalController.GameModNum == 2) { globalController.Level2StarsMedium = 0; }
        if (levelName == "Level 02" && globalController.GameModNum == 3) { globalController.Level2StarsHard = 0; }

        if (levelName == "Level 03" && globalController.GameModNum == 1) { globalController.Level3StarsEasy = 0; }
        if (levelName == "Level 03" && globalController.GameModNum == 2) { globalController.Level3StarsMedium = 0; }
        if (levelName == "Level 03" && globalController.GameModNum == 3) { globalController.Level3StarsHard = 0; }

        if (levelName == "Level 04" && globalController.GameModNum == 1) { globalController.Level4StarsEasy = 0; }
        if (levelName == "Level 04" && globalController.GameModNum == 2) { globalController.Level4StarsMedium = 0; }
        if (levelName == "Level 04" && globalController.GameModNum == 3) { globalController.Level4StarsHard = 0; }

        if (levelName == "Level 05" && globalController.GameModNum == 1) { globalController.Level5StarsEasy = 0; }
        if (levelName == "Level 05" && globalController.GameModNum == 2) { globalController.Level5StarsMedium = 0; }
        if (levelName == "Level 05" && globalController.GameModNum == 3) { globalController.Level5StarsHard = 0; }

        if (levelName == "Level 06" && globalController.GameModNum == 1) { globalController.Level6StarsEasy = 0; }
        if (levelName == "Level 06" && globalController.GameModNum == 2) { globalController.Level6StarsMedium = 0; }
        if (levelName == "Level 06" && globalController.GameModNum == 3) { globalController.Level6StarsHard = 0; }

        if (levelName == "Level 07" && globalController.GameModNum == 1) { globalController.Level7StarsEasy = 0; }
        if (levelName == "Level 07" && globalController.GameModNum == 2) { globalController.Level7StarsMedium = 0; }
        if (levelName == "Level 07" && globalController.GameModNum == 3) { globalController.Level7StarsHard = 0; }

        if (levelName == "Level 08" && globalController.GameModNum == 1) { globalController.Level8StarsEasy = 0; }
        if (levelName == "Level 08" && globalController.GameModNum == 2) { globalController.Level8StarsMedium = 0; }
        if (levelName == "Level 08" && globalController.GameModNum == 3) { globalController.Level8StarsHard = 0; }
        globalController.Save();
    }

    /// <summary>
    /// Marks the matching level as won, sets its stars for the current difficulty, saves, and
    /// starts the fade into the next scene; Level 08 leads to the scene named End.
    /// </summary>
    private void GameWin()
    {
        if (levelName == "Level 01")
        {
            globalController.WinLevel1 = true;
            // The checks run in rising order and each later match overwrites the earlier one, so
            // the last threshold reached decides the result. For example, 35 bullets on Easy first
            // sets 3 at 20, then 2 at 30, giving 2 stars. Fewer than 20 leaves the stored value
            // unchanged.
            if (globalController.GameModNum == 1 && consumeBulletNumber >= 20) { globalController.Level1StarsEasy = 3; }
            if (globalController.GameModNum == 1 && consumeBulletNumber >= 30) { globalController.Level1StarsEasy = 2; }
            if (globalController.GameModNum == 1 && consumeBulletNumber >= 40) { globalController.Level1StarsEasy = 1; }
            if (globalController.GameModNum == 2 && consumeBulletNumber >= 20) { globalController.Level1StarsMedium = 3; }
            if (globalController.GameModNum == 2 && consumeBulletNumber >= 30) { globalController.Level1StarsMedium = 2; }
            if (globalController.GameModNum == 2 && consumeBulletNumber >= 40) { globalController.Level1StarsMedium = 1; }
            if (globalController.GameModNum == 3 && consumeBulletNumber >= 20) { globalController.Level1StarsHard = 3; }
            if (globalController.GameModNum == 3 && consumeBulletNumber >= 30) { globalController.Level1StarsHard = 2; }
            if (globalController.GameModNum == 3 && consumeBulletNumber >= 40) { globalController.Level1StarsHard = 1; }
            globalController.Save();
            StartCoroutine(StartFadeIn("Level 02"));
        }
        if (levelName == "Level 02")
        {
            globalController.WinLevel2 = true;
            if (globalController.GameModNum == 1 && consumeBulletNumber >= 20) { globalController.Level2StarsEasy = 3; }
            if (globalController.GameModNum == 1 && consumeBulletNumber >= 30) { globalController.Level2StarsEasy = 2; }
            if (globalController.GameModNum == 1 && consumeBulletNumber >= 40) { globalController.Level2StarsEasy = 1; }
            if (globalController.GameModNum == 2 && consumeBulletNumber >= 20) { globalController.Level2StarsMedium = 3; }
            if (globalController.GameModNum == 2 && consumeBulletNumber >= 30) { globalController.Level2StarsMedium = 2; }
            if (globalController.GameModNum == 2 && consumeBulletNumber >= 40) { globalController.Level2StarsMedium = 1; }
            if (globalController.GameModNum == 3 && consumeBulletNumber >= 20) { globalController.Level2StarsHard = 3; }
            if (globalController.GameModNum == 3 && consumeBulletNumber >= 30) { globalController.Level2StarsHard = 2; }
            if (globalController.GameModNum == 3 && consumeBulletNumber >= 40) { globalController.Level2StarsHard = 1; }
            globalController.Save();
            StartCoroutine(StartFadeIn("Level 03"));
        }
        if (levelName == "Level 03")
        {
            globalController.WinLevel3 = true;
            // Levels 03 to 07 use the thresholds 15, 25 and 35 instead of 20, 30 and 40.
            if (globalController.GameModNum == 1 && consumeBulletNumber >= 15) { globalController.Level3StarsEasy = 3; }
            if (globalController.GameModNum == 1 && consumeBulletNumber >= 25) { globalController.Level3StarsEasy = 2; }
            if (globalController.GameModNum == 1 && consumeBulletNumber >= 35) { globalController.Level3StarsEasy = 1; }
            if (globalController.GameModNum == 2 && consumeBulletNumber >= 15) { globalController.Level3StarsMedium = 3; }
            if (globalController.GameModNum == 2 && consumeBulletNumber >= 25) { globalController.Level3StarsMedium = 2; }
            if (globalController.GameModNum == 2 && consumeBulletNumber >= 35) { globalController.Level3StarsMedium = 1; }
            if (globalController.GameModNum == 3 && consumeBulletNumber >= 15) { globalController.Level3StarsHard = 3; }
            if (globalController.GameModNum == 3 && consumeBulletNumber >= 25) { globalController.Level3StarsHard = 2; }
            if (globalController.GameModNum == 3 && consumeBulletNumber >= 35) { globalController.Level3StarsHard = 1; }
            globalController.Save();
            StartCoroutine(StartFadeIn("Level 04"));
        }
        if (levelName == "Level 04")
        {
            globalController.WinLevel4 = true;
            if (globalController.GameModNum == 1 && consumeBulletNumber >= 15) { globalController.Level4StarsEasy = 3; }
            if (globalController.GameModNum == 1 && consumeBulletNumber >= 25) { globalController.Level4StarsEasy = 2; }
            if (globalController.GameModNum == 1 && consumeBulletNumber >= 35) { globalController.Level4StarsEasy = 1; }
            if (globalController.GameModNum == 2 && consumeBulletNumber >= 15) { globalController.Level4StarsMedium = 3; }
            if (globalController.GameModNum == 2 && consumeBulletNumber >= 25) { globalController.Level4StarsMedium = 2; }
            if (globalController.GameModNum == 2 && consumeBulletNumber >= 35) { globalController.Level4StarsMedium = 1; }
            if (globalController.GameModNum == 3 && consumeBulletNumber >= 15) { globalController.Level4StarsHard = 3; }
            if (globalController.GameModNum == 3 && consumeBulletNumber >= 25) { globalController.Level4StarsHard = 2; }
            if (globalController.GameModNum == 3 && consumeBulletNumber >= 35) { globalController.Level4StarsHard = 1; }
            globalController.Save();
            StartCoroutine(StartFadeIn("Level 05"));
        }
        if (levelName == "Level 05")
        {
            globalController.WinLevel5 = true;
            if (globalController.GameModNum == 1 && consumeBulletNumber >= 15) { globalController.Level5StarsEasy = 3; }
            if (globalController.GameModNum == 1 && consumeBulletNumber >= 25) { globalController.Level5StarsEasy = 2; }
            if (globalController.GameModNum == 1 && consumeBulletNumber >= 35) { globalController.Level5StarsEasy = 1; }
            if (globalController.GameModNum == 2 && consumeBulletNumber >= 15) { globalController.Level5StarsMedium = 3; }
            if (globalController.GameModNum == 2 && consumeBulletNumber >= 25) { globalController.Level5StarsMedium = 2; }
            if (globalController.GameModNum == 2 && consumeBulletNumber >= 35) { globalController.Level5StarsMedium = 1; }
            if (globalController.GameModNum == 3 && consumeBulletNumber >= 15) { globalController.Level5StarsHard = 3; }
            if (globalController.GameModNum == 3 && consumeBulletNumber >= 25) { globalController.Level5StarsHard = 2; }
            if (globalController.GameModNum == 3 && consumeBulletNumber >= 35) { globalController.Level5StarsHard = 1; }
            globalController.Save();
            StartCoroutine(StartFadeIn("Level 06"));
        }
        if (levelName == "Level 06")
        {
            globalController.WinLevel6 = true;
            if (globalController.GameModNum == 1 && consumeBulletNumber >= 15) { globalController.Level6StarsEasy = 3; }
            if (globalController.GameModNum == 1 && consumeBulletNumber >= 25) { globalController.Level6StarsEasy = 2; }
            if (globalController.GameModNum == 1 && consumeBulletNumber >= 35) { globalController.Level6StarsEasy = 1; }
            if (globalController.GameModNum == 2 && consumeBulletNumber >= 15) { globalController.Level6StarsMedium = 3; }
            if (globalController.GameModNum == 2 && consumeBulletNumber >= 25) { globalController.Level6StarsMedium = 2; }
            if (globalController.GameModNum == 2 && consumeBulletNumber >= 35) { globalController.Level6StarsMedium = 1; }
            if (globalController.GameModNum == 3 && consumeBulletNumber >= 15) { globalController.Level6StarsHard = 3; }
            if (globalController.GameModNum == 3 && consumeBulletNumber >= 25) { globalController.Level6StarsHard = 2; }
            if (globalController.GameModNum == 3 && consumeBulletNumber >= 35) { globalController.Level6StarsHard = 1; }
            globalController.Save();
            StartCoroutine(StartFadeIn("Level 07"));
        }
        if (levelName == "Level 07")
        {
            globalController.WinLevel7 = true;
            if (globalController.GameModNum == 1 && consumeBulletNumber >= 15) { globalController.Level7StarsEasy = 3; }
            if (globalController.GameModNum == 1 && consumeBulletNumber >= 25) { globalController.Level7StarsEasy = 2; }
            if (globalController.GameModNum == 1 && consumeBulletNumber >= 35) { globalController.Level7StarsEasy = 1; }
            if (globalController.GameModNum == 2 && consumeBulletNumber >= 15) { globalController.Level7StarsMedium = 3; }
            if (globalController.GameModNum == 2 && consumeBulletNumber >= 25) { globalController.Level7StarsMedium = 2; }
            if (globalController.GameModNum == 2 && consumeBulletNumber >= 35) { globalController.Level7StarsMedium = 1; }
            if (globalController.GameModNum == 3 && consumeBulletNumber >= 15) { globalController.Level7StarsHard = 3; }
            if (globalController.GameModNum == 3 && consumeBulletNumber >= 25) { globalController.Level7StarsHard = 2; }
            if (globalController.GameModNum == 3 && consumeBulletNumber >= 35) { globalController.Level7StarsHard = 1; }
            globalController.Save();
            StartCoroutine(StartFadeIn("Level 08"));
        }
        if (levelName == "Level 08")
        {
            globalController.WinLevel8 = true;
            // Level 08 uses 25, 35 and 45, so 44 bullets gives 2 stars and 45 gives 1.
            if (globalController.GameModNum == 1 && consumeBulletNumber >= 25) { globalController.Level8StarsEasy = 3; }
            if (globalController.GameModNum == 1 && consumeBulletNumber >= 35) { globalController.Level8StarsEasy = 2; }
            if (globalController.GameModNum == 1 && consumeBulletNumber >= 45) { globalController.Level8StarsEasy = 1; }
            if (globalController.GameModNum == 2 && consumeBulletNumber >= 25) { globalController.Level8StarsMedium = 3; }
            if (globalController.GameModNum == 2 && consumeBulletNumber >= 35) { globalController.Level8StarsMedium = 2; }
            if (globalController.GameModNum == 2 && consumeBulletNumber >= 45) { globalController.Level8StarsMedium = 1; }
            if (globalController.GameModNum == 3 && consumeBulletNumber >= 25) { globalController.Level8StarsHard = 3; }
            if (globalController.GameModNum == 3 && consumeBulletNumber >= 35) { globalController.Level8StarsHard = 2; }
            if (globalController.GameModNum == 3 && consumeBulletNumber >= 45) { globalController.Level8StarsHard = 1; }
            globalController.Save();
            StartCoroutine(StartFadeIn("End"));
        }
    }
}
