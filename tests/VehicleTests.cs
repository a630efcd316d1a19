/*
 * Exercises enemy cars, tanks, boats, planes and helicopters, the escort car and its rider, the
 * companion and its voice, the older enemy AI, the other player car and the player boat on a fresh
 * engine. Shared builders set each kind up. Route supplies the ordered Waypoint Group 1 path, and
 * Solid drops a static tagged box that stands for ground or a hit. EnemyCar and Airplane open a
 * scene with a GameController, wire the vehicle's effects and clips, step once and call ReSpawn
 * before returning. Tests then advance time and check positions, tags, particles, audio and the
 * GameController's loss and win fields.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Enemy vehicles, the escort and companion, the older enemy AI, the other player car and the player boat.</summary>
public class VehicleTests
{
    static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);

    /// <summary>The route every vehicle looks up: "Waypoint Group 1" with one child per point.</summary>
    static GameObject Route(params Vector3[] points)
    {
        // Each point becomes a child in order, so the first point passed is child 0.
        var group = new GameObject("Route") { tag = "Waypoint Group 1" };
        foreach (Vector3 point in points) TestScene.Child(group, "Waypoint", point);
        return group;
    }

    /// <summary>A static box: the ground, or a projectile at the moment it hits.</summary>
    static GameObject Solid(string tag, Vector3 position, Vector3 size)
    {
        // The box has no rigid body, so it stays where it is put; its tag is what the vehicle
        // under test responds to.
        var solid = new GameObject(tag) { tag = tag };
        solid.transform.position = position;
        solid.AddComponent<BoxCollider>().size = size;
        return solid;
    }

    /// <summary>
    /// FindObjectsOfType sees only active objects, and clones carry the "(Clone)" suffix in their
    /// names.
    /// </summary>
    static int Count(string name) => Object.FindObjectsOfType<Transform>().Count(t => t.name == name);

    /// <summary>An "RPG" hit replaces the vehicle with one wreck, which is removed after the given seconds.</summary>
    static void RocketLeavesAWreckFor(Component vehicle, Vector3 at, float seconds)
    {
        // A unit box tagged RPG at the vehicle's spot. Two steps later the vehicle must be gone
        // with exactly one wreck clone in its place, and that wreck must be gone after the given
        // seconds.
        Solid("RPG", at, Vector3.one);
        Host.Step(2);
        Assert.True(vehicle == null);
        Assert.Equal(1, Count("Wreck(Clone)"));
        Host.Run(seconds);
        Assert.Equal(0, Count("Wreck(Clone)"));
        Assert.Empty(Host.Exceptions);
    }

    /// <summary>
    /// Waits up to 2 seconds for any current line to end, then up to the given seconds for this
    /// clip to be playing; both waits must succeed for a true result.
    /// </summary>
    static bool Says(AudioSource voice, AudioClip clip, float seconds)
        => Host.RunUntil(() => !voice.isPlaying, 2f) && Host.RunUntil(() => voice.clip == clip && voice.isPlaying, seconds);

    /// <summary>An enemy vehicle's rider: it dies through the Animator and fires "Shell"s every 0.5 s.</summary>
    static Animator Rider(GameObject vehicle)
    {
        // The rider is a child of the vehicle; tests reach its weapon with GetComponentInChildren
        // and read its Animator's Death bool.
        GameObject rider = TestScene.Child(vehicle, "Rider");
        rider.AddComponent<EnemyHealthController>();
        var weapon = rider.AddComponent<EnemyWeaponsController>();
        // Shell clones are counted by name to tell whether the rider is still firing.
        weapon.bulletPrefab = Host.Prefab(new GameObject("Shell"));
        weapon.shootPoint = rider.transform;
        weapon.delayBetweenShoot = 0.5f;
        return rider.AddComponent<Animator>();
    }

    /// <summary>An enemy car respawned above a ground box at the start of a 16-unit route.</summary>
    static T EnemyCar<T>(out GameController game) where T : MobileEnemyGroundVehicleController
    {
        TestScene.Open();
        game = TestScene.Game();
        // The ground box is 1 unit thick with its top at y 0 and runs from z -12 to 28, under the
        // whole route.
        Solid("Ground", V(0, -0.5f, 8), V(10, 1, 40));
        // Three points at y 1, 8 apart, make a 16-unit route from z 0 to z 16.
        Route(V(0, 1, 0), V(0, 1, 8), V(0, 1, 16));
        var car = TestScene.Add<T>("Enemy Car", "Enemy");
        car.gameObject.AddComponent<BoxCollider>();
        car.gameObject.AddComponent<MeshRenderer>();
        car.wheels = new Transform[0];
        car.moveSpeed = 20;
        car.carExplosionSmock = TestScene.Particles(car.gameObject);
        car.carExplosionFire = TestScene.Particles(car.gameObject);
        car.idleAudioClip = TestScene.Clip();
        car.moveAudioClip = TestScene.Clip();
        car.carExplodedTexture = new Texture2D(1, 1);
        // With this flag set, reaching the route end loses the game.
        car.gameOverIfReachEndOfWay = true;
        Rider(car.gameObject);
        // ReSpawn comes after one step; the tank test shows it puts the vehicle back at the first
        // point, (0,1,0).
        Host.Step();
        car.ReSpawn();
        return car;
    }

    /// <summary>An enemy plane respawned on its route near the player, dropping AirplaneBullets tagged "Helicopter Bullet".</summary>
    static T Airplane<T>(int gameMode, params Vector3[] route) where T : MobileEnemyAircraftController
    {
        TestScene.Open();
        TestScene.Game(gameMode);
        TestScene.MainCamera();
        // The Player stands at (0,10,60), on the planes' path.
        new GameObject("Player") { tag = "Player" }.transform.position = V(0, 10, 60);
        Route(route);
        var plane = TestScene.Add<T>("Airplane", "Enemy");
        plane.gameObject.AddComponent<SphereCollider>();
        plane.airplaneID = 1;
        plane.damagable = true;
        plane.airplaneMesh = plane.gameObject.AddComponent<MeshRenderer>();
        plane.damagedSmokeParticle = TestScene.Particles(plane.gameObject);
        plane.damagedExplotionParticle = TestScene.Particles(plane.gameObject);
        // The launchers sit 2 units to either side and 3 below, so bomb checks look for an x of
        // plus or minus 2.
        plane.rightRocketLauncher = TestScene.Child(plane.gameObject, "Right", V(2, -3, 0)).transform;
        plane.leftRocketLauncher = TestScene.Child(plane.gameObject, "Left", V(-2, -3, 0)).transform;
        var bomb = new GameObject("Bomb") { tag = "Helicopter Bullet" }.AddComponent<AirplaneBullet>();
        bomb.gameObject.AddComponent<MeshRenderer>();
        // GetComponent here expects AirplaneBullet to bring a SphereCollider of its own; the
        // helicopter test also reads a CapsuleCollider.
        bomb.GetComponent<SphereCollider>().isTrigger = true;
        bomb.bulletExplosionParticle = TestScene.Particles(bomb.gameObject);
        // The bomb is fully set up, with trigger and particle, before it becomes the plane's
        // prefab.
        plane.airplaneBullet = Host.Prefab(bomb.gameObject);
        Host.Step();
        plane.ReSpawn();
        return plane;
    }

    /// <summary>
    /// The tests assert this list is empty before the first drop, so the prefab itself must not
    /// show up in it.
    /// </summary>
    static AirplaneBullet[] Bombs => Object.FindObjectsOfType<AirplaneBullet>();

    [Fact]
    public void EnemyCarLandsDrivesItsRouteFiringAndEscapesAtTheEnd()
    {
        var car = EnemyCar<MobileEnemyCarController>(out GameController game);
        Transform t = car.transform;
        // Three steps after the respawn, the car has dropped below y 1 onto the ground at the
        // route's first point, z 0.
        Host.Step(3);
        Assert.True(t.position.y < 1f);
        Assert.Equal(0f, t.position.z);

        // At speed 20 the 16-unit route ends well within three seconds, losing the game with index
        // 3.
        Assert.True(Host.RunUntil(() => game.gameOver, 3f));
        Assert.Equal(3, game.gameOverIndex);
        Assert.Equal(car.idleAudioClip, car.GetComponent<AudioSource>().clip);
        // The car stops near z 16 on the idle clip and holds still for half a second, while the
        // rider has fired at least two Shells.
        float z = t.position.z;
        Assert.InRange(z, 14.5f, 16.5f);
        Host.Run(0.5f);
        Assert.Equal(z, t.position.z);
        Assert.True(Count("Shell(Clone)") >= 2);
        Assert.Empty(Host.Exceptions);

        // A loss raised earlier (the escort killed) keeps its index.
        car = EnemyCar<MobileEnemyCarController>(out game);
        // The index is set directly; the car then runs until its idle clip shows it reached the
        // end, and the index is checked again.
        game.gameOver = true;
        game.gameOverIndex = 2;
        Assert.True(Host.RunUntil(() => car.GetComponent<AudioSource>().clip == car.idleAudioClip, 5f));
        Assert.Equal(2, game.gameOverIndex);
    }

    [Fact]
    public void EnemyTankHitExplodesKillsItsRiderAndRespawnsOnTheRoute()
    {
        var tank = EnemyCar<MobileEnemyTankController>(out _);
        var weapon = tank.GetComponentInChildren<EnemyWeaponsController>();
        var rider = weapon.GetComponent<Animator>();
        // After 0.6 seconds the tank has left the first point.
        Host.Run(0.6f);
        Assert.True(tank.transform.position.z > 1f);

        // A Tank Bullet box at the tank's spot is destroyed after the hit, so it cannot hit again
        // after the respawn.
        GameObject shell = Solid("Tank Bullet", tank.transform.position, Vector3.one);
        Host.Step(2);
        Object.Destroy(shell);
        // The hit sets exploded and the Exploded tag, kills the rider, stops its targeting, starts
        // smoke and fire, swaps in the exploded texture and throws the tank above y 2.
        Assert.True(tank.exploded);
        Assert.Equal("Exploded", tank.tag);
        Assert.True(rider.GetBool("Death"));
        Assert.False(weapon.TargetDetected);
        Assert.True(tank.carExplosionSmock.isPlaying && tank.carExplosionFire.isPlaying);
        Assert.Equal(tank.carExplodedTexture, tank.GetComponent<MeshRenderer>().material.mainTexture);
        Assert.True(tank.transform.position.y > 2f);
        int shells = Count("Shell(Clone)");
        // No new Shells for 1.5 seconds shows that the dead rider stopped firing.
        Host.Run(1.5f);
        Assert.Equal(shells, Count("Shell(Clone)"));

        // ReSpawn must undo all of it: first route point, Enemy tag, rider alive, fire stopped.
        // The rider also fires again within a second.
        tank.ReSpawn();
        Assert.Equal(V(0, 1, 0), tank.transform.position);
        Assert.Equal("Enemy", tank.tag);
        Assert.False(tank.exploded || rider.GetBool("Death") || tank.carExplosionFire.isPlaying);
        Host.Run(1f);
        Assert.True(Count("Shell(Clone)") > shells);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void EnemyBoatStopsAtItsRouteEndEscapingAndSinksWhenHit()
    {
        TestScene.Open();
        GameController game = TestScene.Game();
        // The test retags the route Waypoint Group 2 for this boat with boatID 2; the route ends
        // at (10,0,10).
        Route(V(0, 0, 0), V(0, 0, 10), V(10, 0, 10)).tag = "Waypoint Group 2";
        var boat = TestScene.Add<MobileEnemyBoatController>("Enemy Boat", "Enemy");
        boat.boatID = 2;
        var engine = boat.gameObject.AddComponent<AudioSource>();
        // A gravity-free body with a box collider gives the RPG Bullet box something to hit.
        TestScene.Body<BoxCollider>(boat.gameObject);
        boat.BoatWaterTrail = TestScene.Particles(boat.gameObject);
        boat.boatExplosionSmock = TestScene.Particles(boat.gameObject);
        boat.boatExplosionWaterEffect = TestScene.Particles(boat.gameObject);
        boat.boatMeshRenderers = new MeshRenderer[0];
        boat.EngineSound = TestScene.Clip(60);
        boat.moveSpeed = 20;
        boat.gameOverIfReachEndOfWay = true;
        Animator rider = Rider(boat.gameObject);
        Host.Step();
        boat.ReSpawn();

        // Reaching the route end loses with index 3, and two steps later the water trail is off.
        Assert.True(Host.RunUntil(() => game.gameOver, 5f));
        Assert.Equal(3, game.gameOverIndex);
        Host.Step(2);
        Assert.False(boat.BoatWaterTrail.isPlaying);
        Vector3 end = boat.transform.position;
        // The boat stops near x 10, the last point, and does not drift over the next half second.
        Assert.InRange(end.x, 8.5f, 10.5f);
        Host.Run(0.5f);
        Assert.Equal(end, boat.transform.position);

        Solid("RPG Bullet", end, Vector3.one);
        Host.Step(2);
        // The hit explodes the boat, kills the rider, starts the smoke and silences the engine;
        // within half a second the boat sinks below y -0.3.
        Assert.True(boat.exploded && rider.GetBool("Death") && boat.boatExplosionSmock.isPlaying);
        Assert.False(engine.isPlaying);
        Host.Run(0.5f);
        Assert.True(boat.transform.position.y < -0.3f);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void AirplaneDropsBombsFromItsLaunchersAtTheDifficultysDelay()
    {
        for (int mode = 1; mode <= 3; mode++)
        {
            Airplane<MobileEnemyAirplaneController>(mode, V(0, 10, 0), V(0, 10, 200));
            // The drop delay per game mode is 3 seconds for mode 1, 2 for mode 2 and 1 for mode 3.
            // Each check brackets it from 0.1 seconds before to 0.1 seconds after.
            float delay = 4 - mode;
            Host.Run(delay - 0.1f);
            Assert.Empty(Bombs);
            Host.Run(0.2f);
            // There is exactly one bomb, from a launcher at x plus or minus 2.
            Assert.Equal(2f, Mathf.Abs(Assert.Single(Bombs).transform.position.x), 3);
        }
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void AirplaneEscapesAtItsFirstLapEndAndLoopsBack()
    {
        // A three-point route ends at (30,10,40). With gameOverIfReachEndOfWay set, the first
        // arrival loses with index 3, and the plane then heads back to (0,10,0).
        var plane = Airplane<MobileEnemyAirplaneController>(1, V(0, 10, 0), V(0, 10, 40), V(30, 10, 40));
        plane.gameOverIfReachEndOfWay = true;
        GameController game = Object.FindObjectOfType<GameController>();
        Assert.True(Host.RunUntil(() => game.gameOver, 5f));
        Assert.Equal(3, game.gameOverIndex);
        Assert.True(Vector3.Distance(plane.transform.position, V(30, 10, 40)) < 3f);
        Assert.True(Host.RunUntil(() => Vector3.Distance(plane.transform.position, V(0, 10, 0)) < 3f, 5f));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void HitAirplaneFallsSmokingOntoTheGroundAndNeverShoots()
    {
        // Mode 3 drops after 1 second, but the hit at 0.5 seconds comes first, so no bomb may ever
        // appear.
        var plane = Airplane<MobileEnemyAirplaneController>(3, V(0, 10, 0), V(0, 10, 200));
        // A wide ground box with its top at y 0.
        Solid("Ground", V(0, -10, 0), V(2000, 20, 2000));
        Host.Run(0.5f);
        Solid("RPG Bullet", plane.transform.position, Vector3.one);
        Host.Step(2);
        Assert.True(plane.damaged);
        Assert.Equal("Exploded", plane.tag);
        // It falls onto the ground and stays on it.
        Assert.True(Host.RunUntil(() => plane.transform.position.y < 0.6f, 10f));
        // Staying between 0.3 and 3 for sixty steps means the plane rests on the ground rather
        // than sinking through or bouncing off.
        for (int i = 0; i < 60; i++, Host.Step()) Assert.InRange(plane.transform.position.y, 0.3f, 3f);
        Assert.Empty(Bombs);
        Assert.True(plane.damagedSmokeParticle.isPlaying);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void HelicopterBombFallsAndItsBlastHitsTheEscortRider()
    {
        // In mode 3 the helicopter drops its first bomb about 1 second in; the ground's top is at
        // y 0.
        Airplane<MobileEnemyHelicopterController>(3, V(0, 10, 0), V(0, 10, 200));
        Solid("Ground", V(0, -0.5f, 50), V(100, 1, 200));
        // The escort rider stands at (0,1,60), under the Player.
        var rider = TestScene.Add<PlayerHealthController>("Escort Rider");
        rider.transform.position = V(0, 1, 60);
        rider.gameObject.AddComponent<SphereCollider>();
        // The blast lowers the rider's health below 10, to exactly 9, within two seconds; one bomb
        // exists, lying between y 0 and 2 at a launcher's x.
        Assert.True(Host.RunUntil(() => rider.health < 10f, 2f));
        Assert.Equal(9f, rider.health);
        AirplaneBullet bomb = Assert.Single(Bombs);
        Assert.Equal(2f, Mathf.Abs(bomb.transform.position.x), 3);
        Assert.InRange(bomb.transform.position.y, 0f, 2f);
        // On impact the blast sphere has grown to radius 30 and the capsule is off. 0.2 seconds
        // later the sphere is off too, and the bomb is gone within 3 seconds more.
        Assert.Equal(30f, bomb.GetComponent<SphereCollider>().radius);
        Assert.False(bomb.GetComponent<CapsuleCollider>().enabled);
        Assert.True(bomb.bulletExplosionParticle.isPlaying);
        Host.Run(0.2f);
        Assert.False(bomb.GetComponent<SphereCollider>().enabled);
        Host.Run(3f);
        Assert.True(bomb == null);
        Assert.Empty(Host.Exceptions);
    }

    static MobileOtherPlayerCarController Escort()
    {
        var car = TestScene.Add<MobileOtherPlayerCarController>("Escort Car", "Other Player");
        // Gravity is off, so the car keeps its height without ground under it.
        car.gameObject.AddComponent<Rigidbody>().useGravity = false;
        car.gameObject.AddComponent<AudioSource>();
        car.gameObject.AddComponent<MeshRenderer>();
        car.wheels = new Transform[0];
        car.carExplosionSmock = TestScene.Particles(car.gameObject);
        car.carExplodedTexture = new Texture2D(1, 1);
        car.carIdleSound = TestScene.Clip();
        car.moveSpeed = 10;
        return car;
    }

    [Fact]
    public void EscortTurnsBeforeSpeedingUpStopsAtItsRouteEndAndOnTheWin()
    {
        TestScene.Open();
        GameController game = TestScene.Game();
        TestScene.MainCamera();
        var car = Escort();
        car.wayPointsGroup = Route(V(0, 0, 10), V(0, 0, 20));
        Transform t = car.transform;
        // The car faces +x while the route runs along +z; after two steps it has not moved,
        // because it turns before speeding up.
        t.rotation = Quaternion.Euler(0, 90, 0);
        Host.Step(2);
        Assert.True(t.position.magnitude < 0.01f);
        // It stops within a unit and a half of the last point, z 20, and plays its idle sound.
        Assert.True(Host.RunUntil(() => !car.canMove, 10f));
        Assert.InRange(t.position.z, 18.5f, 20.5f);
        Assert.Equal(car.carIdleSound, car.GetComponent<AudioSource>().clip);

        // Repair puts the car back at the origin, and it drives again within a second.
        car.Repair();
        Assert.Equal(Vector3.zero, t.position);
        Host.Run(1f);
        Assert.True(car.canMove && t.position.z > 0.5f);
        // Setting gameWin stops the car within a step: canMove is false and it moves no further.
        game.gameWin = true;
        Host.Step();
        Vector3 stop = t.position;
        Host.Run(0.5f);
        Assert.False(car.canMove);
        Assert.Equal(stop, t.position);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void EscortRiderKilledByEnemyHitsLosesTheGameAndLevel2BlowsUpTheCar()
    {
        TestScene.Open("Level 02");
        GameController game = TestScene.Game();
        new GameObject("Player") { tag = "Player" };
        var car = Escort();
        // The rider is a trigger sphere on the car, starting at health 2.
        var rider = TestScene.Child(car.gameObject, "Rider").AddComponent<PlayerHealthController>();
        rider.gameObject.AddComponent<SphereCollider>().isTrigger = true;
        rider.health = 2;
        TestScene.Add<MobileEnemyTankController>("Enemy Tank");
        TestScene.Add<MobileEnemyAirplaneController>("Enemy Airplane");
        TestScene.Add<Level2AttackController>("Level").WaypointGroups = new GameObject[0];
        Host.Step();
        // One box each of Enemy, Tank Bullet and RPG is placed at the rider. The rider must be
        // alive before each hit and dead only after all three, and each box is removed so it
        // cannot hit twice.
        foreach (string tag in new[] { "Enemy", "Tank Bullet", "RPG" })
        {
            Assert.True(rider.alive);
            GameObject shot = Solid(tag, Vector3.zero, Vector3.one);
            Host.Step(2);
            Object.Destroy(shot);
        }
        Assert.False(rider.alive);
        // The rider's death loses with index 2. In Level 02 the next step also blows up the car,
        // with smoke, the exploded texture and an upward velocity.
        Assert.True(game.gameOver);
        Assert.Equal(2, game.gameOverIndex);
        Host.Step();
        Assert.True(car.carExplosionSmock.isPlaying);
        Assert.Equal(car.carExplodedTexture, car.GetComponent<MeshRenderer>().material.mainTexture);
        Assert.True(car.GetComponent<Rigidbody>().velocity.y > 0f);

        // Repair resets the position to the origin, stops the smoke and clears the texture;
        // Explosion can then be called directly to start the smoke again.
        car.transform.position = V(5, 5, 5);
        car.Repair();
        Assert.Equal(Vector3.zero, car.transform.position);
        Assert.False(car.carExplosionSmock.isPlaying);
        Assert.Null(car.GetComponent<MeshRenderer>().material.mainTexture);
        car.Explosion();
        Assert.True(car.carExplosionSmock.isPlaying);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void CompanionAttacksInWavesWarnsWhenFarAndLosesWhenTooFar()
    {
        TestScene.Open();
        GameController game = TestScene.Game();
        var player = new GameObject("Player") { tag = "Player" };
        var animator = TestScene.Add<Animator>("Companion", "Other Player");
        var mate = animator.gameObject.AddComponent<OtherPlayerController>();
        Host.Step();
        Assert.False(mate.attack);
        // The companion attacks only once game.isAttack is set, and mirrors it into the Animator's
        // Attack bool.
        game.isAttack = true;
        Host.Step();
        Assert.True(mate.attack && animator.GetBool("Attack"));

        // At 40 units the game shows message 1 with text. Back at 20, the message is cleared to
        // index 0 with empty text; at 70, the game is lost with index 4. The warning and loss
        // thresholds lie between these distances.
        player.transform.position = V(40, 0, 0);
        Host.Step();
        Assert.Equal(1, game.gameMessageIndex);
        Assert.NotEqual("", TestScene.Message());
        player.transform.position = V(20, 0, 0);
        Host.Step();
        Assert.Equal(0, game.gameMessageIndex);
        Assert.Equal("", TestScene.Message());
        Assert.False(game.gameOver);
        player.transform.position = V(70, 0, 0);
        Host.Step();
        Assert.True(game.gameOver);
        Assert.Equal(4, game.gameOverIndex);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void CompanionSpeaksAtAttackStartKillsMissesAttackEndAndWin()
    {
        TestScene.Open();
        GameController game = TestScene.Game();
        TestScene.MainCamera();
        var voice = TestScene.Add<AudioSource>("Companion Voice");
        var vocal = voice.gameObject.AddComponent<OtherPlayerVocalController>();
        // Five distinct clips, one per kind of line, let the playing clip tell which line was
        // chosen.
        AudioClip[] clips = Enumerable.Range(0, 5).Select(_ => TestScene.Clip()).ToArray();
        vocal.audioSource = voice;
        vocal.startAttackVocalClips = new[] { clips[0] };
        vocal.successVocalClips = new[] { clips[1] };
        vocal.failureVocalClips = new[] { clips[2] };
        vocal.endAttackVocalClips = new[] { clips[3] };
        vocal.winVocalClips = new[] { clips[4] };
        // Starting the attack at the attack point brings the start line within 0.1 seconds.
        game.isAttack = game.enterAttackPoint = true;
        Assert.True(Says(voice, clips[0], 0.1f));
        game.enterAttackPoint = false;
        // A tank explosion brings the success line; a failed shot with the enemy visible brings
        // the failure line.
        game.tankExploded = true;
        Assert.True(Says(voice, clips[1], 3f));
        game.enemyIsVisible = game.bulletShootFail = true;
        Assert.True(Says(voice, clips[2], 3f));
        game.bulletShootFail = game.isAttack = false;
        // The end-attack line comes late: not in the first ten-second window, yet within two
        // seconds after it.
        Assert.False(Says(voice, clips[3], 10f));
        Assert.True(Says(voice, clips[3], 2f));
        Host.Run(1.5f);
        // After a pause, the win line follows within 0.1 seconds of gameWin.
        game.gameWin = true;
        Assert.True(Says(voice, clips[4], 0.1f));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void OlderEnemyCarDrivesOnWheelTorqueBrakesAtItsRouteEndAndBlowsUp()
    {
        TestScene.Open();
        // Two points, 4 units apart on z, starting at z 4.
        Route(V(0, 0, 4), V(0, 0, 8));
        var car = TestScene.Add<EnemyCarController>("Enemy Car");
        var engine = car.gameObject.AddComponent<EnemyCarEngine>();
        TestScene.Body<BoxCollider>(car.gameObject);
        var body = car.GetComponent<Rigidbody>();
        car.gameObject.AddComponent<AudioSource>();
        var wheel = TestScene.Child(car.gameObject, "Wheel").AddComponent<WheelCollider>();
        engine.WheelColliders = new[] { wheel };
        engine.Wheels = new[] { TestScene.Child(car.gameObject, "Wheel Mesh").transform };
        car.CarExplodedPrefabe = Host.Prefab(new GameObject("Wreck"));
        // Placed at x 5, the car is expected at the origin after one step.
        car.transform.position = V(5, 0, 0);
        Host.Step();
        Assert.Equal(Vector3.zero, car.transform.position);
        Host.Run(1f);
        // While driving, the wheel takes motor torque 25, and after a second the body moves at 2
        // to 3.6 units per second.
        Assert.Equal(25f, wheel.motorTorque);
        Assert.InRange(body.velocity.z, 2f, 3.6f);

        // At the route end Accel drops to 0. Two steps later the brake torque is 100 and the car
        // is still, between z 6.5 and 8.
        Assert.True(Host.RunUntil(() => engine.Accel == 0f, 5f));
        Host.Step(2);
        Assert.Equal(100f, wheel.brakeTorque);
        Assert.Equal(0f, body.velocity.magnitude, 3);
        Vector3 end = car.transform.position;
        Assert.InRange(end.z, 6.5f, 8f);

        RocketLeavesAWreckFor(car, end, 10f);
    }

    [Fact]
    public void OlderEnemyBoatSailsItsRouteIdlesAtTheEndAndBlowsUp()
    {
        TestScene.Open();
        Route(V(0, 0, 0), V(0, 0, 30), V(30, 0, 30));
        var boat = TestScene.Add<EnemyBoatController>("Enemy Boat");
        var engine = boat.gameObject.AddComponent<AudioSource>();
        TestScene.Body<BoxCollider>(boat.gameObject);
        var trail = TestScene.Particles(boat.gameObject);
        // Route (0,0,0), (0,0,30), (30,0,30), sailed at speed 10.
        boat.MovementSpeed = 10;
        boat.EngineSound = TestScene.Clip();
        boat.ExplodedPrefabe = Host.Prefab(new GameObject("Wreck"));
        Host.Step(2);
        // While moving, the trail and engine play at pitch 1.2. Once the trail stops at the end,
        // the pitch drops to 0.8 and the boat stands within 10 units of the last point.
        Assert.True(trail.isPlaying && engine.isPlaying);
        Assert.Equal(1.2f, engine.pitch);
        Assert.True(Host.RunUntil(() => !trail.isPlaying, 10f));
        Assert.Equal(0.8f, engine.pitch);
        Vector3 end = boat.transform.position;
        Assert.True(Vector3.Distance(end, V(30, 0, 30)) < 10f);
        Host.Run(0.5f);
        Assert.Equal(end, boat.transform.position);

        // A rocket hit leaves a wreck that is removed within five seconds.
        RocketLeavesAWreckFor(boat, end, 5f);
    }

    [Fact]
    public void OtherPlayerCarDrivesItsRouteOnTheEngineAndExplodesIntoOneWreck()
    {
        TestScene.Open();
        var car = TestScene.Add<OtherPlayerCarController>("Other Car", "Other Player");
        car.gameObject.AddComponent<BoxCollider>();
        var engine = car.gameObject.AddComponent<OtherPlayerCarEngine>();
        // With gravity off and mass 50, the car moves on its wheel torque of 25 and its clip
        // switches to the move sound.
        var body = car.gameObject.AddComponent<Rigidbody>();
        body.useGravity = false;
        body.mass = 50;
        var sound = car.gameObject.AddComponent<AudioSource>();
        var wheel = TestScene.Child(car.gameObject, "Wheel").AddComponent<WheelCollider>();
        engine.WheelColliders = new[] { wheel };
        engine.Wheels = new[] { TestScene.Child(car.gameObject, "Wheel Mesh").transform };
        engine.CarMoveSound = TestScene.Clip();
        engine.CarIdleSound = TestScene.Clip();
        car.wayPointsGroup = Route(V(0, 0, 5), V(3, 0, 10));
        var damage = car.gameObject.AddComponent<OtherPlayerCarDamage>();
        damage.CarExplodedPrefabe = Host.Prefab(new GameObject("Wreck")).transform;
        Host.Run(1f);
        Assert.Equal(25f, wheel.motorTorque);
        Assert.Equal(engine.CarMoveSound, sound.clip);
        Assert.True(car.transform.position.z > 0.2f);

        // When canMove clears, Accel is 0, brake torque is 100 and the idle sound plays, within 2
        // units of the last point.
        Assert.True(Host.RunUntil(() => !car.canMove, 10f));
        Host.Step();
        Assert.Equal(0f, engine.Accel);
        Assert.Equal(100f, wheel.brakeTorque);
        Assert.Equal(engine.CarIdleSound, sound.clip);
        Vector3 end = car.transform.position;
        Assert.True(Vector3.Distance(end, V(3, 0, 10)) < 2f, end.ToString());
        float heading = car.transform.eulerAngles.y;
        // Even while stopped, a small Steer of 0.01 turns the car 20 to 30 degrees in half a
        // second.
        engine.Steer = 0.01f;
        Host.Run(0.5f);
        Assert.InRange(car.transform.eulerAngles.y - heading, 20f, 30f);

        // Two shells in one frame leave one wreck in the car's place.
        Solid("Tank Bullet", end, Vector3.one);
        Solid("Tank Bullet", end, Vector3.one);
        Host.Step(2);
        Assert.True(car == null);
        Assert.Equal(1, Count("Wreck(Clone)"));
        // The single wreck stands within 1.5 units of the car's last spot.
        Assert.True(Vector3.Distance(end, GameObject.Find("Wreck(Clone)").transform.position) < 1.5f);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void PlayerBoatThrottlesSteersAndTrailsWaterOnlyAtSpeed()
    {
        TestScene.Open();
        var hull = TestScene.Add<Animator>("Player Boat", "Player");
        // The driver's Animator sits on Soldier under Bone Body, the path the test builds for it.
        var driver = TestScene.Child(TestScene.Child(hull.gameObject, "Bone Body"), "Soldier").AddComponent<Animator>();
        var trail = TestScene.Child(hull.gameObject, "Boat Water Trail").AddComponent<ParticleSystem>();
        var body = hull.gameObject.AddComponent<Rigidbody>();
        body.useGravity = false;
        var sound = hull.gameObject.AddComponent<AudioSource>();
        var boat = hull.gameObject.AddComponent<BoatController>();
        boat.MoveSpeed = 100;
        boat.RotateSpeed = 10;
        // At full throttle the trail is still off past 3 units per second; the test then waits for
        // more than 11.
        Host.SetAxis("Vertical", 1);
        Assert.True(Host.RunUntil(() => body.velocity.z > 3f, 1f));
        Assert.False(trail.isPlaying);
        Assert.True(Host.RunUntil(() => body.velocity.z > 11f, 1f));
        // Throttle is released and steering goes full right.
        Host.SetAxis("Vertical", 0);
        Host.SetAxis("Horizontal", 1);
        Host.Step(3);
        Assert.True(trail.isPlaying);
        // Three steps later the trail plays and the pitch equals speed divided by 10, so 12 units
        // per second gives 1.2.
        Assert.Equal(body.velocity.magnitude / 10f, sound.pitch, 3);
        Assert.True(body.transform.position.z > 0f && body.angularVelocity.y > 0f);
        // Steering must turn the boat without rolling it, and both Animators receive a steer of 1.
        Assert.Equal(0f, Mathf.DeltaAngle(0f, body.transform.eulerAngles.z), 3);
        Assert.Equal(1f, hull.GetFloat("Boat Object Steer"));
        Assert.Equal(1f, driver.GetFloat("Boat Driver Steer"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void FloaterSettlesAtWaterLevelAndBoatExplosionPushesNearBodiesAway()
    {
        TestScene.Open();
        var hull = TestScene.Add<Floater>("Hull");
        hull.gameObject.AddComponent<Rigidbody>();
        // With floatHeight 2 and bounceDamp 0.5, the hull dropped at y -2 rises and settles within
        // 0.2 of y 0 in eight seconds.
        hull.floatHeight = 2f;
        hull.bounceDamp = 0.5f;
        hull.transform.position = V(0, -2, 0);
        Host.Run(8f);
        Assert.InRange(hull.transform.position.y, -0.2f, 0.2f);

        var crate = TestScene.Body<BoxCollider>(new GameObject("Crate"));
        crate.transform.position = V(22, 0, 0);
        var blast = TestScene.Add<BoatPhysicExplosion>("Blast");
        // A blast at x 20 with power 10 in impulse mode pushes the crate, 2 units away, along +x
        // and upward. The hull at the origin, 20 units off, keeps its level.
        blast.transform.position = V(20, 0, 0);
        blast.Power = 10;
        blast.ForceModel = ForceMode.Impulse;
        Host.Step();
        Vector3 push = crate.attachedRigidbody.velocity;
        Assert.True(push.x > 0f && push.y > 0f);
        // The blast's SphereCollider is expected at radius 5.
        Assert.Equal(5f, blast.GetComponent<SphereCollider>().radius);
        Assert.InRange(hull.transform.position.y, -0.2f, 0.2f);
        Assert.Empty(Host.Exceptions);
    }
}
