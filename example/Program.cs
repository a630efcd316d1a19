// The start: does the engine's part for "Level 01". It builds in code the objects the scene holds,
// then plays it on Android touch input as a player would and prints what the game did. The scripts
// decide every outcome; the example only presses buttons, points the camera and walks the soldier
// (no script of the game moves the soldier: in the engine its walk animation does).
using Exception = System.Exception;
using Console = System.Console;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

static class Program
{
    /// <summary>
    /// The parent is set with worldPositionStays false, so position is local to the parent; with no
    /// parent it is a world position, defaulting to the origin.
    /// </summary>
    static GameObject Make(string name, string tag = "Untagged", GameObject parent = null, Vector3 position = default)
    {
        var gameObject = new GameObject(name) { tag = tag };
        if (parent != null) gameObject.transform.SetParent(parent.transform, false);
        gameObject.transform.localPosition = position;
        return gameObject;
    }

    /// <summary>
    /// One channel at 1000 samples a second, so the sample count is seconds times 1000: 120 s gives
    /// 120000 samples and 8 s gives 8000.
    /// </summary>
    static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);

    static ParticleSystem Particles(GameObject parent, string name) => Make(name, parent: parent).AddComponent<ParticleSystem>();

    static Renderer Mesh(GameObject parent, string name) => Make(name, parent: parent).AddComponent<MeshRenderer>();

    static Button TouchButton(string name)
    {
        var button = Make(name).AddComponent<Button>();
        // The Image is assigned as the button's image, so each touch button has a graphic of its
        // own.
        button.image = button.gameObject.AddComponent<Image>();
        return button;
    }

    /// <summary>
    /// trigger is set true only for the Attack Point and End Point boxes; every other box is solid.
    /// </summary>
    static BoxCollider Box(GameObject gameObject, Vector3 size, bool trigger = false)
    {
        var box = gameObject.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    static GameObject WaypointGroup(string name, string tag, params Vector3[] points)
    {
        GameObject group = Make(name, tag);
        // Children are created in argument order and named "Waypoint 0", "Waypoint 1" and so on,
        // so the order of the points is the route order.
        for (int i = 0; i < points.Length; i++) Make("Waypoint " + i, parent: group, position: points[i]);
        return group;
    }

    static void BuildLevel01()
    {
        Make("Global Controller").AddComponent<GlobalController>();

        Make("Pause Menu").AddComponent<VerticalLayoutGroup>();
        Make("Resume Button").AddComponent<Button>();
        Make("Massage Text").AddComponent<Text>();
        // Main looks this object up by its exact name with GameObject.Find, so renaming it breaks
        // the rocket count readout.
        Make("RPG Bullet Number Text").AddComponent<Text>();
        var fade = Make("Fade Image").AddComponent<UIFadeIn>();
        fade.gameObject.AddComponent<Image>();
        fade.FadeInDuration = 2f;

        GameObject controller = Make("Game Controller");
        controller.AddComponent<AudioSource>();
        var game = controller.AddComponent<GameController>();
        game.SoundClips = new[] { Clip("Background", 120f), Clip("Game Over", 8f), Clip("Win", 8f) };
        game.gameOverCamera = Make("Game Over Camera");
        game.gameWinCamera = Make("Game Win Camera");
        // Both end cameras start inactive.
        game.gameOverCamera.SetActive(false);
        game.gameWinCamera.SetActive(false);

        // A 1-unit-thick box centred half a unit down puts the ground's top surface at y 0,
        // spanning 400 by 400 units.
        Box(Make("Ground", "Road", position: new Vector3(0f, -0.5f, 0f)), new Vector3(400f, 1f, 400f));

        // The soldier, with the main camera above its head.
        GameObject player = Make("Player", "Player");
        // Kinematic, so physics does not push the soldier; Main moves it by setting its position
        // directly.
        player.AddComponent<Rigidbody>().isKinematic = true;
        var capsule = player.AddComponent<CapsuleCollider>();
        // Lifting the centre by 1 makes a capsule of the default height 2 span from the feet at y
        // 0 to y 2.
        capsule.center = new Vector3(0f, 1f, 0f);
        player.AddComponent<Animator>();
        GameObject camera = Make("Main Camera", "MainCamera", player, new Vector3(0f, 2.5f, 0f));
        camera.AddComponent<Camera>();
        // The shaker sits on the main camera; the aircraft controller shakes the camera through
        // CameraShaker.Instance on collisions.
        camera.AddComponent<EZCameraShake.CameraShaker>();

        var style = player.AddComponent<PlayerStyleManager>();
        style.CharBody = Mesh(player, "Body");
        style.amameh = Mesh(player, "Amameh");
        style.clothHat = Mesh(player, "Cloth Hat");
        style.metalHat = Mesh(player, "Metal Hat");
        style.glasses = Mesh(player, "Glasses");
        style.backPack = Mesh(player, "Back Pack");
        style.klashinkov = Mesh(player, "Klashinkov");
        style.bazooka = Mesh(player, "Bazooka Renderer");
        style.rPG = Mesh(player, "RPG Renderer");
        // The chained assignment sets both MetalHat and BackPack to true.
        style.MetalHat = style.BackPack = true;

        var input = player.AddComponent<UserInput>();
        input.rightJoystick = Make("Right Joystick").AddComponent<RightJoystick>();
        input.leftJoystick = Make("Left Joystick").AddComponent<LeftJoystick>();
        input.crossHair = Make("Cross Hair").AddComponent<Image>();
        input.aimButton = TouchButton("Aim Button");
        input.shootButton = TouchButton("Shoot Button");
        input.jumpButton = TouchButton("Jump Button");
        input.sitButton = TouchButton("Sit Button");
        input.automoveButton = TouchButton("Auto Move Button");
        input.UpButton = TouchButton("Up Button");
        input.DownButton = TouchButton("Down Button");
        input.RightButton = TouchButton("Right Button");
        input.LeftButton = TouchButton("Left Button");
        // Holds the game objects of the aim, shoot and auto-move buttons only.
        input.uiElenents = new[] { input.aimButton.gameObject, input.shootButton.gameObject, input.automoveButton.gameObject };

        var weapons = player.AddComponent<WeaponsController>();
        weapons.weaponAudioSource = player.AddComponent<AudioSource>();
        weapons.BazookaMesh = Make("Bazooka", parent: player);
        // The RPG mesh and the spawn point are children of the bazooka, so they move with it.
        weapons.RPGMesh = Make("RPG", parent: weapons.BazookaMesh);
        weapons.BazookaRPGSpawnPoint = Make("RPG Spawn Point", parent: weapons.BazookaMesh);
        weapons.RPGShootParticle = Particles(weapons.BazookaMesh, "Shoot Particle");
        weapons.EnvironmentSmokeParticle = Particles(player, "Environment Smoke");
        weapons.rpgShootSound = Clip("RPG Shoot", 1f);
        weapons.rpgReloadSound = Clip("RPG Reload", 1f);

        // The rocket prefab: a small sphere that flies straight on.
        GameObject rocket = Host.Prefab(Make("RPG Bullet", "RPG Bullet"));
        var bullet = rocket.AddComponent<RPGBullet>();
        rocket.GetComponent<Rigidbody>().useGravity = false;
        rocket.GetComponent<SphereCollider>().radius = 0.2f;
        rocket.AddComponent<MeshRenderer>();
        bullet.tankBulletSmoke = Particles(rocket, "Smoke");
        bullet.tankBulletExplosion = Particles(rocket, "Explosion");
        bullet.tankShootSound = Clip("Rocket", 1f);
        bullet.tankBulletSound = Clip("Blast", 2f);
        weapons.RPGBullet = rocket;

        // The companion waits between the attack point and the end point.
        GameObject companion = Make("Other Player", "Other Player", position: new Vector3(3f, 0f, 15f));
        companion.AddComponent<Animator>();
        companion.AddComponent<OtherPlayerController>();
        var vocal = companion.AddComponent<OtherPlayerVocalController>();
        vocal.audioSource = companion.AddComponent<AudioSource>();
        vocal.startAttackVocalClips = new[] { Clip("Here they come", 2f) };
        vocal.endAttackVocalClips = new[] { Clip("All clear", 2f) };
        vocal.failureVocalClips = new[] { Clip("Missed", 1f) };
        vocal.successVocalClips = new[] { Clip("Got it", 1f) };
        vocal.winVocalClips = new[] { Clip("We made it", 2f) };

        // The enemy tank drives "Waypoint Group 1": each wave turns on one such group.
        GameObject tank = Make("Enemy Tank", "Enemy", position: new Vector3(0f, -50f, 0f));
        var tankBody = tank.AddComponent<Rigidbody>();
        tankBody.mass = 5000f;
        Box(tank, new Vector3(3f, 2f, 5f));
        var enemyTank = tank.AddComponent<MobileEnemyTankController>();
        enemyTank.moveSpeed = 4f;
        // An empty array, not null, so there are no wheel transforms to turn.
        enemyTank.wheels = new Transform[0];
        enemyTank.carExplosionSmock = Particles(tank, "Smoke");
        enemyTank.carExplosionFire = Particles(tank, "Fire");
        enemyTank.carExplodedTexture = new Texture2D(4, 4) { name = "Exploded" };
        enemyTank.carUnexplodedTexture = new Texture2D(4, 4) { name = "Unexploded" };
        Mesh(tank, "Hull");

        // The airplane flies its own route, far off.
        GameObject plane = Make("Enemy Airplane", "Enemy", position: new Vector3(0f, 80f, 300f));
        plane.AddComponent<Rigidbody>().useGravity = false;
        Box(plane, new Vector3(10f, 2f, 8f));
        var airplane = plane.AddComponent<MobileEnemyAirplaneController>();
        airplane.airplaneID = 2;
        // Mesh returns a Renderer but adds a MeshRenderer, so this cast succeeds.
        airplane.airplaneMesh = (MeshRenderer)Mesh(plane, "Airplane Mesh");
        airplane.damagedSmokeParticle = Particles(plane, "Damaged Smoke");
        airplane.damagedExplotionParticle = Particles(plane, "Damaged Explosion");
        airplane.rightRocketLauncher = Make("Right Launcher", parent: plane).transform;
        airplane.leftRocketLauncher = Make("Left Launcher", parent: plane).transform;

        // Route A crosses in front at z 45 from x -20 to x 20; routes B and C run along x 25 and x
        // -25 from z 40 to z 70. All three share one tag.
        GameObject wave0 = WaypointGroup("Waypoint Group A", "Waypoint Group 1", new Vector3(-20f, 2f, 45f), new Vector3(20f, 2f, 45f));
        GameObject wave1 = WaypointGroup("Waypoint Group B", "Waypoint Group 1", new Vector3(25f, 2f, 40f), new Vector3(25f, 2f, 70f));
        GameObject wave2 = WaypointGroup("Waypoint Group C", "Waypoint Group 1", new Vector3(-25f, 2f, 40f), new Vector3(-25f, 2f, 70f));
        // The tag's number 2 matches the airplaneID set above; the route is a triangle at height
        // 80, the same height as the airplane.
        WaypointGroup("Airplane Route", "Waypoint Group 2", new Vector3(-200f, 80f, 300f), new Vector3(200f, 80f, 300f), new Vector3(0f, 80f, 400f));
        // The groups are passed in wave order, and Main later compares AttackNumber with this
        // array's length of 3.
        Make("Level 1 Attack Controller").AddComponent<Level1AttackController>().WaypointGroups = new[] { wave0, wave1, wave2 };

        // Trigger boxes 10 wide and 2 deep: the attack point at z 10 and the end point at z 28,
        // with the companion at z 15 between them.
        Box(Make("Attack Point", position: new Vector3(0f, 1f, 10f)), new Vector3(10f, 4f, 2f), true).gameObject.AddComponent<AttackPoint>();
        Box(Make("End Point", position: new Vector3(0f, 1f, 28f)), new Vector3(10f, 4f, 2f), true).gameObject.AddComponent<EndPoint>();
    }

    static void Main()
    {
        // A fresh save folder: the run starts with no saved progress.
        string saves = Path.Combine(Path.GetTempPath(), "war-game-example");
        // Deleted recursively, so any GlobalController.json left by an earlier run is gone before
        // the scene reads its save.
        if (Directory.Exists(saves)) Directory.Delete(saves, true);
        Host.Reset(saves);
        Host.AddScene("Level 01", BuildLevel01);
        // The next level only needs its GlobalController here, to show what it reads back.
        Host.AddScene("Level 02", () => new GameObject("Global Controller").AddComponent<GlobalController>());
        Host.Platform = RuntimePlatform.Android;
        Host.LoadScene("Level 01");
        Host.Step();
        Console.WriteLine("Level 01 started on Android");

        // One of each was built in BuildLevel01, so each lookup finds that single object.
        var game = Object.FindObjectOfType<GameController>();
        var input = Object.FindObjectOfType<UserInput>();
        var waves = Object.FindObjectOfType<Level1AttackController>();
        var tank = Object.FindObjectOfType<MobileEnemyTankController>();
        Transform player = input.transform;
        // Camera.main finds the camera tagged MainCamera, which is the one above the soldier's
        // head.
        Camera camera = Camera.main;
        Text rockets = GameObject.Find("RPG Bullet Number Text").GetComponent<Text>();
        Console.WriteLine($"rockets: {rockets.text}");

        input.AutoMoveButton();
        Console.WriteLine("auto-move on");
        // attacking mirrors the last isAttack value seen, so only changes are printed; outcome
        // makes sure the result is printed once.
        bool attacking = false, outcome = false;
        string shownRockets = rockets.text;
        // The run is capped at 5400 frames and also ends as soon as the active scene is no longer
        // Level 01.
        for (int frame = 0; frame < 60 * 90 && SceneManager.GetActiveScene().name == "Level 01"; frame++)
        {
            // The soldier's walk, 4 units a second along the input.
            if (input.Walking) player.position += player.forward * input.MovementInputVertical * 4f * Host.FrameTime;

            // Aims and fires once the tank has landed on its route.
            if (game.isAttack && !tank.exploded && !input.Reloading && Mathf.Abs(tank.GetComponent<Rigidbody>().velocity.y) < 0.1f)
            {
                if (!input.Aiming) input.AimButton();
                // The camera is turned toward the tank's position before every shot.
                camera.transform.LookAt(tank.transform.position);
                input.ShootButton();
            }
            // This runs after all three waves (AttackNumber 3) while no attack is on. The
            // !input.AutoMove check stops the toggle from turning auto-move back off on the next
            // frame.
            if (!game.isAttack && game.enterAttackPoint && waves.AttackNumber == waves.WaypointGroups.Length && !input.AutoMove && !game.gameWin)
            {
                if (input.Aiming) input.AimButton();
                input.AutoMoveButton();
                Console.WriteLine("all waves done; auto-move on to the end point");
            }

            Host.Step();

            // Reports only when isAttack changes: a rise starts a wave and a fall ends one.
            if (game.isAttack != attacking)
            {
                attacking = game.isAttack;
                Console.WriteLine(attacking ? $"wave {waves.AttackNumber} started" : $"wave {waves.AttackNumber - 1} ended: enemy tank destroyed");
            }
            // A change in the displayed text is taken as a fired rocket.
            if (rockets.text != shownRockets)
            {
                shownRockets = rockets.text;
                Console.WriteLine($"rocket fired; rockets left: {shownRockets}");
            }
            if (!outcome && (game.gameWin || game.gameOver))
            {
                outcome = true;
                Console.WriteLine(game.gameWin ? "outcome: level won" : $"outcome: level lost (gameOverIndex {game.gameOverIndex})");
            }
        }

        // One more step after the loop, then the active scene's name is read.
        Host.Step();
        Console.WriteLine($"scene loaded next: {SceneManager.GetActiveScene().name}");
        var saved = Object.FindObjectOfType<GlobalController>();
        // saved is null only if the scene now active holds no GlobalController.
        if (saved != null)
            Console.WriteLine($"saved progress, read back by its GlobalController: WinLevel1 {saved.WinLevel1}, " +
                $"stars Level1StarsEasy {saved.Level1StarsEasy} (from {game.consumeBulletNumber} rockets used), rockets {saved.RPGBulletNumber}");
        // Every error collected by Host during the run is printed last.
        foreach (Exception error in Host.Exceptions) Console.WriteLine($"script error: {error.Message}");
    }
}
