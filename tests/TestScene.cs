using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds in code the objects a scene would hold, as the tests need them, on a fresh engine.
/// </summary>
static class TestScene
{
    /// <summary>Starts a fresh engine with its own save folder, with the named scene active.</summary>
    public static void Open(string sceneName = "Level 01")
    {
        Host.Reset(Path.Combine(Path.GetTempPath(), "war-tests", Guid.NewGuid().ToString("N")));
        Host.LoadScene(sceneName);
    }

    public static T Add<T>(string name, string tag = "Untagged") where T : Component
    {
        var gameObject = new GameObject(name) { tag = tag };
        return gameObject.AddComponent<T>();
    }

    public static GameObject Child(GameObject parent, string name, Vector3 localPosition = default)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        child.transform.localPosition = localPosition;
        return child;
    }

    public static AudioClip Clip(float seconds = 1f) => AudioClip.Create("clip", (int)(seconds * 1000), 1, 1000, false);

    public static ParticleSystem Particles(GameObject parent) => Child(parent, "Particles").AddComponent<ParticleSystem>();

    /// <summary>The level's GameController with its named UI, its three clips and a GlobalController.</summary>
    public static GameController Game(int gameMode = 1)
    {
        Add<GlobalController>("Global Controller").GameModNum = gameMode;
        Add<VerticalLayoutGroup>("Pause Menu");
        Add<Button>("Resume Button");
        Add<Text>("Massage Text");
        Add<Text>("RPG Bullet Number Text");
        var game = Add<GameController>("Game Controller");
        game.gameObject.AddComponent<AudioSource>();
        game.SoundClips = new[] { Clip(60), Clip(5), Clip(5) };
        game.gameOverCamera = new GameObject("Game Over Camera");
        game.gameOverCamera.SetActive(false);
        game.gameWinCamera = new GameObject("Game Win Camera");
        game.gameWinCamera.SetActive(false);
        return game;
    }

    /// <summary>The main camera, with the camera shake on it.</summary>
    public static Camera MainCamera(Vector3 position = default)
    {
        var camera = Add<Camera>("Main Camera", "MainCamera");
        camera.gameObject.AddComponent<EZCameraShake.CameraShaker>();
        camera.transform.position = position;
        return camera;
    }

    public static T Body<T>(GameObject gameObject, bool gravity = false) where T : Collider
    {
        gameObject.AddComponent<Rigidbody>().useGravity = gravity;
        return gameObject.AddComponent<T>();
    }

    public static string Message(string objectName = "Massage Text") => GameObject.Find(objectName).GetComponent<Text>().text;
}
