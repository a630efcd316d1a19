/*
 * Drives traffic cars, fighter flyovers and the follow, collision, point, end and cut-scene
 * cameras on a fresh engine, checking positions, flags, audio and scene loads. Each test starts
 * from TestScene.Open, builds its objects in code, then advances time with Host.Step, Host.Run or
 * Host.RunUntil before asserting. Most tests take one Step after setup before placing movers or
 * changing inputs. The helpers at the end share one layout: Zone puts Target at child 0 and
 * SpawnPos at child 1, and Mover places a tagged, gravity-free body where it overlaps a trigger.
 * Where a run must stay free of errors, the test ends by requiring Host.Exceptions to be empty.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TrafficCameraTests
{
    // ---- Traffic

    [Fact]
    public void TrafficCarJumpsToTheSpawnAndDrivesOntoTheTargetWhenAVehicleEnters()
    {
        // Traffic opens the scene, enters a vehicle and steps twice, so by now the car has jumped
        // from x 100 to the spawn; only its z may differ from the spawn's.
        var (car, manager, spawn, vehicle) = Traffic("Level 01");
        float offset = car.transform.position.z - spawn.z;
        // While it waits, the car's collider is a trigger; it turns solid only after landing on
        // the target.
        Assert.True(car.isTrigger);
        Near(new Vector3(spawn.x, spawn.y, car.transform.position.z), car.transform.position);
        // The z offset must be a whole number from -5 to 4; for example, -3 puts the car at
        // spawn.z - 3.
        Assert.InRange(offset, -5f, 4f);
        Assert.Equal(Mathf.Round(offset), offset);

        // A vehicle leaving before the car lands does not stop the drive.
        manager.speed = 40f;
        // At speed 40, the run from about z -20 to the target at z 100, some 120 units, takes
        // about three seconds, inside the five-second limit.
        vehicle.transform.position = new Vector3(0f, 0f, -50f);
        Transform target = manager.transform.GetChild(0);
        // The car must land exactly on child 0, the Target; one more step then turns its collider
        // solid.
        Assert.True(Host.RunUntil(() => car.transform.position == target.position, 5f));
        Host.Step();
        Assert.False(car.isTrigger);

        // In Level 002 the offset is fixed: the car stands exactly 12 units below the spawn's z,
        // to three decimals.
        Assert.Equal(spawn.z - 12f, Traffic("Level 002").car.transform.position.z, 3);
    }

    [Fact]
    public void PlayerHittingATrafficCarExplodesItAndLosesTheGame()
    {
        TestScene.Open();
        GameController game = TestScene.Game();
        // The test expects the car's AudioSource to carry this EffectVolume after one step.
        Object.FindObjectOfType<GlobalController>().EffectVolume = 0.3f;
        GameObject explosion = Explosion();
        CarSimpleAIHealth car = TrafficCar(new Vector3(5f, 0f, 5f), explosion);
        Host.Step();
        Assert.Equal(0.3f, car.GetComponent<AudioSource>().volume);

        // A Player body dropped on the car: within three steps the game is lost with index 5, the
        // car is destroyed and one explosion clone stands at the car's old spot.
        Mover("Player", car.transform.position);
        Host.Step(3);
        Assert.True(game.gameOver);
        Assert.Equal(5, game.gameOverIndex);
        Assert.True(car == null);
        Near(new Vector3(5f, 0f, 5f), GameObject.Find("Explosion(Clone)").transform.position);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void RocketsExplodeTrafficWithoutALossAndLaterPlayerHitsKeepTheEarlierLoss()
    {
        TestScene.Open();
        GameController game = TestScene.Game();
        GameObject explosion = Explosion();
        CarSimpleAIHealth first = TrafficCar(new Vector3(20f, 0f, 0f), explosion);
        CarSimpleAIHealth second = TrafficCar(new Vector3(40f, 0f, 0f), explosion);
        CarSimpleAIHealth third = TrafficCar(new Vector3(60f, 0f, 0f), explosion);
        Host.Step();

        // An RPG explodes the first car without losing the game; exactly one ParticleSystem, the
        // explosion clone, is then active.
        Mover("RPG", first.transform.position);
        Host.Step(3);
        Assert.True(first == null);
        Assert.Single(Object.FindObjectsOfType<ParticleSystem>());
        Assert.False(game.gameOver);

        // The game is marked lost with index 3 before the next hits, so no later hit may change
        // that index.
        game.gameOver = true;
        game.gameOverIndex = 3;
        // In the same frames a Player hits the second car and an RPG hits the third. Only the
        // second explodes, raising the particle count to 2, and the RPG leaves the third car
        // standing once the game is over.
        Mover("Player", second.transform.position);
        Mover("RPG", third.transform.position);
        Host.Step(3);
        Assert.True(second == null);
        Assert.True(third != null);
        Assert.Equal(2, Object.FindObjectsOfType<ParticleSystem>().Length);
        Assert.Equal(3, game.gameOverIndex);
    }

    [Fact]
    public void ExplosionsShiftByWholeUnitsBelowMaxRangeAndPushBodiesInTheirRadius()
    {
        TestScene.Open();
        // Thirty spots share MinRange -3 and MaxRange 3 at y 5, giving sixty x and z offsets to
        // sample.
        var spots = Enumerable.Range(0, 30).Select(i =>
        {
            var spot = TestScene.Add<CarExplosionPosition>("Spot");
            spot.MinRange = -3;
            spot.MaxRange = 3;
            spot.transform.position = new Vector3(0f, 5f, 0f);
            return spot.transform;
        }).ToList();
        // The blast sits at the origin on a SphereCollider; impulse mode with zero upward lift
        // keeps its push along x only.
        var blast = TestScene.Add<SphereCollider>("Blast").gameObject.AddComponent<CarPhysicExplosion>();
        blast.ForceModel = ForceMode.Impulse;
        blast.UpWard = 0f;
        Rigidbody near = TestScene.Body<SphereCollider>(new GameObject("Near")).attachedRigidbody;
        near.transform.position = new Vector3(2f, 0f, 0f);
        Rigidbody far = TestScene.Body<SphereCollider>(new GameObject("Far")).attachedRigidbody;
        far.transform.position = new Vector3(9f, 0f, 0f);
        Host.Step();

        var offsets = spots.SelectMany(s => new[] { s.position.x, s.position.z }).ToList();
        // Every offset is a whole number from -3 to 2, so MaxRange itself is never reached, and y
        // stays at 5.
        Assert.All(offsets, x => { Assert.InRange(x, -3f, 2f); Assert.Equal(Mathf.Round(x), x); });
        // With sixty draws over six values, the test counts on -3 turning up at least once.
        Assert.Contains(-3f, offsets);
        Assert.All(spots, s => Assert.Equal(5f, s.position.y));
        Assert.Equal(5f, blast.GetComponent<SphereCollider>().radius);
        // The near body at x 2 lies inside the expected five-unit radius and must move at (6,0,0).
        // The far body at x 9 lies outside it and stays still.
        Near(new Vector3(6f, 0f, 0f), near.velocity);
        Assert.Equal(Vector3.zero, far.velocity);
    }

    // ---- Fighter flyovers

    [Fact]
    public void FighterSweepsFromTheSpawnToTheTargetWhenThePlayerEntersThenParksBelow()
    {
        TestScene.Open();
        var fighter = new GameObject("Fighter") { tag = "Fighter" }.transform;
        // The fighter's own 30-degree roll must survive the sweep, while its yaw follows the zone.
        fighter.rotation = Quaternion.Euler(0f, 0f, 30f);
        var zone = Zone<FighterAIController>(new Vector3(0f, 50f, 0f));
        // A 90-degree yaw turns the zone's local z into world x, so child 1, SpawnPos at local z
        // -20, sits at world (-20, 50, 0).
        zone.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        Host.Step();
        Vector3 spawn = zone.transform.GetChild(1).position;

        // A Player entering the zone starts the sweep. Two steps later the fighter is at the
        // spawn, off only by a whole z offset from -10 to 9, with euler angles (0, 90, 30).
        Mover("Player", zone.transform.position);
        Host.Step(2);
        float offset = fighter.position.z - spawn.z;
        Assert.InRange(offset, -10f, 9f);
        Assert.Equal(Mathf.Round(offset), offset);
        Near(new Vector3(0f, 90f, 30f), fighter.eulerAngles);

        // At speed 100 the fighter must reach its parking spot, 500 units straight below the zone,
        // within three seconds and still be there thirty steps later.
        zone.speed = 100f;
        Vector3 parked = zone.transform.position - new Vector3(0f, 500f, 0f);
        Assert.True(Host.RunUntil(() => fighter.position == parked, 3f));
        Host.Step(30);
        Assert.True(parked == fighter.position);
    }

    [Fact]
    public void ManagedFighterFliesOnlyWhileAVehicleStaysAndIgnoresEntriesAfterGameOver()
    {
        TestScene.Open();
        GameController game = TestScene.Game();
        var fighter = new GameObject("Fighter") { tag = "Fighter" }.transform;
        var zone = Zone<FighterAIManager>(Vector3.zero);
        // Speed 20 makes one second of flight cover 19 to 20 units, which the distance check below
        // relies on.
        zone.speed = 20f;
        Host.Step();
        Vector3 spawn = zone.transform.GetChild(1).position;

        // A Vehicle entering starts the flight; two steps later the fighter is within ten units of
        // the spawn's z.
        GameObject vehicle = Mover("Vehicle", Vector3.zero);
        Host.Step(2);
        Vector3 start = fighter.position;
        Assert.InRange(start.z - spawn.z, -10f, 10f);
        Host.Run(1f);
        Assert.InRange(Vector3.Distance(start, fighter.position), 19f, 20f);
        // Moving the vehicle out halts the fighter: after two steps its position must not change
        // over a full second.
        vehicle.transform.position = new Vector3(0f, 0f, -50f);
        Host.Step(2);
        Vector3 stopped = fighter.position;
        Host.Run(1f);
        Assert.Equal(stopped, fighter.position);

        // Re-entering resumes the flight until the fighter parks 500 units below the zone at the
        // origin.
        vehicle.transform.position = Vector3.zero;
        Vector3 parked = new Vector3(0f, -500f, 0f);
        Assert.True(Host.RunUntil(() => Vector3.Distance(fighter.position, parked) < 1f, 10f));

        // Once game over is set, leaving and re-entering must not start another flight, so the
        // fighter stays parked.
        game.gameOver = true;
        vehicle.transform.position = new Vector3(0f, 0f, -50f);
        Host.Step(2);
        vehicle.transform.position = Vector3.zero;
        Host.Run(1f);
        Assert.True(Vector3.Distance(fighter.position, parked) < 1f);
    }

    // ---- Cameras

    [Fact]
    public void FollowCameraSitsBehindTheTargetAndPullsBackWithSpeed()
    {
        TestScene.Open();
        Rigidbody target = new GameObject("Target").AddComponent<Rigidbody>();
        target.isKinematic = true;
        // Yawed 90 degrees, the target faces +x, so behind it is -x.
        target.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        var follow = TestScene.Add<CameraMovement>("Camera");
        follow.target = target.transform;
        // Damping of 100 makes the camera settle on its goal within a single step.
        follow.rotationDamping = follow.HeightDamping = 100f;
        Host.Step();
        // Standing still, the camera sits 4 units behind the target and 1.5 up, facing it.
        Near(new Vector3(-4f, 1.5f, 0f), follow.transform.position);
        Near((target.transform.position - follow.transform.position).normalized, follow.transform.forward);

        // At 5 units per second, the expected distance behind grows from 4 to 6.
        target.velocity = new Vector3(5f, 0f, 0f);
        Host.Step();
        Near(new Vector3(-6f, 1.5f, 0f), follow.transform.position);
    }

    [Fact]
    public void CollisionCameraPullsInWhenGeometryBlocksAndReturnsWhenClear()
    {
        TestScene.Open();
        // The pivot stands inside the soldier's own capsule, which the line to the camera ignores.
        var pivot = new GameObject("Pivot");
        pivot.AddComponent<CapsuleCollider>();
        // The camera starts 4 units behind the pivot on local z.
        var camera = TestScene.Child(pivot, "Camera", new Vector3(0f, 0f, -4f)).AddComponent<CameraCollision>();
        Host.Run(0.5f);
        Near(new Vector3(0f, 0f, -4f), camera.transform.localPosition);

        var wall = TestScene.Add<BoxCollider>("Wall");
        // A 1-unit-thick wall at z -2.5 spans z -3 to -2, so the camera must come forward to the
        // face at -2.
        wall.size = new Vector3(4f, 4f, 1f);
        wall.transform.position = new Vector3(0f, 0f, -2.5f);
        Host.Run(1.5f);
        Near(new Vector3(0f, 0f, -2f), camera.transform.localPosition);

        // Moved to -0.7, the wall spans -1.2 to -0.2, yet the expected spot is -1. Here the camera
        // stops one unit from the pivot rather than at the wall's face.
        wall.transform.position = new Vector3(0f, 0f, -0.7f);
        Host.Run(1.5f);
        Near(new Vector3(0f, 0f, -1f), camera.transform.localPosition);

        // With the wall inactive, the camera must return to its full 4-unit distance within 1.5
        // seconds.
        wall.gameObject.SetActive(false);
        Host.Run(1.5f);
        Near(new Vector3(0f, 0f, -4f), camera.transform.localPosition);
    }

    [Fact]
    public void PointCameraMovesAtItsSpeedAndStopsOnTheDestination()
    {
        TestScene.Open();
        var mover = TestScene.Add<CameraMoveToPoint>("Camera");
        mover.DestinationPoint = new Vector3(0f, 0f, 10f);
        mover.Speed = 5f;
        // Without StartMove the camera stays at the origin.
        Host.Run(1f);
        Assert.Equal(Vector3.zero, mover.transform.position);
        mover.StartMove = true;
        // At speed 5, one second covers half of the 10-unit way; 1.1 seconds more must land it
        // exactly on the destination and clear StartMove.
        Host.Run(1f);
        Assert.Equal(5f, mover.transform.position.z, 1);
        Host.Run(1.1f);
        Assert.True(mover.DestinationPoint == mover.transform.position);
        Assert.False(mover.StartMove);
    }

    [Fact]
    public void EndCamerasCircleThePlayerAndTheGameOverCameraShakesTheMainCamera()
    {
        TestScene.Open();
        // The main camera starts at (0,10,0), so the game-over shake shows as a change of that
        // position and its end as a return to it.
        Camera main = TestScene.MainCamera(new Vector3(0f, 10f, 0f));
        Vector3 player = new Vector3(10f, 0f, 10f), look = new Vector3(0f, 1f, 0f);
        new GameObject("Player") { tag = "Player" }.transform.position = player;
        // Both end cameras are expected to start at the Player plus their base offsets and aim at
        // the Player plus look.
        var over = TestScene.Add<GameOverCamera>("Game Over Camera");
        over.cameraBasePosOffset = new Vector3(0f, 2f, -6f);
        over.cameraTargetPosOffset = look;
        var win = TestScene.Add<GameWinCamera>("Game Win Camera");
        win.cameraBasePosOffset = new Vector3(6f, 2f, 0f);
        win.cameraTargetPosOffset = look;
        Host.Step();
        Near(player + new Vector3(0f, 2f, -6f), over.transform.position, 0.1f);
        Near(player + new Vector3(6f, 2f, 0f), win.transform.position, 0.1f);

        Host.Run(0.3f);
        // By 0.3 seconds in, the shake must have moved the main camera.
        Assert.NotEqual(new Vector3(0f, 10f, 0f), main.transform.position);
        Host.Run(2.7f);
        // 181 frames at 30 degrees per second: the offsets turned a quarter clockwise.
        Near(player + new Vector3(-6f, 2f, 0f), over.transform.position, 0.2f);
        Near(player + new Vector3(0f, 2f, -6f), win.transform.position, 0.2f);
        // The game-over camera still looks at the Player's look point, within two degrees.
        Assert.True(Vector3.Angle(over.transform.forward, player + look - over.transform.position) < 2f);
        // About six seconds after the start, the shake is over and the main camera is back at
        // (0,10,0).
        Host.Run(3f);
        Assert.Equal(new Vector3(0f, 10f, 0f), main.transform.position);
    }

    [Fact]
    public void CameraButtonSwitchesOnReleaseAndWrapsAround()
    {
        TestScene.Open();
        var cameras = new[] { new GameObject("A"), new GameObject("B"), new GameObject("C") };
        // Only camera A starts active.
        cameras[1].SetActive(false);
        cameras[2].SetActive(false);
        var button = TestScene.Add<CameraButton>("Camera Button");
        button.CameraObjects = cameras;
        Host.Step();
        var press = new PointerEventData(null);
        // Pressing alone does not switch, so A stays active.
        button.OnPointerDown(press);
        Assert.True(cameras[0].activeSelf);
        // Each release moves to the next camera, wrapping from C back to A, and exactly one camera
        // is active after each release.
        foreach (int expected in new[] { 1, 2, 0, 1 })
        {
            button.OnPointerUp(press);
            Assert.Equal(expected, System.Array.FindIndex(cameras, c => c.activeSelf));
            Assert.Single(cameras, c => c.activeSelf);
        }
    }

    /// <summary>
    /// The subclass exposes the rig's protected camera and pivot fields, so the test can read what
    /// the rig found.
    /// </summary>
    class Rig : UnityStandardAssets.Cameras.PivotBasedCameraRig
    {
        public Transform Cam => m_Cam;
        public Transform Pivot => m_Pivot;
    }

    [Fact]
    public void PivotRigFindsItsCameraAndThePivotAboveIt()
    {
        TestScene.Open();
        var rig = TestScene.Add<Rig>("Camera Rig");
        GameObject pivot = TestScene.Child(rig.gameObject, "Pivot");
        // The rig has to find the camera two levels down and take its parent, Pivot, as the pivot.
        Camera camera = TestScene.Child(pivot, "Camera").AddComponent<Camera>();
        Host.Step();
        Assert.Same(camera.transform, rig.Cam);
        Assert.Same(pivot.transform, rig.Pivot);
    }

    // ---- Cut scenes and the end

    [Fact]
    public void CutSceneShowsEachCameraForItsTimeThenFadesAndLoadsTheNextScene()
    {
        TestScene.Open("Start Scene");
        var fade = TestScene.Add<Image>("Fade").gameObject.AddComponent<UIFadeIn>();
        fade.FadeInDuration = 2f;
        var cameras = new[] { new GameObject("A"), new GameObject("B"), new GameObject("C") };
        var cut = TestScene.Add<CutSceneCameraController>("Cut Scene");
        cut.cameras = cameras;
        // Times of 1, 2 and 1 seconds put the switches at about t 1, 3 and 4, after which the
        // 2-second fade runs to about t 6.
        cut.cameraActiveTime = new[] { 1f, 2f, 1f };
        cut.sceneToLoad = "Level 01";
        Image image = fade.GetComponent<Image>();
        Host.Step();
        Assert.Equal(new[] { true, false, false }, cameras.Select(c => c.activeSelf));
        // Before the cameras finish, the fade image is fully transparent.
        Assert.Equal(0f, image.color.a);

        Host.Run(1.1f);
        Assert.True(cameras[1].activeSelf);
        Assert.False(cameras[2].activeSelf);
        Host.Run(2f);
        Assert.True(cameras[2].activeSelf);
        Host.Run(2f);
        // At about t 5.1 the fade is halfway, with alpha from 0.4 to 0.6, and the start scene is
        // still active; by t 6.1 Level 01 has loaded.
        Assert.InRange(image.color.a, 0.4f, 0.6f);
        Assert.Equal("Start Scene", SceneManager.GetActiveScene().name);
        Host.Run(1f);
        Assert.Equal("Level 01", SceneManager.GetActiveScene().name);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void FirstEndCameraFollowsTheCarRisesWhenItStopsAndHandsOverAt25Seconds()
    {
        TestScene.Open("End");
        var car = TestScene.Add<CarSimpleAI>("Car");
        AudioSource audio = car.gameObject.AddComponent<AudioSource>();
        // The two waypoints are 4 units apart on z, and at speed 5 the car reaches the second well
        // inside the ten-second limit.
        car.WayPoints = new[] { new GameObject("W1"), new GameObject("W2") };
        car.WayPoints[0].transform.position = new Vector3(0f, 0f, 10f);
        car.WayPoints[1].transform.position = new Vector3(0f, 0f, 14f);
        car.Wheels = new Transform[0];
        car.CarSpeed = 5f;
        car.RotationSpeed = 2f;
        car.DrivingState = true;
        // Long clips keep the sounds going through the test, so the AudioSource's clip shows
        // whether the car is moving or idle.
        car.carMove = TestScene.Clip(60f);
        car.carIdle = TestScene.Clip(60f);
        var cam = TestScene.Add<EndSceneCam1Controller>("Camera 1");
        cam.Target = car.transform;
        cam.PosOffset = new Vector3(0f, 1f, -5f);
        cam.Camera1 = cam.gameObject;
        cam.Camera2 = new GameObject("Camera 2");
        cam.Camera2.SetActive(false);

        Host.Run(1f);
        // After one second the camera sits exactly at the car plus its offset, and the move clip
        // is playing.
        Near(car.transform.position + cam.PosOffset, cam.transform.position);
        Assert.Same(car.carMove, audio.clip);

        // The car must stop within a unit of the last waypoint, switch to the idle clip and end
        // below its set speed of 5.
        Assert.True(Host.RunUntil(() => !car.DrivingState, 10f));
        Assert.True(Vector3.Distance(car.transform.position, car.WayPoints[1].transform.position) < 1f);
        Assert.Same(car.carIdle, audio.clip);
        Assert.True(car.CarSpeed < 5f);
        Host.Run(5f);
        // Five seconds after the stop, the camera has climbed from the offset's height of 1 to
        // between 2 and 3.2.
        Assert.InRange(cam.transform.position.y, 2f, 3.2f);

        // Subtracting Time.time lands at t 24 however long the run took so far. At t 24 the first
        // camera is still on; by 25.1 it has handed over to Camera 2.
        Host.Run(24f - Time.time);
        Assert.True(cam.gameObject.activeSelf);
        Host.Run(1.1f);
        Assert.False(cam.gameObject.activeSelf);
        Assert.True(cam.Camera2.activeSelf);
    }

    [Fact]
    public void SecondEndCameraStartsTheTanksAt20SecondsAndLoadsTheNextSceneAt42()
    {
        TestScene.Open("End");
        var tank = TestScene.Add<TankSimpleAI>("Tank");
        tank.gameObject.AddComponent<AudioSource>().clip = TestScene.Clip(60f);
        // Trends is a bare MeshRenderer whose texture offset the test reads later.
        tank.Trends = new GameObject("Treads").AddComponent<MeshRenderer>();
        tank.Wheels = new Transform[0];
        tank.WayPoints = new[] { new GameObject("W") };
        tank.WayPoints[0].transform.position = new Vector3(0f, 0f, 20f);
        tank.DrivingState = false;
        var cam = TestScene.Add<EndSceneCam2Controller>("Camera 2");
        cam.Targets = new[] { tank.gameObject };

        // Up to t 19.9 the tank must not move; by t 20.9 it is driving.
        Host.Run(19.9f);
        Assert.Equal(Vector3.zero, tank.transform.position);
        Host.Run(1f);
        Assert.True(tank.DrivingState);
        // It drives to its one waypoint at z 20, scrolling the Trends texture more than 20 units
        // along x on the way.
        Assert.True(Host.RunUntil(() => !tank.DrivingState, 10f));
        Assert.True(tank.transform.position.z > 19f);
        Assert.True(tank.Trends.material.mainTextureOffset.x > 20f);
        Assert.Equal("End", SceneManager.GetActiveScene().name);
        // The End scene stays until t 42, and Start Scene 2 has loaded by t 42.1.
        Host.Run(42.1f - Time.time);
        Assert.Equal("Start Scene 2", SceneManager.GetActiveScene().name);
    }

    // ---- helpers

    static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
        => Assert.True(Vector3.Distance(expected, actual) < tolerance, $"expected {expected}, was {actual}");

    /// <summary>A body with the given tag, placed to enter triggers at the given point.</summary>
    static GameObject Mover(string tag, Vector3 at)
    {
        // The name doubles as the tag, so tests can find movers by either.
        var mover = new GameObject(tag) { tag = tag };
        // A gravity-free rigid body with a box collider enters triggers where it is placed and
        // does not fall.
        TestScene.Body<BoxCollider>(mover);
        mover.transform.position = at;
        return mover;
    }

    /// <summary>A trigger zone with child 0 Target 100 ahead and child 1 SpawnPos 20 behind, at speed 0.</summary>
    static T Zone<T>(Vector3 at) where T : MonoBehaviour
    {
        // A 4-unit trigger box; its children are added in a fixed order because tests read Target
        // as child 0 and SpawnPos as child 1.
        var zone = TestScene.Add<BoxCollider>("Zone");
        zone.isTrigger = true;
        zone.size = new Vector3(4f, 4f, 4f);
        zone.transform.position = at;
        TestScene.Child(zone.gameObject, "Target", new Vector3(0f, 0f, 100f));
        TestScene.Child(zone.gameObject, "SpawnPos", new Vector3(0f, 0f, -20f));
        return zone.gameObject.AddComponent<T>();
    }

    /// <summary>The "Car" and its manager in the scene; a vehicle has entered and the car waits at the spawn.</summary>
    static (BoxCollider car, CarSimpleAIManager manager, Vector3 spawn, GameObject vehicle) Traffic(string scene)
    {
        TestScene.Open(scene);
        var car = TestScene.Add<BoxCollider>("Car", "Car");
        // The car starts at x 100, so its jump to the spawn is plain to see.
        car.transform.position = new Vector3(100f, 0f, 0f);
        var manager = Zone<CarSimpleAIManager>(Vector3.zero);
        // One step comes before the vehicle arrives, and two more let the entry take effect.
        Host.Step();
        GameObject vehicle = Mover("Vehicle", Vector3.zero);
        Host.Step(2);
        // The spawn is read after the entry, from child 1 of the zone.
        return (car, manager, manager.transform.GetChild(1).position, vehicle);
    }

    static GameObject Explosion()
    {
        // The prefab carries one ParticleSystem, so counting active ParticleSystems counts
        // explosions in the rocket test.
        var explosion = Host.Prefab(new GameObject("Explosion"));
        explosion.AddComponent<ParticleSystem>();
        return explosion;
    }

    static CarSimpleAIHealth TrafficCar(Vector3 at, GameObject explosion)
    {
        // The AudioSource is added first, and its GameObject becomes the car; the volume test
        // reads that source.
        var car = TestScene.Add<AudioSource>("Traffic Car").gameObject;
        car.transform.position = at;
        // The car's collider is a trigger, which the tests' Player and RPG movers reach.
        car.AddComponent<BoxCollider>().isTrigger = true;
        var health = car.AddComponent<CarSimpleAIHealth>();
        health.ExplodePrefab = explosion;
        return health;
    }
}
