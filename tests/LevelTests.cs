/*
 * Builds small levels from scratch and checks attack waves, enemy visibility cones, trigger zones,
 * menu buttons and saved progress. Level() fills the shared fields game, player, plane, mate and
 * groups and returns the enemy, so the wave and cone tests read those fields after calling it.
 * Zone and Mover add trigger boxes and tagged bodies for the trigger tests. Several tests also
 * require Host.Exceptions to stay empty after many frames.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// These are set by Level() or by the trigger tests. xUnit makes a fresh instance for each
    /// test, so values do not carry over between tests.
    /// </summary>
    GameController game;
    Transform player;
    MobileEnemyAirplaneController plane;
    OtherPlayerController mate;
    /// <summary>
    /// Holds one waypoint group per wave position passed to Level, in the same order.
    /// </summary>
    GameObject[] groups;

    /// <summary>
    /// The flags mark which of the three waves bring the airplane back: level 1 on waves 1 and 3,
    /// level 3 on wave 2, level 8 on wave 1 only.
    /// </summary>
    [Theory]
    [InlineData(typeof(Level1AttackController), true, false, true)]
    [InlineData(typeof(Level3AttackController), false, true, false)]
    [InlineData(typeof(Level8AttackController), true, false, false)]
    public void AttackPointStartsWavesThatEndWithTheEnemyAndRespawnTheAirplaneOnListedWaves(System.Type level, bool first, bool second, bool third)
    {
        // Waves start at (0,0,40), (20,0,40) and (0,0,60). The attack point sits 20 behind the
        // player and is only reached when the player is moved onto it.
        Component enemy = Level(level, new Vector3(0, 0, 40), new Vector3(20, 0, 40), new Vector3(0, 0, 60));
        AttackPoint point = Zone<AttackPoint>(Vector3.back * 20);
        // With the player away for five frames, no group is active and no attack has begun.
        Host.Step(5);
        Assert.All(groups, g => Assert.False(g.activeSelf));
        Assert.False(game.isAttack);

        player.position = point.transform.position;
        bool[] respawns = { first, second, third };
        // Each pass keeps the player on the point. The next wave must begin within three frames,
        // with the companion attacking and the enemy moved onto that wave's Start child.
        for (int wave = 0; wave < 3; wave++)
        {
            Host.Step(3);
            Assert.True(game.enterAttackPoint);
            Assert.False(point.gameObject.activeSelf);
            Assert.True(game.isAttack && mate.attack && groups[wave].activeSelf);
            Transform route = groups[wave].transform;
            Assert.True(Vector3.Distance(route.GetChild(0).position, enemy.transform.position) < 0.5f);
            if (enemy is MobileEnemyTankController)
            {
                // The tank comes back upright and drives its route.
                Host.Run(1f);
                // The tank must be within 1 degree of upright and within 8 of Next, which lies 10
                // beyond Start.
                Assert.True(Vector3.Angle(enemy.transform.up, Vector3.up) < 1f);
                Assert.True(Vector3.Distance(route.GetChild(1).position, enemy.transform.position) < 8f);
            }

            // Untagging the airplane means a later Enemy tag shows whether this wave respawned it.
            plane.tag = "Untagged";
            // A sphere tagged RPG Bullet placed on the enemy must end the wave within a second. It
            // is removed before the next wave begins.
            var rocket = TestScene.Add<SphereCollider>("Rocket", "RPG Bullet");
            rocket.transform.position = enemy.transform.position;
            Assert.True(Host.RunUntil(() => !game.isAttack, 1f));
            Object.Destroy(rocket.gameObject);
            // Either enemy type counts as destroyed. The airplane must survive, and the group and
            // companion are released.
            Assert.True(game.tankExploded || game.helicopterExploded);
            Assert.False(game.airplaneExploded || groups[wave].activeSelf || mate.attack);
            Assert.Equal(respawns[wave], plane.CompareTag("Enemy"));
        }
        // Five more frames after the third wave must not start another wave.
        Host.Step(5);
        Assert.False(game.isAttack);
        Assert.Empty(Host.Exceptions);
    }

    [Theory]
    [InlineData(typeof(Level1AttackController), 8f, 12f)]
    [InlineData(typeof(Level3AttackController), 12f, 16f)]
    public void EnemyIsVisibleOnlyWithinTheLevelsCone(System.Type level, float inside, float outside)
    {
        Component enemy = Level(level);
        // The enemy is placed 50 units out at the given angle about y from +z. Level 1 sees it at
        // 8 degrees but not 12, level 3 at 12 but not 16. The negative angle checks the other side
        // of the cone.
        foreach ((float angle, bool visible) in new[] { (inside, true), (outside, false), (-inside, true) })
        {
            enemy.transform.position = Quaternion.Euler(0f, angle, 0f) * Vector3.forward * 50f;
            Host.Step();
            Assert.Equal(visible, game.enemyIsVisible);
        }
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void Level6WavesTakeTheCarsButNotTheTank()
    {
        // Level() places two cars 10 and 20 units to the left beside the tank, and enemyCar must
        // hold exactly those two.
        Level(typeof(Level6AttackController));
        MobileEnemyCarController[] cars = Object.FindObjectOfType<Level6AttackController>().enemyCar;
        Assert.Equal(2, cars.Length);
        Assert.All(cars, car => Assert.IsType<MobileEnemyCarController>(car));
    }

    [Fact]
    public void EndPointWinsOnlyForThePlayer()
    {
        TestScene.Open("Trigger Test");
        game = TestScene.Game();
        TestScene.MainCamera();
        EndPoint end = Zone<EndPoint>(Vector3.zero);
        // Both bodies start 50 behind the zone, at x 10 and 20 so they do not overlap. Only the
        // Player-tagged one may win.
        Transform stranger = Mover("Soldier", "Untagged", 10f), player = Mover("Player", "Player", 20f);
        Host.Step();

        stranger.position = end.transform.position;
        Host.Step(3);
        Assert.False(game.gameWin);
        player.position = end.transform.position;
        Host.Step(3);
        Assert.True(game.gameWin);
    }

    [Fact]
    public void GoodBoxOnTheGroundLosesWithIndexSixUnlessAlreadyLost()
    {
        // Rows: ground tagged Road or Terrain gives loss 6, an earlier loss 4 is kept, and
        // Untagged ground gives no loss.
        foreach ((string ground, int earlier, int expected) in new[] { ("Road", 0, 6), ("Terrain", 0, 6), ("Terrain", 4, 4), ("Untagged", 0, 0) })
        {
            TestScene.Open("Trigger Test");
            game = TestScene.Game();
            // The ground box is centred at the origin with its top face at y 0.5, and the Good Box
            // starts at y 0.9, just above it.
            TestScene.Add<BoxCollider>("Ground", ground).size = new Vector3(10f, 1f, 10f);
            var box = new GameObject("Good Box");
            box.AddComponent<GoodBox>();
            TestScene.Body<BoxCollider>(box).transform.position = Vector3.up * 0.9f;
            // gameOver is set only for a row that starts from an earlier loss.
            game.gameOver = earlier > 0;
            game.gameOverIndex = earlier;
            Host.Step(3);
            Assert.Equal(expected > 0, game.gameOver);
            Assert.Equal(expected, game.gameOverIndex);
        }
    }

    [Fact]
    public void SpeakersPlayWhileThePlayerIsInsideAndSokhoOnlyBeforeTheEnd()
    {
        TestScene.Open("Trigger Test");
        game = TestScene.Game();
        // Both zones sit at the origin and get 30-second clips, so the clips are still running
        // when checked.
        AudioSource sokho = Zone<Sokho34>(Vector3.zero).gameObject.AddComponent<AudioSource>();
        sokho.clip = TestScene.Clip(30f);
        Speeker speeker = Zone<Speeker>(Vector3.zero);
        speeker.SpeekerSounds = new[] { TestScene.Clip(30f) };
        AudioSource speaker = speeker.GetComponent<AudioSource>();
        Transform stranger = Mover("Soldier", "Untagged", 10f), player = Mover("Player", "Player", 20f);
        Host.Step();

        // A body without the Player tag entering the zones starts neither sound.
        stranger.position = Vector3.zero;
        Host.Step(3);
        Assert.False(sokho.isPlaying || speaker.isPlaying);
        player.position = Vector3.zero;
        Host.Step(3);
        Assert.True(sokho.isPlaying && speaker.isPlaying);
        // Moving the player 50 back out of the zones stops the speaker.
        player.position = Vector3.back * 50f;
        Host.Step(3);
        Assert.False(speaker.isPlaying);

        // With sokho stopped and the game over, re-entering plays only the speaker.
        sokho.Stop();
        game.gameOver = true;
        player.position = Vector3.zero;
        Host.Step(3);
        Assert.False(sokho.isPlaying);
        Assert.True(speaker.isPlaying);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void MenuButtonsLoadTheMainMenuAndResetReloadsTheLevel()
    {
        TestScene.Open("Main Menu");
        int builds = 0;
        // Main Menu builds nothing. Level 04 counts its builds and adds the three buttons, so a
        // reload shows up as one more build.
        Host.AddScene("Main Menu", () => { });
        Host.AddScene("Level 04", () =>
        {
            builds++;
            new GameObject("Reset").AddComponent<ResetButton>();
            new GameObject("Menu").AddComponent<MenuButton>();
            new GameObject("Return").AddComponent<ReturnButton>();
        });
        var data = new PointerEventData(null);
        // Rows: Reset reloads Level 04 once, while Menu and Return go to Main Menu without
        // rebuilding Level 04.
        foreach ((string button, string scene, int reloads) in new[] { ("Reset", "Level 04", 1), ("Menu", "Main Menu", 0), ("Return", "Main Menu", 0) })
        {
            Host.LoadScene("Level 04");
            Host.Step();
            int before = builds;
            var selectable = GameObject.Find(button).GetComponent<Selectable>();
            // Down, then Exit, then a frame must not act. The later Up still acts, so leaving the
            // button does not cancel the press.
            selectable.OnPointerDown(data);
            selectable.OnPointerExit(data);
            Host.Step();
            Assert.Equal(before, builds);
            selectable.OnPointerUp(data);
            Host.Step();
            Assert.Equal(scene, SceneManager.GetActiveScene().name);
            Assert.Equal(before + reloads, builds);
        }
    }

    [Fact]
    public void SavedProgressIsReadBackByTheNextScenesGlobalController()
    {
        TestScene.Open("Main Menu");
        var global = TestScene.Add<GlobalController>("Global Controller");
        Host.Step();
        // The values are non-zero, so reading them back proves they were saved. Level5StarsEasy is
        // never set and must read back as 0.
        global.GameModNum = 3;
        global.Level5StarsHard = 2;
        global.Level8StarsEasy = 1;
        global.WinLevel6 = true;
        global.RPGBulletNumber = 7;
        global.EffectVolume = 0.25f;
        global.Save();

        // After the scene load, a new controller in Level 06 reads the save written above.
        Host.LoadScene("Level 06");
        var next = TestScene.Add<GlobalController>("Global Controller");
        Host.Step();
        Assert.Equal((3, 2, 1, true, 7, 0.25f),
            (next.GameModNum, next.Level5StarsHard, next.Level8StarsEasy, next.WinLevel6, next.RPGBulletNumber, next.EffectVolume));
        Assert.Equal(0, next.Level5StarsEasy);
    }

    /// <summary>A level on the ground with the player at the origin facing +z, the enemy (the
    /// helicopter on level 3, else the tank, with two cars on level 6), the airplane, the companion
    /// and one waypoint group per wave.</summary>
    Component Level(System.Type type, params Vector3[] waves)
    {
        // The ground is a 200 by 200 box centred at y -1, so its top face is at y -0.5, under the
        // player at the origin.
        TestScene.Open();
        game = TestScene.Game();
        TestScene.MainCamera();
        var ground = TestScene.Add<BoxCollider>("Ground");
        ground.size = new Vector3(200f, 1f, 200f);
        ground.transform.position = Vector3.down;
        player = Mover("Player", "Player", 0f);
        player.position = Vector3.zero;
        Component enemy;
        // Level 3 gets a motionless, damagable helicopter 50 ahead. Every other type drops a tank
        // from 50 up under gravity, with no wheels and moveSpeed 4. The airplane waits 500 up.
        if (type == typeof(Level3AttackController))
        {
            var helicopter = Enemy<MobileEnemyHelicopterController>(Vector3.forward * 50f);
            helicopter.gameObject.AddComponent<SphereCollider>();
            helicopter.airplaneID = 1;
            helicopter.movementSpeed = 0;
            helicopter.damagable = true;
            DamageEffects(helicopter);
            enemy = helicopter;
        }
        else
        {
            var tank = Enemy<MobileEnemyTankController>(Vector3.up * 50f);
            tank.GetComponent<Rigidbody>().useGravity = true;
            tank.gameObject.AddComponent<BoxCollider>();
            tank.moveSpeed = 4;
            tank.wheels = new Transform[0];
            tank.carExplosionSmock = TestScene.Particles(tank.gameObject);
            tank.carExplosionFire = TestScene.Particles(tank.gameObject);
            enemy = tank;
        }
        if (type == typeof(Level6AttackController))
            for (int i = 1; i <= 2; i++) Enemy<MobileEnemyCarController>(Vector3.left * 10f * i);
        plane = Enemy<MobileEnemyAirplaneController>(Vector3.up * 500f);
        DamageEffects(plane);
        mate = TestScene.Add<Animator>("Companion").gameObject.AddComponent<OtherPlayerController>();
        groups = waves.Select(at =>
        {
            // Every group gets the same tag, a Start at its wave position, and a Next 10 further
            // along +z.
            var group = new GameObject("Waypoints") { tag = "Waypoint Group 1" };
            TestScene.Child(group, "Start", at);
            TestScene.Child(group, "Next", at + Vector3.forward * 10f);
            return group;
        }).ToArray();
        // The attack controller types share no type shown here, so WaypointGroups is set through
        // dynamic. A type without that member throws at run time.
        dynamic controller = new GameObject("Attack Controller").AddComponent(type);
        controller.WaypointGroups = groups;
        Host.Step();
        return enemy;
    }

    static void DamageEffects(MobileEnemyAircraftController aircraft)
    {
        aircraft.airplaneMesh = aircraft.gameObject.AddComponent<MeshRenderer>();
        aircraft.damagedSmokeParticle = TestScene.Particles(aircraft.gameObject);
    }

    static T Enemy<T>(Vector3 at) where T : Component
    {
        // This relies on TestScene.Add giving the object a Rigidbody. Without one, GetComponent
        // returns null and the next line throws.
        var enemy = TestScene.Add<T>(typeof(T).Name);
        var body = enemy.GetComponent<Rigidbody>();
        body.useGravity = false;
        body.mass = 10000f;
        enemy.transform.position = at;
        return enemy;
    }

    static T Zone<T>(Vector3 at) where T : Component
    {
        var zone = TestScene.Add<T>(typeof(T).Name);
        // Adds a trigger box of default size at the given point.
        zone.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        zone.transform.position = at;
        return zone;
    }

    static Transform Mover(string name, string tag, float x)
    {
        // The body starts 50 behind the origin at the given x, so zones at the origin are entered
        // only when a test moves it.
        var body = new GameObject(name) { tag = tag };
        body.transform.position = new Vector3(x, 0f, -50f);
        TestScene.Body<SphereCollider>(body);
        return body.transform;
    }
}
