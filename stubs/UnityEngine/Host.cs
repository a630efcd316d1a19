// The host side of the engine stand-in (see README.md): what the Unity editor or player does and
// the scripts have no name for. It registers and loads scenes, keeps prefabs out of the scene,
// steps frames, sets the input, platform, screen and animator state lengths, and reports what the
// scripts drew or threw.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Real seconds per frame; the fixed step is Time.fixedDeltaTime.</summary>
        public static float FrameTime = 1f / 60f;

        /// <summary>Starts afresh: no objects, scenes, input or time; the editor platform.</summary>
        public static void Reset(string dataPath = null)
        {
            Engine.Reset();
            Input.Reset();
            Application.platform = RuntimePlatform.WindowsEditor;
            Application.persistentDataPath = dataPath ?? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "unity-standin");
            Screen.width = 1920;
            Screen.height = 1080;
            Random.InitState(0);
        }

        /// <summary>Registers a scene under the next build index; build creates its objects.</summary>
        public static void AddScene(string name, Action build)
        {
            Engine.sceneNames.Add(name);
            Engine.sceneBuilders[name] = build;
        }

        public static void LoadScene(string name) => Engine.LoadScene(name);

        /// <summary>Marks an object as a prefab: kept out of the scene until instantiated.</summary>
        public static GameObject Prefab(GameObject gameObject)
        {
            gameObject.prefab = true;
            return gameObject;
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Engine.Frame(FrameTime);
        }

        /// <summary>Steps frames for the given real seconds.</summary>
        public static void Run(float seconds) => Step(Mathf.CeilToInt(seconds / FrameTime));

        /// <summary>Steps frames until the condition holds, for at most the given real seconds.</summary>
        public static bool RunUntil(Func<bool> condition, float seconds)
        {
            for (float left = seconds; left > 0f; left -= FrameTime)
            {
                if (condition()) return true;
                Step();
            }
            return condition();
        }

        public static RuntimePlatform Platform { set => Application.platform = value; }

        /// <summary>Sets how long the animator's current state lasts, as its controller would.</summary>
        public static void SetStateLength(Animator animator, float seconds) => animator.stateLength = seconds;

        public static void SetAxis(string name, float value) => Input.axes[name] = value;

        /// <summary>Presses a button: GetButtonDown is true during the next frame.</summary>
        public static void PressButton(string name) => Input.pressed.Add(name);

        /// <summary>Sends OnApplicationPause to every active script, as the device does.</summary>
        public static void Pause(bool paused)
        {
            foreach (GameObject g in Engine.ActiveObjects()) Engine.SendToObject(g, "OnApplicationPause", paused);
        }

        public static IReadOnlyList<string> GuiLabels => GUI.labels;

        public static IReadOnlyList<Exception> Exceptions => Engine.exceptions;
    }
}
