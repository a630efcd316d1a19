/*
 * Turns touch controls on Android, or mouse and keyboard in the Windows editor, into public input
 * fields that other components read each frame, such as WeaponsController reading Shooting, Aiming
 * and the equip flags. Each Update first checks the GameController for a finished game, then fills
 * camera and movement values, then sets button interactability from the resulting state. UI
 * buttons call the public handlers, which flip flags that the next Update reads. WeaponsController
 * also writes back into this object, consuming Shooting and setting and clearing Reloading.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class UserInput : MonoBehaviour {

    GameController gameController;

    public RightJoystick rightJoystick;
    public LeftJoystick leftJoystick;

    /// <summary>
    /// Camera look values: the right joystick's direction on Android, the mouse axes in the editor.
    /// </summary>
    public float CameraInputHorizontal;
    public float CameraInputVertical;

    /// <summary>
    /// On Android these only take -1, 0 or 1; in the editor they come straight from the Horizontal
    /// and Vertical axes.
    /// </summary>
    public float MovementInputHorizontal;
    public float MovementInputVertical;

    public bool UnEquip;
    public bool EquipBazooka;
    public bool Walking;
    public bool Aiming;
    public bool Shooting;
    public bool Reloading;
    public bool Jumping;
    public bool Siting;
    public bool AutoMove;
    public bool Attacking;


    /// <summary>
    /// Held state of the on-screen direction buttons, set by the pointer-down handlers and cleared
    /// by the pointer-up handlers.
    /// </summary>
    public bool UpButtonPressed;
    public bool DownButtonPressed;
    public bool RightButtonPressed;
    public bool LeftButtonPressed;

    public Button aimButton;
    public Button shootButton;
    public Button jumpButton;
    public Button sitButton;
    public Button automoveButton;
    public Button UpButton;
    public Button DownButton;
    public Button RightButton;
    public Button LeftButton;

    public Image crossHair;
    public bool bulletIsFinished;
    /// <summary>
    /// Objects hidden once the game is won or lost.
    /// </summary>
    public GameObject[] uiElenents;


    void Awake()
    {
        gameController = FindObjectOfType<GameController>();
    }


    void Start()
    {
        EquipBazookaButton();
    }


    void Update()
    {
        // After a win or loss, returning here skips both input reading and UIManager on every
        // later frame, so movement stays at the zero set just above.
        if(gameController.gameWin || gameController.gameOver)
        {
            crossHair.enabled = false;
            Walking = false;
            MovementInputHorizontal = 0;
            MovementInputVertical = 0;

            foreach (GameObject uiElenent in uiElenents)
            {
                uiElenent.SetActive(false);
            }

            return;
        }

        // A running wave locks the movement buttons.
        Attacking = gameController.isAttack;
        // PlatformInput must run before UIManager, whose sitting branch zeroes the movement values
        // written here.
        PlatformInput();
        UIManager();
    }


    /// <summary>
    /// Platforms other than Android and the Windows editor assign no camera or movement values
    /// here; only Walking is recomputed from whatever the fields already hold.
    /// </summary>
    public void PlatformInput()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            CameraInputHorizontal = rightJoystick.GetInputDirection().x;
            CameraInputVertical = rightJoystick.GetInputDirection().y;

            // Auto-move pushes straight forward each frame until a direction button press or a
            // gameMessageIndex of 1 switches it off; while sitting it doesn't push.
            if(AutoMove && !Siting)
            {
                MovementInputVertical = 1;
                MovementInputHorizontal = 0;
            }


            if(AutoMove && gameController.gameMessageIndex == 1)
            {
                AutoMove = false;
            }

            // Each direction applies only when not sitting, not in an attack and not auto-moving.
            // If Up and Down are both held, Down is written last and wins with -1; Left beats
            // Right the same way.
            if (!Siting && !Attacking && !AutoMove && UpButtonPressed)
            {
                MovementInputVertical = 1;
            }

            if (!Siting && !Attacking && !AutoMove && DownButtonPressed)
            {
                MovementInputVertical = -1;
            }

            // An axis returns to 0 only once both buttons of its pair are released and auto-move
            // is off.
            if (!UpButtonPressed && !DownButtonPressed && !AutoMove)
            {
                MovementInputVertical = 0;
            }

            if (!Siting && !Attacking && !AutoMove && RightButtonPressed)
            {
                MovementInputHorizontal = 1;
            }

            if (!Siting && !Attacking && !AutoMove && LeftButtonPressed)
            {
                MovementInputHorizontal = -1;
            }

            if (!RightButtonPressed && !LeftButtonPressed && !AutoMove)
            {
                MovementInputHorizontal = 0;
            }
        }

        else if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            CameraInputHorizontal = Input.GetAxis("Mouse X");
            CameraInputVertical = Input.GetAxis("Mouse Y");

            
            
            // While sitting the keyboard axes aren't read, so movement keeps the values UIManager
            // zeroed.
            if (!Siting)
            {
                MovementInputHorizontal = Input.GetAxis("Horizontal");
                MovementInputVertical = Input.GetAxis("Vertical");
            }


            if (AutoMove && !Siting)
            {
                MovementInputVertical = 1;
                MovementInputHorizontal = 0;
            }

            if (AutoMove && gameController.gameMessageIndex == 1)
            {
                AutoMove = false;
            }

            // Fire1 fires only while aiming and not reloading, the same rule as ShootButton.
            if (Input.GetButtonDown("Fire1") && Aiming && !Reloading)
            {
                Shooting = true;
            }

            // Jumping is a short pulse cleared by the coroutine 0.1 seconds later, and sitting
            // can't toggle during that window.
            if (Input.GetButtonDown("Jump") && !Siting)
            {
                Jumping = true;
                StartCoroutine(ChangeJumpBool());
            }

            if (Input.GetButtonDown("Sit") && !Jumping)
            {
                Siting = !Siting;
            }
        }


        // Walking needs more than 0.1 on either axis; with 0.05 on both axes, for example, Walking
        // stays false.
        Walking = Mathf.Abs(MovementInputHorizontal) > 0.1 || Mathf.Abs(MovementInputVertical) > 0.1;
    }


    /// <summary>
    /// Each jump start launches its own coroutine, so two quick jumps each clear the flag after
    /// their own 0.1 seconds.
    /// </summary>
    IEnumerator ChangeJumpBool()
    {

        yield return new WaitForSeconds(0.1f);
        Jumping = false;
    }


    /// <summary>
    /// The blocks run in order and later ones override earlier ones on the same buttons.
    /// </summary>
    public void UIManager()
    {
        if(Attacking)
        {
            automoveButton.interactable = false;
            jumpButton.interactable = false;
            UpButton.interactable = false;
            DownButton.interactable = false;
            RightButton.interactable = false;
            LeftButton.interactable = false;
        }

        if(UnEquip)
        {
            aimButton.interactable = false;
            shootButton.interactable = false;
        }
        else
        {
            aimButton.interactable = true;
            shootButton.interactable = true;
        }

        if(Siting)
        {
            UpButton.interactable = false;
            DownButton.interactable = false;
            RightButton.interactable = false;
            LeftButton.interactable = false;
            jumpButton.interactable = false;
            automoveButton.interactable = false;

            MovementInputHorizontal = 0;
            MovementInputVertical = 0;
        }

        // Direction, auto-move and jump buttons come back only when nothing blocks them; while
        // auto-moving outside an attack no block touches the direction buttons, so they keep their
        // last state.
        if(!Siting && !AutoMove && !Attacking)
        {
            UpButton.interactable = true;
            DownButton.interactable = true;
            RightButton.interactable = true;
            LeftButton.interactable = true;
            automoveButton.interactable = true;
            jumpButton.interactable = true;
        }
        

        // Because this runs after the attack block, during an attack with auto-move on and not
        // sitting, auto-move and jump stay usable while the direction buttons stay locked.
        if(!Siting && AutoMove)
        {
            automoveButton.interactable = true;
            jumpButton.interactable = true;
        }

        // This block decides the shoot button last, overriding the unequip block: the button shows
        // only while aiming and not reloading.
        if (Aiming && !Reloading)
        {
            crossHair.enabled = true;
            shootButton.image.enabled = true;
            shootButton.interactable = true;
         }
        else
        {
            crossHair.enabled = false;
            shootButton.image.enabled = false;
            shootButton.interactable = false;
        }
    }


    //BUTTONS-----------------------------------------------
    public void AimButton()
    {
        // Aiming only toggles while a weapon is equipped.
        if(!UnEquip)
        {
            Aiming = !Aiming;
        }
    }

    public void ReloadButton()
    {
        // Reloading blocks shooting and hides the crosshair and shoot button until it is cleared;
        // WeaponsController clears it at the end of its reload wait.
        Reloading = true;
    }

    public void ShootButton()
    {
        if (Aiming && !Reloading)
        {
            Shooting = true;
        }
    }

    public void JumpButton()
    {
        if (!Siting)
        {
            Jumping = true;
            StartCoroutine(ChangeJumpBool()); 
        }
    }

    public void SitButton()
    {
        if(!Jumping)
        {
            Siting = !Siting;
        }
    }

    /// <summary>
    /// Called from Start, so the bazooka is equipped by default; both equip handlers leave exactly
    /// one of UnEquip and EquipBazooka set.
    /// </summary>
    public void EquipBazookaButton()
    {
        UnEquip = false;
        EquipBazooka = true;
    }

    public void UnEquipButton()
    {
        EquipBazooka = false;
        UnEquip = true;
    }

    public void AutoMoveButton()
    {
        AutoMove = !AutoMove;
    }

    public void ExitButton()
    {
        Application.Quit();
    }


    /// <summary>
    /// Pressing any direction cancels auto-move so the held direction takes over on the next
    /// PlatformInput.
    /// </summary>
    public void UpButtonPointerDown()
    {
        UpButtonPressed = true;
        AutoMove = false;
    }

    public void UpButtonPointerUp()
    {
        UpButtonPressed = false;
    }

    public void DownButtonPointerDown()
    {
        DownButtonPressed = true;
        AutoMove = false;
    }

    public void DownButtonPointerUp()
    {
        DownButtonPressed = false;
    }

    public void RightButtonPointerDown()
    {
        RightButtonPressed = true;
        AutoMove = false;
    }

    public void RightButtonPointerUp()
    {
        RightButtonPressed = false;
    }

    public void LeftButtonPointerDown()
    {
        LeftButtonPressed = true;
        AutoMove = false;
    }

    public void LeftButtonPointerUp()
    {
        LeftButtonPressed = false;
    }
}
