/*
 * Checks the soldier's input, weapon, rocket, outfit, sound and HUD components, each on the
 * platform it is run under. Player() assembles a soldier the way a level holds one: buttons,
 * joysticks, bazooka meshes and a rocket prefab made by Rocket(). It also sets the platform, so
 * Android tests drive the on-screen buttons while editor tests feed axes and buttons through Host.
 * Rocket and Wall set up flight tests along +z, and Saved reads progress back through a new
 * GlobalController.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class PlayerTests
{
    [Fact]
    public void BazookaShotSpendsARocketSpawnsItAheadOfTheCameraAndReloads()
    {
        // The soldier starts with 3 rockets and the camera at (0,2,0), so the counter reads 3.
        UserInput input = Player(rockets: 3);
        GameController game = Object.FindObjectOfType<GameController>();
        Camera camera = Camera.main;
        var weapons = input.GetComponent<WeaponsController>();
        Host.Step();
        Assert.Equal("3", TestScene.Message("RPG Bullet Number Text"));
        // The reload timings below run with the animator's state length fixed at 2 seconds.
        Host.SetStateLength(input.GetComponent<Animator>(), 2f);

        // Shooting before aiming does nothing, and aiming sets BazookaIsAiming after one frame.
        input.ShootButton();
        Assert.False(input.Shooting);
        input.AimButton();
        Host.Step();
        Assert.True(input.GetComponent<Animator>().GetBool("BazookaIsAiming"));
        input.ShootButton();
        Host.Step();

        // The rocket spawns 3 units ahead of the camera at (0,2,0). The count drops to 2 both on
        // screen and in the save, and GameController counts 1 rocket spent.
        RPGBullet rocket = Object.FindObjectOfType<RPGBullet>();
        Assert.Equal("Player", rocket.shooterName);
        Assert.True(Vector3.Distance(new Vector3(0, 2, 3), rocket.transform.position) < 0.001f);
        Assert.Equal("2", TestScene.Message("RPG Bullet Number Text"));
        Assert.Equal(2, Saved().RPGBulletNumber);
        Assert.Equal(1, game.consumeBulletNumber);
        Assert.True(input.Reloading);
        Assert.False(input.shootButton.image.enabled);
        Assert.False(weapons.RPGMesh.activeSelf);
        Assert.True(weapons.RPGShootParticle.isPlaying);

        // A shot during the reload is refused, and the camera has moved from its start position
        // since the first shot.
        input.ShootButton();
        Host.Step();
        Assert.False(input.Shooting);
        Assert.NotEqual(new Vector3(0, 2, 0), camera.transform.position);

        // The RPG mesh comes back between 1.85 and 2.05 seconds. Reloading ends between 4.45 and
        // 4.75 seconds, and the shoot button image returns with it.
        Host.Run(1.85f);
        Assert.False(weapons.RPGMesh.activeSelf);
        Host.Run(0.2f);
        Assert.True(weapons.RPGMesh.activeSelf);
        Host.Run(2.4f);
        Assert.True(input.Reloading);
        Host.Run(0.3f);
        Assert.False(input.Reloading);
        Assert.True(input.shootButton.image.enabled);
        // Only the first rocket exists, so the refused shot spawned nothing.
        Assert.Single(Object.FindObjectsOfType<RPGBullet>());
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void LastRocketEndsTheGameWithIndex5AndStopsInput_ZeroSavedBecomes15()
    {
        // A saved count of 0 is read as 15 and written back as 15.
        UserInput input = Player(rockets: 0);
        Host.Step();
        Assert.Equal("15", TestScene.Message("RPG Bullet Number Text"));
        Assert.Equal(15, Saved().RPGBulletNumber);

        // With 1 rocket on Android, the soldier aims, holds Up and fires. The loss is not yet set
        // on the frame of the shot, and movement still runs.
        input = Player(rockets: 1, platform: RuntimePlatform.Android);
        GameController game = Object.FindObjectOfType<GameController>();
        Host.Step();
        input.AimButton();
        input.UpButtonPointerDown();
        Host.Step();
        input.ShootButton();
        Host.Step();
        Assert.False(game.gameOver);
        Assert.Equal(1f, input.MovementInputVertical);

        // One frame later the loss is index 5 and the bazooka is unequipped. The frame after that
        // shows the message, stops movement, and hides the crosshair and uiElenents.
        Host.Step();
        Assert.True(game.gameOver);
        Assert.Equal(5, game.gameOverIndex);
        Assert.True(input.UnEquip);
        Assert.False(input.EquipBazooka);
        Host.Step();
        Assert.NotEqual("", TestScene.Message());
        Assert.Equal(0f, input.MovementInputVertical);
        Assert.False(input.Walking);
        Assert.False(input.crossHair.enabled);
        Assert.All(input.uiElenents, ui => Assert.False(ui.activeSelf));
        Assert.Single(Object.FindObjectsOfType<RPGBullet>());
    }

    [Fact]
    public void EquipAndUnequipSwitchMeshesAnimatorOutfitAndAim()
    {
        UserInput input = Player();
        var weapons = input.GetComponent<WeaponsController>();
        var anim = input.GetComponent<Animator>();
        var style = input.GetComponent<PlayerStyleManager>();
        Host.Step();
        // The soldier starts equipped: both meshes on, animator layer 1 at full weight, and
        // GetBazooka plus the outfit's Bazooka and RPG flags set.
        Assert.True(weapons.BazookaMesh.activeSelf && weapons.RPGMesh.activeSelf);
        Assert.Equal(1f, anim.GetLayerWeight(1));
        Assert.True(anim.GetBool("GetBazooka") && style.Bazooka && style.RPG);

        input.AimButton();
        // Unequipping while aiming cancels the aim and clears all of the above. It also disables
        // the aim button, so a further AimButton call is ignored.
        input.UnEquipButton();
        Host.Step();
        Assert.False(input.Aiming);
        Assert.False(weapons.BazookaMesh.activeSelf || weapons.RPGMesh.activeSelf);
        Assert.Equal(0f, anim.GetLayerWeight(1));
        Assert.False(anim.GetBool("GetBazooka") || style.Bazooka || style.RPG);
        Assert.False(input.aimButton.interactable);
        input.AimButton();
        Assert.False(input.Aiming);

        // Equipping restores the mesh, the aim button, the bool and the layer weight.
        input.EquipBazookaButton();
        Host.Step();
        Assert.True(weapons.BazookaMesh.activeSelf && input.aimButton.interactable);
        Assert.True(anim.GetBool("GetBazooka"));
        Assert.Equal(1f, anim.GetLayerWeight(1));
    }

    [Fact]
    public void AndroidDirectionButtonsAndAutoMove()
    {
        UserInput input = Player(platform: RuntimePlatform.Android);
        GameController game = Object.FindObjectOfType<GameController>();
        Host.Step();

        // Up gives vertical 1, and pressing Down while Up is still held gives -1.
        input.UpButtonPointerDown();
        Host.Step();
        Assert.Equal(1f, input.MovementInputVertical);
        Assert.True(input.Walking);
        input.DownButtonPointerDown();
        Host.Step();
        Assert.Equal(-1f, input.MovementInputVertical);
        // With both released and Left held, vertical is 0 and horizontal -1. Releasing Left stops
        // walking.
        input.UpButtonPointerUp();
        input.DownButtonPointerUp();
        input.LeftButtonPointerDown();
        Host.Step();
        Assert.Equal(0f, input.MovementInputVertical);
        Assert.Equal(-1f, input.MovementInputHorizontal);
        input.LeftButtonPointerUp();
        Host.Step();
        Assert.Equal(0f, input.MovementInputHorizontal);
        Assert.False(input.Walking);

        // Auto move drives vertical 1 and leaves the jump and auto move buttons usable. A
        // direction press cancels it at once, before the next frame.
        input.AutoMoveButton();
        Host.Step();
        Assert.Equal(1f, input.MovementInputVertical);
        Assert.True(input.automoveButton.interactable && input.jumpButton.interactable);
        input.RightButtonPointerDown();
        Assert.False(input.AutoMove);
        Host.Step();
        Assert.Equal(0f, input.MovementInputVertical);
        Assert.Equal(1f, input.MovementInputHorizontal);
        input.RightButtonPointerUp();

        // FarFromPlayer cancels auto move. After CloseToPlayer it works again, and a win stops
        // movement and hides uiElenents.
        input.AutoMoveButton();
        Host.Step();
        game.FarFromPlayer();
        Host.Step();
        Assert.False(input.AutoMove);
        Assert.Equal(0f, input.MovementInputVertical);

        game.CloseToPlayer();
        input.AutoMoveButton();
        Host.Step();
        Assert.Equal(1f, input.MovementInputVertical);
        game.gameWin = true;
        Host.Step();
        Assert.Equal(0f, input.MovementInputVertical);
        Assert.False(input.Walking);
        Assert.All(input.uiElenents, ui => Assert.False(ui.activeSelf));
    }

    [Fact]
    public void AndroidJumpPulseAndSitBlockingMovement()
    {
        UserInput input = Player(platform: RuntimePlatform.Android);
        Host.Step();

        // Sitting blocks Up, jump and auto move: vertical stays 0 and JumpButton is ignored.
        // Sitting again releases this, and the still-held Up then moves at 1.
        input.SitButton();
        input.UpButtonPointerDown();
        Host.Step();
        Assert.Equal(0f, input.MovementInputVertical);
        Assert.False(input.Walking);
        Assert.False(input.UpButton.interactable || input.jumpButton.interactable || input.automoveButton.interactable);
        input.JumpButton();
        Assert.False(input.Jumping);
        input.SitButton();
        Host.Step();
        Assert.Equal(1f, input.MovementInputVertical);
        Assert.True(input.UpButton.interactable);

        // Jump then Sit: the jump holds and the sit is refused. The jump lasts longer than 0.07
        // seconds but no longer than 0.12 seconds.
        input.JumpButton();
        input.SitButton();
        Assert.True(input.Jumping);
        Assert.False(input.Siting);
        Host.Run(0.07f);
        Assert.True(input.Jumping);
        Host.Run(0.05f);
        Assert.False(input.Jumping);
    }

    [Fact]
    public void EditorReadsAxesAndButtons()
    {
        UserInput input = Player();
        Host.Step();
        // Axes pass straight through: Horizontal 0.5, Vertical -1 and Mouse X 2.
        Host.SetAxis("Horizontal", 0.5f);
        Host.SetAxis("Vertical", -1f);
        Host.SetAxis("Mouse X", 2f);
        Host.Step();
        Assert.Equal(0.5f, input.MovementInputHorizontal);
        Assert.Equal(-1f, input.MovementInputVertical);
        Assert.Equal(2f, input.CameraInputHorizontal);
        Assert.True(input.Walking);
        // A horizontal of 0.05 with no vertical does not count as walking.
        Host.SetAxis("Horizontal", 0.05f);
        Host.SetAxis("Vertical", 0f);
        Host.Step();
        Assert.False(input.Walking);

        // Fire1 spawns nothing until the soldier aims. FindObjectOfType does not return the
        // prefab's source object, so Null here means no shot was fired.
        Host.PressButton("Fire1");
        Host.Step();
        Assert.Null(Object.FindObjectOfType<RPGBullet>());
        input.AimButton();
        Host.Step();
        Host.PressButton("Fire1");
        Host.Step();
        Assert.NotNull(Object.FindObjectOfType<RPGBullet>());

        // With Jump and Sit pressed on the same frame, the jump wins and ends within 0.12 seconds.
        Host.PressButton("Jump");
        Host.PressButton("Sit");
        Host.Step();
        Assert.True(input.Jumping);
        Assert.False(input.Siting);
        Host.Run(0.12f);
        Assert.False(input.Jumping);

        // Sit with Vertical 1 held zeroes vertical input, and Jump is refused while sitting.
        Host.SetAxis("Vertical", 1f);
        Host.PressButton("Sit");
        Host.Step();
        Assert.True(input.Siting);
        Assert.Equal(0f, input.MovementInputVertical);
        Host.PressButton("Jump");
        Host.Step();
        Assert.False(input.Jumping);
    }

    [Fact]
    public void ShootButtonShowsOnlyWhileAimingAndNotReloading_AWaveLocksDirections()
    {
        UserInput input = Player(platform: RuntimePlatform.Android);
        GameController game = Object.FindObjectOfType<GameController>();
        Host.Step();
        // The shoot button and crosshair stay off until the soldier aims, and go off again during
        // a reload.
        Assert.False(input.shootButton.image.enabled || input.shootButton.interactable || input.crossHair.enabled);
        input.AimButton();
        Host.Step();
        Assert.True(input.shootButton.image.enabled && input.shootButton.interactable && input.crossHair.enabled);
        input.ReloadButton();
        Host.Step();
        Assert.False(input.shootButton.image.enabled || input.shootButton.interactable || input.crossHair.enabled);

        // During a wave, holding Up gives 0, and Up, Left, jump and auto move are disabled.
        // Pressing auto move re-enables jump and auto move, but Down stays disabled.
        game.isAttack = true;
        input.UpButtonPointerDown();
        Host.Step();
        Assert.Equal(0f, input.MovementInputVertical);
        Assert.False(input.UpButton.interactable || input.LeftButton.interactable || input.jumpButton.interactable || input.automoveButton.interactable);
        input.AutoMoveButton();
        Host.Step();
        Assert.True(input.jumpButton.interactable && input.automoveButton.interactable);
        Assert.False(input.DownButton.interactable);

        // After the wave ends, with Up never released, vertical is 1 and the buttons are usable
        // again.
        input.AutoMoveButton();
        game.isAttack = false;
        Host.Step();
        Assert.Equal(1f, input.MovementInputVertical);
        Assert.True(input.UpButton.interactable && input.jumpButton.interactable && input.automoveButton.interactable);
    }

    [Fact]
    public void RocketFliesThroughProjectilesThenExplodesAsABriefBlastAndReportsAPlayerMiss()
    {
        TestScene.Open();
        GameController game = TestScene.Game();
        // A shell tagged Tank Bullet at z 9 and an untagged wall at z 30 lie in the rocket's path.
        Wall("Shell", "Tank Bullet", 9f);
        Wall("Wall", "Untagged", 30f);
        RPGBullet rocket = Rocket();
        rocket.shooterName = "Player";
        // The flag is set beforehand so the first frame can be seen to clear it.
        game.bulletShootFail = true;
        Host.Step();
        Assert.False(game.bulletShootFail);
        Assert.True(rocket.tankBulletSmoke.isPlaying);

        // The first position past the origin is z 3. The rocket then passes 12, beyond the shell,
        // and is still visible.
        Assert.True(Host.RunUntil(() => rocket.transform.position.z > 0f, 1f));
        Assert.Equal(3f, rocket.transform.position.z, 3);
        Assert.True(Host.RunUntil(() => rocket.transform.position.z >= 12f, 1f));
        Assert.True(rocket.GetComponent<Renderer>().enabled);

        var blast = rocket.GetComponent<SphereCollider>();
        // Hitting the untagged wall turns the collider into a trigger of radius 8 and sets
        // bulletShootFail for a player miss. It also hides the rocket and smoke, and plays the
        // explosion with the tankBulletSound clip.
        Assert.True(Host.RunUntil(() => blast.isTrigger, 1f));
        Assert.True(game.bulletShootFail);
        Assert.Equal(8f, blast.radius);
        Assert.True(blast.enabled);
        Assert.False(rocket.GetComponent<Renderer>().enabled || rocket.tankBulletSmoke.isPlaying);
        Assert.True(rocket.tankBulletExplosion.isPlaying);
        Assert.Same(rocket.tankBulletSound, rocket.GetComponent<AudioSource>().clip);
        // The blast stays in place, its collider turns off within 0.12 seconds, and the object is
        // destroyed within 3 more seconds.
        float z = rocket.transform.position.z;
        Host.Run(0.12f);
        Assert.False(blast.enabled);
        Assert.Equal(z, rocket.transform.position.z);
        Host.Run(3f);
        Assert.True(rocket == null);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void RocketHitOnEnemyOrByOthersIsNoMiss_StrayRocketIsRemovedAfterFiveSeconds()
    {
        TestScene.Open();
        GameController game = TestScene.Game();
        // An Enemy-tagged tank sits at z 15 ahead of the origin. An untagged wall at x 50 lies
        // ahead of the rocket fired by Enemy Tank, and nothing lies ahead of the stray at x -50.
        Wall("Tank", "Enemy", 15f);
        Wall("Wall", "Untagged", 15f).transform.position = new Vector3(50, 0, 15);
        RPGBullet onEnemy = Rocket(), byOther = Rocket(), stray = Rocket();
        onEnemy.shooterName = "Player";
        byOther.shooterName = "Enemy Tank";
        byOther.transform.position = new Vector3(50, 0, 0);
        stray.transform.position = new Vector3(-50, 0, 0);
        Host.Run(0.5f);
        // A hit on an enemy, and a miss by a shooter other than the player, both leave
        // bulletShootFail unset.
        Assert.True(onEnemy.GetComponent<SphereCollider>().isTrigger && byOther.GetComponent<SphereCollider>().isTrigger);
        Assert.False(game.bulletShootFail);

        // The stray still exists at 4.9 seconds and is gone by 5.1 seconds.
        Host.Run(4.4f);
        Assert.False(stray == null);
        Host.Run(0.2f);
        Assert.True(stray == null);
    }

    [Fact]
    public void SoundManagerPlaysItsClipOrStaysSilent()
    {
        TestScene.Open();
        // Each source starts disabled and playing a clip other than the manager's two, so the
        // checks show only what the manager changed.
        SoundManager Music(SoundManager.SoundState state)
        {
            var source = TestScene.Add<AudioSource>("Music");
            source.clip = TestScene.Clip();
            source.Play();
            source.enabled = false;
            var sound = source.gameObject.AddComponent<SoundManager>();
            sound.SoundClip1 = TestScene.Clip();
            sound.SoundClip2 = TestScene.Clip();
            sound.state = state;
            return sound;
        }
        // SoundClip2 state gives an enabled source playing SoundClip2. Silent gives an enabled
        // source holding SoundClip1 that is not playing.
        SoundManager second = Music(SoundManager.SoundState.SoundClip2), silent = Music(SoundManager.SoundState.Silent);
        Host.Step();
        var a = second.GetComponent<AudioSource>();
        Assert.True(a.enabled && a.isPlaying);
        Assert.Same(second.SoundClip2, a.clip);
        var b = silent.GetComponent<AudioSource>();
        Assert.True(b.enabled);
        Assert.False(b.isPlaying);
        Assert.Same(silent.SoundClip1, b.clip);
    }

    [Fact]
    public void StyleManagerDressesTheSoldierInOneTextureAndShowsThePiecesByFlag()
    {
        TestScene.Open();
        var style = TestScene.Add<StyleManager>("Soldier");
        Dress(style);
        // The texture goes to the body, amameh, both hats, glasses and backpack, but not the
        // bazooka. Only the flagged Glasses and Bazooka pieces and the body are shown.
        style.CharTexture = new Texture2D(4, 4);
        style.Glasses = style.Bazooka = true;
        Host.Step();
        Assert.All(new[] { style.CharBody, style.amameh, style.clothHat, style.metalHat, style.glasses, style.backPack },
            r => Assert.Same(style.CharTexture, r.material.mainTexture));
        Assert.NotSame(style.CharTexture, style.bazooka.material.mainTexture);
        Assert.True(style.glasses.enabled && style.bazooka.enabled && style.CharBody.enabled);
        Assert.False(style.amameh.enabled || style.clothHat.enabled || style.metalHat.enabled || style.backPack.enabled || style.klashinkov.enabled || style.rPG.enabled);
    }

    [Fact]
    public void RiderTakesTheHitPoseWhileTheCarCrashesForASecond()
    {
        TestScene.Open();
        var car = TestScene.Add<RCC_CarControllerV3>("Car");
        GameObject rider = TestScene.Child(car.gameObject, "Rider");
        var anim = rider.AddComponent<Animator>();
        rider.AddComponent<CharPickupController>();
        Host.Step();
        // A crash sets Sit Look Around Hit to 1. IsCrash clears between 0.9 and 1.05 seconds, and
        // the integer returns to 0.
        car.IsCrash = true;
        Host.Step();
        Assert.Equal(1, anim.GetInteger("Sit Look Around Hit"));
        Host.Run(0.9f);
        Assert.True(car.IsCrash);
        Host.Run(0.15f);
        Assert.False(car.IsCrash);
        Assert.Equal(0, anim.GetInteger("Sit Look Around Hit"));
    }

    [Fact]
    public void HudPointersSitOnTheScreenEdgeTowardTheirTargets()
    {
        TestScene.Open();
        Camera camera = TestScene.MainCamera();
        // With an Other Player object at (100,0,50) to the right, the pointer placed at (0,0,10)
        // ends at the middle of the viewport's right edge, (1, 0.5), turned to 270 degrees.
        var detector = new GameObject("Other Player Pointer").AddComponent<OtherPlayerDetector>();
        detector.transform.position = new Vector3(0, 0, 10);
        var arrow = new GameObject("Arrow", typeof(RectTransform)).AddComponent<Image>();
        var rect = (RectTransform)arrow.transform;
        rect.sizeDelta = new Vector2(100, 50);
        var target = TestScene.Add<TargetPositionDetector>("Soldier");
        target.arrow = arrow;
        target.target = new GameObject("Other Player");
        target.target.transform.position = new Vector3(100, 0, 50);
        Host.Step();

        Vector3 view = camera.WorldToViewportPoint(detector.transform.position);
        Assert.Equal(1f, view.x, 3);
        Assert.Equal(0.5f, view.y, 3);
        Assert.Equal(270f, detector.transform.eulerAngles.z, 1);

        // The soldier is at the origin facing +z, so a target 10 to the right puts the arrow at
        // (910, 0), rotated (180, 0, 90). Facing +x, or facing -x with the target to the left,
        // puts it at the top, (0, 515). A target behind and to the left puts it at (-910, -515).
        target.target.transform.position = new Vector3(10, 0, 0);
        Host.Step();
        Near(new Vector2(910, 0), rect.anchoredPosition);
        Assert.True(rect.localRotation == Quaternion.Euler(180, 0, 90));
        target.transform.rotation = Quaternion.Euler(0, 90, 0);
        Host.Step();
        Near(new Vector2(0, 515), rect.anchoredPosition);
        target.transform.rotation = Quaternion.Euler(0, 270, 0);
        target.target.transform.position = new Vector3(-10, 0, 0);
        Host.Step();
        Near(new Vector2(0, 515), rect.anchoredPosition);
        target.transform.rotation = Quaternion.identity;
        target.target.transform.position = new Vector3(-10, 0, -10);
        Host.Step();
        Near(new Vector2(-910, -515), rect.anchoredPosition);
    }

    [Fact]
    public void FpsCountersDrawTheirLabels()
    {
        TestScene.Open();
        TestScene.Add<FPS>("FPS");
        TestScene.Add<FPSDisplay>("FPS Display");
        // After 3 seconds at 60 frames per second, 1000 / 60 gives 16.7 ms. At time scale 0.5 the
        // label reads Pause.
        Host.Run(3f);
        Assert.Contains("FPS :60", Host.GuiLabels);
        Assert.Contains("16.7 ms (60 fps)", Host.GuiLabels);
        Time.timeScale = 0.5f;
        Host.Run(1.5f);
        Assert.Contains("Pause", Host.GuiLabels);
    }

    [Fact]
    public void JoysticksFeedSoldierAndTankOnAndroid()
    {
        UserInput input = Player(platform: RuntimePlatform.Android);
        TestScene.Add<Image>("Reload Progressbar");
        new GameObject("Shoot Button");
        var tank = TestScene.Add<TankUserInput>("Tank");
        tank.uiElenents = new GameObject[0];
        Host.Step();
        // Drags are read as offset / 100. Right (30, -40) gives camera input 0.3 and -0.4 and tank
        // rotation 0.3. Left (-60, 80) gives tank movement -0.6 and 0.8, so the tank reads the
        // same joysticks.
        Drag(input.rightJoystick, new Vector2(30, -40));
        Drag(input.leftJoystick, new Vector2(-60, 80));
        Host.Step();
        Assert.Equal(0.3f, input.CameraInputHorizontal, 3);
        Assert.Equal(-0.4f, input.CameraInputVertical, 3);
        Assert.Equal(0.3f, tank.rotationHorizontalInput, 3);
        Assert.Equal(-0.6f, tank.MovementHorizontalInput, 3);
        Assert.Equal(0.8f, tank.MovementVerticalInput, 3);
        // Releasing the right stick zeroes both the camera's and the tank's vertical rotation
        // inputs.
        input.rightJoystick.OnPointerUp(new PointerEventData(null));
        Host.Step();
        Assert.Equal(0f, input.CameraInputVertical);
        Assert.Equal(0f, tank.rotationVerticalInput);
    }

    /// <summary>The soldier as a level holds it: input with its buttons, bazooka, outfit, animator and rocket prefab.</summary>
    static UserInput Player(int rockets = 3, RuntimePlatform platform = RuntimePlatform.WindowsEditor)
    {
        TestScene.Open();
        // Host.Platform sets the platform the soldier's input runs under.
        Host.Platform = platform;
        TestScene.Game();
        // Seeds the rocket count on the scene's GlobalController. A count of 0 is turned into 15,
        // as the last-rocket test shows.
        Object.FindObjectOfType<GlobalController>().RPGBulletNumber = rockets;
        TestScene.MainCamera(new Vector3(0, 2, 0));
        var player = new GameObject("Player");
        var input = player.AddComponent<UserInput>();
        input.rightJoystick = TestScene.Add<RightJoystick>("Right Joystick");
        input.leftJoystick = TestScene.Add<LeftJoystick>("Left Joystick");
        input.crossHair = TestScene.Add<Image>("Cross Hair");
        // Each button carries its own Image, so tests can check whether it is shown.
        Button B(string name)
        {
            var button = TestScene.Add<Button>(name);
            button.image = button.gameObject.AddComponent<Image>();
            return button;
        }
        input.aimButton = B("Aim"); input.shootButton = B("Shoot"); input.jumpButton = B("Jump"); input.sitButton = B("Sit");
        input.automoveButton = B("Auto Move"); input.UpButton = B("Up"); input.DownButton = B("Down");
        input.RightButton = B("Right"); input.LeftButton = B("Left");
        // Only aim and Up are listed as uiElenents, so the hide checks cover those two.
        input.uiElenents = new[] { input.aimButton.gameObject, input.UpButton.gameObject };

        var weapons = player.AddComponent<WeaponsController>();
        Dress(player.AddComponent<PlayerStyleManager>());
        player.AddComponent<Animator>();
        weapons.weaponAudioSource = player.AddComponent<AudioSource>();
        weapons.BazookaMesh = TestScene.Child(player, "Bazooka");
        weapons.RPGMesh = TestScene.Child(player, "RPG");
        weapons.RPGShootParticle = TestScene.Particles(player);
        weapons.EnvironmentSmokeParticle = TestScene.Particles(player);
        weapons.rpgShootSound = TestScene.Clip();
        weapons.rpgReloadSound = TestScene.Clip();
        // The rocket made here becomes the prefab the bazooka fires. FindObjectOfType does not
        // return it, as the editor test's Null check shows.
        weapons.RPGBullet = Host.Prefab(Rocket().gameObject);
        return input;
    }

    static void Dress(StyleManager style)
    {
        // Adds a child with a MeshRenderer for each of the nine outfit pieces.
        Renderer R(string name) => TestScene.Child(style.gameObject, name).AddComponent<MeshRenderer>();
        style.CharBody = R("Body"); style.amameh = R("Amameh"); style.clothHat = R("Cloth Hat");
        style.metalHat = R("Metal Hat"); style.glasses = R("Glasses"); style.backPack = R("Back Pack");
        style.klashinkov = R("Klashinkov"); style.bazooka = R("Bazooka"); style.rPG = R("RPG");
    }

    /// <summary>A rocket at the origin flying along +z.</summary>
    static RPGBullet Rocket()
    {
        var rocket = TestScene.Add<RPGBullet>("RPG Bullet", "RPG Bullet");
        rocket.gameObject.AddComponent<MeshRenderer>();
        rocket.tankBulletSmoke = TestScene.Particles(rocket.gameObject);
        rocket.tankBulletExplosion = TestScene.Particles(rocket.gameObject);
        rocket.tankShootSound = TestScene.Clip();
        rocket.tankBulletSound = TestScene.Clip();
        return rocket;
    }

    static BoxCollider Wall(string name, string tag, float z)
    {
        var wall = TestScene.Add<BoxCollider>(name, tag);
        wall.size = new Vector3(10, 10, 1);
        wall.transform.position = new Vector3(0, 0, z);
        return wall;
    }

    /// <summary>
    /// Vectors count as equal within 0.01, and a failure reports the actual value.
    /// </summary>
    static void Near(Vector2 expected, Vector2 actual) => Assert.True((expected - actual).magnitude < 0.01f, actual.ToString());

    static void Drag(TouchJoystick joystick, Vector2 by)
    {
        // The pointer starts at position zero, so the drag offset equals by.
        var pointer = new PointerEventData(null);
        joystick.OnPointerDown(pointer);
        pointer.position = by;
        joystick.OnDrag(pointer);
    }

    /// <summary>A fresh GlobalController reading the save file back.</summary>
    static GlobalController Saved()
    {
        var reader = new GameObject("Reader").AddComponent<GlobalController>();
        // The step lets the new controller load before its fields are read.
        Host.Step();
        return reader;
    }
}
