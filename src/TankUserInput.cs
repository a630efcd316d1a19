/*
 * Turns either touch joysticks on Android or mouse and keyboard axes in the Windows editor into
 * public look and move values, plus Aiming and Shooting flags for other components to read. Each
 * frame it first checks GameController for game over or win; in that case it zeroes movement and
 * hides the listed UI. Otherwise it updates the crosshair, the reload bar and the shoot button
 * before reading input. The Aim and Shoot methods are meant for UI buttons to call.
 */
using UnityEngine;
using UnityEngine.UI;

public class TankUserInput : MonoBehaviour
{
    GameController gameController;
    RightJoystick rightJoystick;
    LeftJoystick leftJoystick;

    public float rotationHorizontalInput;
    public float rotationVerticalInput;

    public float MovementHorizontalInput;
    public float MovementVerticalInput;

    public bool Aiming;
    public bool Shooting;

    private Image crossHair;
    private Image reloadProgressbar;

    /// <summary>
    /// Seconds of aiming needed before the shoot button appears; the bar's fill is currentTime
    /// divided by this.
    /// </summary>
    public float reloadTime;
    private float currentTime;

    private GameObject shootButton;

    public GameObject[] uiElenents;


    private void Awake()
    {
        rightJoystick = FindObjectOfType<RightJoystick>();
        leftJoystick = FindObjectOfType<LeftJoystick>();
        crossHair = GameObject.Find("Cross Hair").GetComponent<Image>();
        reloadProgressbar = GameObject.Find("Reload Progressbar").GetComponent<Image>();
        shootButton = GameObject.Find("Shoot Button");
        gameController = FindObjectOfType<GameController>();
    }

    /// <summary>
    /// Reads input once at start, so the fields hold values before the first Update. On platforms
    /// other than these two, the fields are never set here.
    /// </summary>
    private void Start()
    {
        // Check platform
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidInput();
        }
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            WindowsInput();
        }
    }

    void Update()
    {
        // Movement is zeroed but rotation input is left as it was, and the method returns before
        // reading any new input.
        if (gameController.gameOver || gameController.gameWin)
        {
            crossHair.enabled = false;
            MovementHorizontalInput = 0;
            MovementVerticalInput = 0;
            foreach (var element in uiElenents)
            {
                element.SetActive(false);
            }
            return;
        }
        else
            UIManager();

        // Check platform
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidInput();
        }
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            WindowsInput();
        }
    }

    public void UIManager()
    {
        // A shot hides the button and restarts the reload timer from 0.
        if (Shooting)
        {
            shootButton.SetActive(false);
            currentTime = 0;
        }

        if (Aiming)
        {
            reloadProgressbar.enabled = true;
            currentTime += Time.deltaTime;
            // Image clamps fillAmount to 0..1. With reloadTime 2, the bar reads 0.5 after 1 second
            // of aiming and reaches 1 at 2 seconds, which shows the button below.
            reloadProgressbar.fillAmount = currentTime / reloadTime;
        }

        if (reloadProgressbar.fillAmount == 1)
        {
            reloadProgressbar.enabled = false;
            shootButton.SetActive(true);
        }

        // When not aiming, the button and bar are hidden. currentTime is kept, so aiming again
        // resumes the fill.
        if (!Aiming)
        {
            shootButton.SetActive(false);
            reloadProgressbar.enabled = false;
        }

        if (Aiming)
        {
            crossHair.enabled = true;
        }
        else
        {
            crossHair.enabled = false;
        }
    }
    public void AndroidInput()
    {
        rotationHorizontalInput = rightJoystick.GetInputDirection().x;
        rotationVerticalInput = rightJoystick.GetInputDirection().y;

        MovementHorizontalInput = leftJoystick.GetInputDirection().x;
        MovementVerticalInput = leftJoystick.GetInputDirection().y;
    }

    public void WindowsInput()
    {
        rotationHorizontalInput = Input.GetAxis("Mouse X");
        rotationVerticalInput = Input.GetAxis("Mouse Y");

        MovementHorizontalInput = Input.GetAxis("Horizontal");
        MovementVerticalInput = Input.GetAxis("Vertical");

        // A click counts only while aiming with the shoot button shown, matching ShootButton.
        if (Input.GetButtonDown("Fire1") && Aiming && shootButton.activeSelf)
            Shooting = true;
    }

    /// <summary>
    /// Each press toggles aiming, so one button both enters and leaves aim mode.
    /// </summary>
    public void AimButton()
    {
        Aiming = !Aiming;
    }

    /// <summary>
    /// This only sets Shooting and never clears it. The flag is read by UIManager and by other
    /// components.
    /// </summary>
    public void ShootButton()
    {
        if (Aiming)
        {
            Shooting = true;
        }
    }
}
