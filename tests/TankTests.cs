/*
 * Exercises the tank gameplay components end to end. Each test opens a fresh scene and builds what
 * it needs with the helpers at the bottom: Hull for the shared chassis, Player or Enemy on top of
 * it, and Route and EnemyScene for a level. It then advances the simulation with Host and asserts
 * on transforms, wheel torques, UI images and spawned objects. Player tests cover joystick and
 * mouse-axis control, aiming, reloading, firing, and damage up to game over. Enemy tests cover
 * spawning onto routes, behaviour by distance, RPG damage and repair, and the explosion source.
 * Every test ends by checking that Host recorded no exceptions.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class TankTests
{
    // ---- Player tank ----

    [Fact]
    public void JoysticksDriveAndAimTheTankAndTheShootButtonFiresAShellFromTheCamera()
    {
        TestScene.Open();
        TankPlayerController player = Player();
        // Android is set before the first step, and this test then drives the tank only through
        // the on-screen joysticks and the input component's buttons.
        Host.Platform = RuntimePlatform.Android;
        Host.Step();
        var physic = player.GetComponent<TankPhysicController>();
        var input = player.GetComponent<TankUserInput>();
        WheelCollider wheel = physic.LeftWheelColliders[0];
        Transform rig = Object.FindObjectOfType<TankCamera>().transform;
        Camera camera = Camera.main;

        // Full forward on the left stick and a full diagonal on the right stick. One second later
        // the turret has turned part way, the barrel sits at its upward limit (350 local degrees,
        // that is -10), and the wheels carry motor torque 25 with no brake.
        Drag(Object.FindObjectOfType<LeftJoystick>(), 0, 1);
        Drag(Object.FindObjectOfType<RightJoystick>(), 1, 1);
        Host.Run(1);
        Assert.InRange(physic.Turret.localEulerAngles.y, 20f, 50f);
        Assert.Equal(350f, physic.Barrel.localEulerAngles.x, 2);
        Assert.Equal(1f, physic.Accel);
        Assert.Equal(25f, wheel.motorTorque);
        Assert.Equal(0f, wheel.brakeTorque);
        Assert.True(player.transform.position.z > 0.01f);
        // Unaimed, the camera keeps a 45 degree field of view and follows 4 units behind the tank
        // along z while facing it.
        Assert.Equal(45f, camera.fieldOfView);
        Assert.Equal(player.transform.position.z - 4f, rig.position.z, 1);
        Assert.True(Vector3.Dot(rig.forward, player.transform.position - rig.position) > 0f);

        // Releasing both sticks applies the 10000 brake torque, and forward motion stops within
        // half a second.
        Object.FindObjectOfType<LeftJoystick>().OnPointerUp(new PointerEventData(null));
        Object.FindObjectOfType<RightJoystick>().OnPointerUp(new PointerEventData(null));
        Host.Run(0.5f);
        Assert.Equal(10000f, wheel.brakeTorque);
        Assert.Equal(0f, Vector3.Dot(player.GetComponent<Rigidbody>().velocity, player.transform.forward), 3);

        // Aiming shows the crosshair and reload bar and hides the shoot button. With reloadTime 2,
        // the bar is about half full after one second. GameObject.Find returns only active
        // objects, so a null result means the button is hidden.
        input.AimButton();
        Host.Run(1);
        Image reload = GameObject.Find("Reload Progressbar").GetComponent<Image>();
        Assert.True(reload.enabled && GameObject.Find("Cross Hair").GetComponent<Image>().enabled);
        Assert.InRange(reload.fillAmount, 0.4f, 0.6f);
        Assert.Null(GameObject.Find("Shoot Button"));
        // The aiming camera narrows to 30 degrees and sits one unit above the turret, looking
        // along the barrel.
        Assert.Equal(30f, camera.fieldOfView);
        Near(physic.Turret.position + Vector3.up, rig.position);
        Near(physic.Barrel.forward, rig.forward);

        // At 2.2 s into the aim the 2 s reload is over: the button returns and the bar is hidden.
        Host.Run(1.2f);
        Assert.NotNull(GameObject.Find("Shoot Button"));
        Assert.False(reload.enabled);
        input.ShootButton();
        Host.Step();
        GameObject shell = Assert.Single(Shells());
        // The shell spawns 10 units ahead of the camera. Firing leaves the tank with a forward
        // speed of exactly -10 and starts its particle system.
        Near(camera.transform.position + camera.transform.forward * 10f, shell.transform.position);
        Assert.Equal(-10f, Vector3.Dot(player.GetComponent<Rigidbody>().velocity, player.transform.forward), 3);
        Assert.True(player.GetComponentInChildren<ParticleSystem>().isPlaying);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TurretAndBarrelStopAtTheirLimitsAndSteeringReversesUnlessMovingForward()
    {
        TestScene.Open();
        TankPlayerController player = Player();
        Host.Step();
        var physic = player.GetComponent<TankPhysicController>();
        var body = player.GetComponent<Rigidbody>();

        // Full positive mouse axes for 5 s take the turret to its 160 degree stop and the barrel
        // to its upward stop. Then 8 s of negative input reach the opposite stops, 200 (that is
        // -160) and 10.
        Host.SetAxis("Mouse X", 1);
        Host.SetAxis("Mouse Y", 1);
        Host.Run(5);
        Assert.Equal(160f, physic.Turret.localEulerAngles.y, 2);
        Assert.Equal(350f, physic.Barrel.localEulerAngles.x, 2);
        Host.SetAxis("Mouse X", -1);
        Host.SetAxis("Mouse Y", -1);
        Host.Run(8);
        Assert.Equal(200f, physic.Turret.localEulerAngles.y, 2);
        Assert.Equal(10f, physic.Barrel.localEulerAngles.x, 2);

        // At a standstill (and with zero throttle the wheels are braked) a right steer turns left.
        Host.SetAxis("Mouse X", 0);
        Host.SetAxis("Horizontal", 1);
        Host.Run(0.5f);
        // Steering right with no throttle brakes the left wheels, gives the right wheels no
        // torque, and yaws the body negatively.
        Assert.Equal(10000f, physic.LeftWheelColliders[0].brakeTorque);
        Assert.Equal(0f, physic.RightWheelColliders[0].motorTorque);
        Assert.True(body.angularVelocity.y < 0f);

        // Adding forward throttle releases the right brake and pushes the yaw rate toward
        // positive.
        Host.SetAxis("Vertical", 1);
        float spin = body.angularVelocity.y;
        Host.Run(0.5f);
        Assert.True(body.angularVelocity.y > spin);
        Assert.Equal(0f, physic.RightWheelColliders[0].brakeTorque);

        // In reverse the right wheels get -25 motor torque. After a second to settle, the yaw rate
        // falls again, so the steer is reversed whenever the tank is not moving forward.
        Host.SetAxis("Vertical", -1);
        Host.Run(1);
        spin = body.angularVelocity.y;
        Host.Run(0.5f);
        Assert.True(body.angularVelocity.y < spin);
        Assert.Equal(-25f, physic.RightWheelColliders[0].motorTorque);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void AShellNeedsTheShootDelayOfAimingAndOnePressFiresOne()
    {
        TestScene.Open();
        TankPlayerController player = Player();
        Host.Step();
        var input = player.GetComponent<TankUserInput>();

        // Without aiming, neither the shoot button nor Fire1 fires, even after 3 s, and Shooting
        // ends up false.
        input.ShootButton();
        Host.PressButton("Fire1");
        Host.Run(3);
        Assert.False(input.Shooting);
        Assert.Empty(Shells());

        // Pressing shoot right after aiming gives no shell within 1.5 s. Aiming is then toggled
        // off for 2 s and back on, with no further shoot press.
        input.AimButton();
        input.ShootButton();
        Host.Run(1.5f);
        Assert.Empty(Shells());
        input.AimButton();
        Host.Run(2);
        input.AimButton();
        Host.Run(0.4f);
        Assert.Empty(Shells());
        // The shell appears between 0.4 s and 0.7 s after re-aiming. No second shell follows in
        // the next 3 s, so one press yields one shell.
        Assert.True(Host.RunUntil(() => Shells().Length == 1, 0.3f));
        Host.Run(3);
        Assert.Single(Shells());
        Assert.False(input.Shooting);

        // Still aiming, with the reload long over, a Fire1 press fires within two steps.
        Host.PressButton("Fire1");
        Host.Step(2);
        Assert.Equal(2, Shells().Length);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void EnemyHitsFillADrainingDamageBarAndAFullBarDestroysTheTank()
    {
        TestScene.Open();
        TankPlayerController player = Player(mass: 100000);
        GameController game = Object.FindObjectOfType<GameController>();
        game.gameOverCamera.AddComponent<GameOverCamera>().cameraBasePosOffset = new Vector3(0, 0, -10);
        Camera.main.gameObject.AddComponent<EZCameraShake.CameraShaker>();
        Host.Step();
        Image bar = player.HealthBar;

        // The player has no TankStateController, so Hit makes each shot a trigger. An untagged
        // shot leaves the bar empty; one tank bullet fills it to about 0.1, which drains to about
        // 0.05 over 5 s.
        Hit(player, "Untagged");
        Assert.Equal(0f, bar.fillAmount);
        Hit(player, "Tank Bullet");
        Assert.InRange(bar.fillAmount, 0.098f, 0.1f);
        Host.Run(5);
        Assert.InRange(bar.fillAmount, 0.045f, 0.05f);

        string[] tags = { "RPG", "Helicopter Bullet", "Tank Bullet" };
        // The loop starts with the bar near 0.05 and cycles through the three damaging tags. Game
        // over must stay false before each of the ten hits and be true after the last.
        for (int i = 0; i < 10; i++)
        {
            Assert.False(game.gameOver);
            Hit(player, tags[i % 3]);
        }
        Assert.True(game.gameOver);
        Assert.Equal(1, game.gameOverIndex);
        // Game over sets gameOverIndex to 1 and destroys the player; Unity's overloaded == makes a
        // destroyed component compare equal to null.
        Assert.True(player == null);
        // The game-over camera circles the wreck, wherever the blast throws it.
        Transform wreck = GameObject.Find("Tank Exploded(Clone)").transform;
        // The wreck is moved 30 units sideways. The camera's distance after one step is taken as
        // the orbit radius, which must still hold a second later with the camera looking at the
        // wreck.
        wreck.position += new Vector3(30, 0, 0);
        Transform camera = game.gameOverCamera.transform;
        Host.Step();
        float radius = Vector3.Distance(camera.position, wreck.position);
        Host.Run(1);
        Assert.NotNull(GameObject.Find("Tank Exploded(Clone)"));
        Assert.Equal(radius, Vector3.Distance(camera.position, wreck.position), 2);
        Assert.True(Vector3.Angle(camera.forward, wreck.position - camera.position) < 1f);
        Assert.Empty(Host.Exceptions);
    }

    // ---- Enemy tank ----

    [Fact]
    public void SpawnedTanksTakeTheirIdsAndDriveTheirOwnRoutes()
    {
        // Route 1 runs from the origin to (0,0,40) and (40,0,40); route 2 starts at x 200. Both
        // spawn points share (-30,0,-30), so where a tank ends up comes from its route, not its
        // spawn point.
        EnemyScene(Vector3.zero, new Vector3(0, 0, 40), new Vector3(40, 0, 40));
        Route(2, new Vector3(200, 0, 0), new Vector3(200, 0, 40));
        var spawner = TestScene.Add<TankSpawnManager>("Tank Spawn Manager");
        spawner.TankPrefabe = Host.Prefab(Enemy().gameObject);
        spawner.SpawnPoints = new[] { new GameObject("Spawn 1"), new GameObject("Spawn 2") };
        spawner.SpawnPoints[0].transform.position = spawner.SpawnPoints[1].transform.position = new Vector3(-30, 0, -30);
        Host.Step();
        // One tank exists after the first step, with TankID 1. Two steps later it has moved onto
        // route 1's start at the origin.
        TankStateController first = Assert.Single(Enemies());
        Assert.Equal(1, first.TankID);

        Host.Step(2);
        Assert.True(first.transform.position.magnitude < 1f);
        // The second tank appears within 4.1 s, gets TankID 2 and is placed at route 2's start,
        // near x 200.
        Assert.True(Host.RunUntil(() => Enemies().Length == 2, 4.1f));
        TankStateController second = Enemies()[1];
        Host.Step(2);
        Assert.Equal(2, second.TankID);
        Assert.InRange(second.transform.position.x, 199f, 201f);

        Host.Run(3);
        Assert.Equal(1f, first.GetComponent<TankPhysicController>().Accel);
        Assert.True(first.transform.position.z > 5f);
        // The first tank drives at full throttle, then its throttle drops to zero within 30 s,
        // within 12 units of route 1's last point. No third tank has spawned by then.
        Assert.True(Host.RunUntil(() => first.GetComponent<TankPhysicController>().Accel == 0f, 30f));
        Assert.True(Vector3.Distance(first.transform.position, new Vector3(40, 0, 40)) < 12f);
        Assert.Equal(2, Enemies().Length);

        // A hit shows on the hit tank's chassis only.
        Hit(second, "RPG");
        // Both tanks are clones of one prefab; hitting the second must change only its own chassis
        // texture.
        Assert.Same(second.TankDamageTexture, second.GetComponent<MeshRenderer>().sharedMaterial.mainTexture);
        Assert.Same(first.TankSafeTexture, first.GetComponent<MeshRenderer>().sharedMaterial.mainTexture);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void EnemyShootsAimsOrDrivesByItsDistanceToThePlayer()
    {
        Transform target = EnemyScene(Vector3.zero, new Vector3(0, 0, 100));
        TankStateController enemy = Enemy();
        enemy.ShootTimeDelay = 3;
        var physic = enemy.GetComponent<TankPhysicController>();
        // Place sets the player at an offset from the enemy's current position, so each distance
        // is measured from where the tank is at that moment.
        void Place(float x, float z) => target.position = enemy.transform.position + new Vector3(x, 0, z);
        Host.Step();
        Host.Run(1);
        Assert.Equal(1f, physic.Accel);

        // Within 20 it stops, aims and fires every ShootTimeDelay; the muzzle flash lasts 2 s.
        Place(19, 0);
        Host.Run(2.9f);
        Assert.Equal(0f, physic.Accel);
        Assert.Empty(Shells());
        // The first shell comes between 2.9 and 3.2 s, matching ShootTimeDelay 3. It starts at
        // ShootPos with a flash clone, and the turret faces the player along +x.
        Host.Run(0.3f);
        GameObject shell = Assert.Single(Shells());
        Near(enemy.ShootPos.transform.position, shell.transform.position);
        Assert.NotNull(GameObject.Find("Flash(Clone)"));
        Assert.True(Vector3.Dot(enemy.Turret.transform.forward, Vector3.right) > 0.99f);
        // The flash is gone after 2 s, and the next shell comes 3 s after the first.
        Host.Run(2);
        Assert.Null(GameObject.Find("Flash(Clone)"));
        Assert.Single(Shells());
        Host.Run(1);
        Assert.Equal(2, Shells().Length);

        // Within 40 it only aims; from 40 to 50 it neither aims nor drives; beyond 50 it drives.
        Place(0, -21);
        // At 21 units behind, no shell is fired in 3 s, but the turret turns to face back.
        Host.Run(3);
        Assert.Equal(2, Shells().Length);
        Assert.True(Vector3.Dot(enemy.Turret.transform.forward, Vector3.back) > 0.99f);
        // At 41 units to the left the turret keeps facing back. At 49 the throttle stays zero; at
        // 51 it returns to 1 and the tank moves on along route 1.
        Place(-41, 0);
        Host.Run(1);
        Assert.True(Vector3.Dot(enemy.Turret.transform.forward, Vector3.back) > 0.99f);
        float z = enemy.transform.position.z;
        Place(0, -49);
        Host.Run(1);
        Assert.Equal(0f, physic.Accel);
        Place(0, -51);
        Host.Run(1);
        Assert.Equal(1f, physic.Accel);
        Assert.True(enemy.transform.position.z > z + 0.5f);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void RpgHitsDamageTheTankAndItsHealthBarAndRepairReturnsItToTheRouteOnce()
    {
        Transform target = EnemyScene(Vector3.zero, new Vector3(0, 0, 200));
        Camera camera = Camera.main;
        // A second object also holds a child named Tank Canvas, to check that hiding the damaged
        // tank's canvas leaves this one active.
        GameObject otherCanvas = TestScene.Child(new GameObject("Other Tank"), "Tank Canvas");
        TankStateController enemy = Enemy();
        var physic = enemy.GetComponent<TankPhysicController>();
        var health = enemy.GetComponent<TankHealthController>();
        GameObject canvas = enemy.transform.Find("Tank Canvas").gameObject;
        Host.Step();
        Assert.Same(enemy.TankSafeTexture, enemy.TankChassisMaterial.mainTexture);
        Host.Run(1);

        // A Tank-tagged shot does nothing. An RPG halves health (MaximumHealth 2), stops the tank,
        // swaps in the damage texture and shows smoke, and the canvas turns toward the camera.
        Hit(enemy, "Tank");
        Assert.False(enemy.damage);
        Hit(enemy, "RPG");
        Assert.True(enemy.damage);
        Assert.Equal(0.5f, health.HealthBar.fillAmount);
        Assert.Equal(0f, physic.Accel);
        Assert.Same(enemy.TankDamageTexture, enemy.TankChassisMaterial.mainTexture);
        Assert.True(enemy.DamageSmokeParticle.activeSelf);
        Assert.True(Vector3.Dot(canvas.transform.forward, (camera.transform.position - canvas.transform.position).normalized) > 0.99f);

        // Damaged, it neither aims nor shoots at a player in range.
        Quaternion turret = enemy.Turret.transform.rotation;
        // A player 10 units away would be in firing range, yet over 3 s the damaged tank neither
        // fires nor turns its turret. The player is then moved far away.
        target.position = enemy.transform.position + new Vector3(10, 0, 0);
        Host.Run(3);
        Assert.Empty(Shells());
        Assert.Equal(turret, enemy.Turret.transform.rotation);
        target.position = new Vector3(0, 0, -500);

        // A second RPG sets IsDamage and hides only this tank's canvas; a third leaves
        // CurrentHealth at zero.
        Hit(enemy, "RPG");
        Host.Step();
        Assert.True(health.IsDamage);
        Assert.False(canvas.activeSelf);
        Assert.True(otherCanvas.activeSelf);
        Hit(enemy, "RPG");
        Assert.Equal(0f, health.CurrentHealth);

        // Clearing damage by hand stands for the repair. Within two steps the safe texture
        // returns, the smoke hides and the tank is back at the route start; within 2 s it drives
        // again.
        enemy.damage = false;
        Host.Step(2);
        Assert.Same(enemy.TankSafeTexture, enemy.TankChassisMaterial.mainTexture);
        Assert.False(enemy.DamageSmokeParticle.activeSelf);
        Assert.True(enemy.transform.position.magnitude < 1f);
        Host.Run(2);
        Assert.Equal(1f, physic.Accel);
        Assert.True(enemy.transform.position.z > 2f);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ExplosionPushesBodiesWithinItsRadiusAndRemovesTheWreckAfterFiveSeconds()
    {
        TestScene.Open();
        // Two bodies sit 5 and 20 units from an explosion of radius 10. The near one gets a
        // velocity of 50 along x in one step, the far one none, and the source's trigger sphere
        // takes the Radius value.
        var near = TestScene.Body<SphereCollider>(new GameObject("Near")).attachedRigidbody;
        near.transform.position = new Vector3(5, 0, 0);
        var far = TestScene.Body<SphereCollider>(new GameObject("Far")).attachedRigidbody;
        far.transform.position = new Vector3(20, 0, 0);
        var source = TestScene.Add<TankExplosionSource>("Explosion");
        source.gameObject.AddComponent<SphereCollider>().isTrigger = true;
        source.Power = 100;
        source.Radius = 10;
        source.ForceModel = ForceMode.Impulse;
        source.TankDestroyObject = new GameObject("Wreck");
        Host.Step();
        Assert.Equal(50f, near.velocity.x, 3);
        Assert.Equal(Vector3.zero, far.velocity);
        Assert.Equal(10f, source.SphereColliderComponent.radius);
        // The wreck is still there at 4.8 s and gone by 5.1 s.
        Host.Run(4.8f);
        Assert.NotNull(GameObject.Find("Wreck"));
        Host.Run(0.3f);
        Assert.Null(GameObject.Find("Wreck"));
        Assert.Empty(Host.Exceptions);
    }

    // ---- Scene helpers ----

    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.01f, $"{expected} != {actual}");

    /// <summary>
    /// Counts fired shells by the Shell tag that both the player and the enemy bullet prefabs
    /// carry.
    /// </summary>
    static GameObject[] Shells() => GameObject.FindGameObjectsWithTag("Shell");

    static TankStateController[] Enemies() => Object.FindObjectsOfType<TankStateController>();

    static void Drag(TouchJoystick stick, float x, float y)
    {
        stick.OnPointerDown(new PointerEventData(null));
        // The drag position is the handle range times (x, y), so unit inputs mean full deflection
        // on that axis.
        stick.OnDrag(new PointerEventData(null) { position = new Vector2(x, y) * stick.handleRange });
    }

    /// <summary>A projectile with the tag touching the tank for one frame (a trigger unless it is a rocket at an enemy).</summary>
    static void Hit(Component tank, string tag)
    {
        var shot = TestScene.Add<SphereCollider>("Shot", tag);
        shot.isTrigger = tank.GetComponent<TankStateController>() == null;
        if (!shot.isTrigger) shot.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        shot.transform.position = tank.transform.position;
        // The shot stays for two steps, is destroyed, and one more step passes before the caller
        // continues.
        Host.Step(2);
        Object.Destroy(shot.gameObject);
        Host.Step();
    }

    /// <summary>
    /// Instances take their names from these prefabs, as in Tank Exploded(Clone) and Flash(Clone),
    /// which the tests look up by name.
    /// </summary>
    static GameObject Prefab(string name, string tag = "Untagged") => Host.Prefab(new GameObject(name) { tag = tag });

    /// <summary>A level with route 1, the main camera and a far player; returns the player.</summary>
    static Transform EnemyScene(params Vector3[] route)
    {
        TestScene.Open();
        Route(1, route);
        // The player sits 500 units behind, far beyond the 50-unit range, so enemies simply drive
        // their route.
        TestScene.MainCamera(new Vector3(0, 3, -30));
        var player = new GameObject("Player") { tag = "Player" };
        player.transform.position = new Vector3(0, 0, -500);
        return player.transform;
    }

    static void Route(int id, params Vector3[] points)
    {
        // The group's tag carries the route id. The group sits at the first point, and each later
        // point becomes a Waypoint child at its offset from that first point.
        var group = new GameObject("Route " + id) { tag = "Waypoint Group " + id };
        group.transform.position = points[0];
        foreach (Vector3 point in points.Skip(1)) TestScene.Child(group, "Waypoint", point - points[0]);
    }

    /// <summary>A tank body on two wheel colliders, with a turret and barrel, driven by TankPhysicController.</summary>
    static GameObject Hull(string name, string tag, float mass)
    {
        var tank = new GameObject(name) { tag = tag };
        // The body is a 3 by 2 by 5 box with one wheel collider per side, 1.5 units out and 1
        // down.
        TestScene.Body<BoxCollider>(tank).size = new Vector3(3, 2, 5);
        tank.GetComponent<Rigidbody>().mass = mass;
        tank.AddComponent<AudioSource>();
        var physic = tank.AddComponent<TankPhysicController>();
        physic.Turret = TestScene.Child(tank, "Turret", Vector3.up).transform;
        physic.Barrel = TestScene.Child(physic.Turret.gameObject, "Barrel", Vector3.forward).transform;
        physic.LeftWheelColliders = new[] { TestScene.Child(tank, "Wheel", new Vector3(-1.5f, -1, 0)).AddComponent<WheelCollider>() };
        physic.RightWheelColliders = new[] { TestScene.Child(tank, "Wheel", new Vector3(1.5f, -1, 0)).AddComponent<WheelCollider>() };
        physic.LeftWheels = new[] { TestScene.Child(tank, "Left Wheel").transform };
        physic.RightWheels = new[] { TestScene.Child(tank, "Right Wheel").transform };
        // The Tourge wheel and track dummy arrays stay empty, and one clip serves for both the
        // move and idle sounds.
        physic.LeftTourgeWheels = physic.RightTourgeWheels = physic.LeftTrackDummies = physic.RightTrackDummies = new Transform[0];
        physic.LeftTrack = TestScene.Child(tank, "Left Track").AddComponent<MeshRenderer>();
        physic.RightTrack = TestScene.Child(tank, "Right Track").AddComponent<MeshRenderer>();
        physic.TankMoveSound = physic.TankIdleSound = TestScene.Clip();
        return tank;
    }

    /// <summary>The player's tank scene: game, HUD, joysticks, the tank and the camera rig with the main camera.</summary>
    static TankPlayerController Player(float mass = 1000)
    {
        TestScene.Game();
        TestScene.Add<Image>("Cross Hair");
        TestScene.Add<Image>("Reload Progressbar");
        new GameObject("Shoot Button");
        TestScene.Add<LeftJoystick>("Left Joystick");
        TestScene.Add<RightJoystick>("Right Joystick");
        GameObject tank = Hull("Player Tank", "Player", mass);
        var input = tank.AddComponent<TankUserInput>();
        // reloadTime 2 sets the reload timings that the aiming and shooting tests check.
        input.reloadTime = 2;
        input.uiElenents = new GameObject[0];
        var player = tank.AddComponent<TankPlayerController>();
        player.Turret = tank.transform.Find("Turret").gameObject;
        // Barrel, shoot position and look point are all the same barrel object.
        player.Barrel = player.ShootPos = player.LookPoint = tank.transform.Find("Turret/Barrel").gameObject;
        player.TankBulletPrefab = Prefab("Shell", "Shell");
        // The exploded prefab is named Tank Exploded and tagged Player; the game-over test finds
        // its clone by that name.
        player.TankExplodedPrefab = Prefab("Tank Exploded", "Player");
        player.HealthBar = TestScene.Add<Image>("Damage Bar");
        // The damage bar starts empty and fills as the player is hit.
        player.HealthBar.fillAmount = 0;
        TestScene.Particles(tank);
        var rig = TestScene.Add<TankCamera>("Tank Camera");
        rig.rotationDamping = rig.heightDamping = 2;
        // Tagging the rig's child camera MainCamera makes it Camera.main.
        TestScene.Child(rig.gameObject, "Main Camera").AddComponent<Camera>().tag = "MainCamera";
        return player;
    }

    /// <summary>An enemy tank on route 1 with its health canvas, smoke, textures and prefabs.</summary>
    static TankStateController Enemy()
    {
        GameObject tank = Hull("Enemy Tank", "Tank", 20);
        // The enemy is a light body with drag 2 and a MaxSpeed of 100.
        tank.GetComponent<Rigidbody>().drag = 2;
        tank.GetComponent<TankPhysicController>().MaxSpeed = 100;
        var state = tank.AddComponent<TankStateController>();
        state.Turret = tank.transform.Find("Turret").gameObject;
        state.Barrel = state.ShootPos = tank.transform.Find("Turret/Barrel").gameObject;
        state.TankBulletPrefab = Prefab("Shell", "Shell");
        state.ShootExplosion = Prefab("Flash");
        state.TankExplodedPrefab = Prefab("Wreck");
        state.CanMove = true;
        // Waypoints starts empty; these tests set up routes only through the tagged waypoint
        // groups.
        state.Waypoints = new Transform[0];
        state.TankSafeTexture = new Texture2D(1, 1);
        state.TankDamageTexture = new Texture2D(1, 1);
        state.DamageSmokeParticle = TestScene.Child(tank, "Smoke");
        state.DamageSmokeParticle.SetActive(false);
        // The chassis material is also the MeshRenderer's shared material, so a texture swap on it
        // shows on the renderer.
        state.TankChassisMaterial = new Material(Shader.Find("Standard"));
        tank.AddComponent<MeshRenderer>().sharedMaterial = state.TankChassisMaterial;
        // MaximumHealth 2 makes one RPG hit halve the health bar.
        tank.AddComponent<TankHealthController>().MaximumHealth = 2;
        // The health canvas sits 3 units above the hull, with the bar image nested under HealthBG.
        GameObject canvas = TestScene.Child(tank, "Tank Canvas", new Vector3(0, 3, 0));
        canvas.AddComponent<TankHealthFaceCamera>();
        TestScene.Child(TestScene.Child(canvas, "HealthBG"), "HealthBar").AddComponent<Image>();
        return state;
    }
}
