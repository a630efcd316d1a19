// Stand-in for the Unity engine's player loop (part of the plain engine stand-in, see README.md):
// Awake/Start, FixedUpdate with the physics step, Update, coroutines, LateUpdate, OnGUI, deferred
// Destroy, end of frame, Instantiate and scene loads, all in the engine's order. Time and the
// coroutine yield types live here too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waitingOn;
        internal float resumeTime;
        internal int lastFrame = -1;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitUntil
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    public static class Time
    {
        internal static bool inFixedStep;
        internal static float frameDelta;
        /// <summary>
        /// time advances only once per frame, in Frame, so inside FixedUpdate it still reads the
        /// frame's time, whereas Unity returns fixedTime there.
        /// </summary>
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float deltaTime => inFixedStep ? fixedDeltaTime : frameDelta;
    }

    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object target, float time)> destroyQueue = new List<(Object, float)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();
        internal static readonly List<string> sceneNames = new List<string>();
        internal static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        internal static readonly List<Exception> exceptions = new List<Exception>();
        internal static Scene activeScene = new Scene("", -1);
        static string pendingScene;
        static float fixedTimeLeft;
        internal static bool inFrame;

        internal static void Reset()
        {
            foreach (GameObject g in objects.ToList()) DestroyNow(g);
            objects.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            sceneNames.Clear();
            sceneBuilders.Clear();
            exceptions.Clear();
            activeScene = new Scene("", -1);
            pendingScene = null;
            fixedTimeLeft = 0f;
            inFrame = false;
            Physics.Reset();
            Time.time = Time.realtimeSinceStartup = Time.frameDelta = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02f;
        }

        internal static IEnumerable<GameObject> ActiveObjects() => objects.Where(g => g.InScene && g.activeInHierarchy).ToList();

        static IEnumerable<MonoBehaviour> Behaviours() => ActiveObjects().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

        internal static MethodInfo FindMessage(Type type, string name, int parameters)
        {
            if (messages.TryGetValue((type, name, parameters), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            return messages[(type, name, parameters)] = found;
        }

        /// <summary>Calls a message by name, as Unity does, with or without its one argument.</summary>
        internal static void Send(Component target, string name, object argument = null)
        {
            MethodInfo method = argument == null ? null : FindMessage(target.GetType(), name, 1);
            object[] arguments = method == null ? null : new[] { argument };
            method ??= FindMessage(target.GetType(), name, 0);
            if (method == null) return;
            try
            {
                object result = method.Invoke(target, arguments);
                if (result is IEnumerator routine && target is MonoBehaviour owner) StartCoroutine(owner, routine);
            }
            catch (TargetInvocationException error)
            {
                exceptions.Add(error.InnerException);
                Console.Error.WriteLine($"{target.GetType().Name}.{name}: {error.InnerException}");
            }
        }

        internal static void SendToObject(GameObject target, string name, object argument)
        {
            // Behaviours that are disabled get nothing here; in Unity, trigger and collision
            // messages still reach disabled MonoBehaviours.
            foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToList())
                if (!behaviour.destroyed && behaviour.enabled && target.activeInHierarchy) Send(behaviour, name, argument);
        }

        internal static void OnComponentAdded(Component component)
        {
            if (inFrame) AwakeHierarchy(component.gameObject);
        }

        internal static void OnActivated(GameObject g)
        {
            if (inFrame) AwakeHierarchy(g);
        }

        internal static void OnDeactivated(GameObject g) => StopCoroutines(c => !c.owner.gameObject.activeInHierarchy);

        internal static void StopCoroutines(Predicate<Coroutine> match)
        {
            foreach (Coroutine coroutine in coroutines.Where(c => match(c))) coroutine.done = true;
            coroutines.RemoveAll(match);
        }

        static void AwakeHierarchy(GameObject g)
        {
            if (!g.InScene || !g.activeInHierarchy) return;
            foreach (MonoBehaviour behaviour in g.components.OfType<MonoBehaviour>().ToList())
                if (!behaviour.awoken && !behaviour.destroyed)
                {
                    behaviour.awoken = true;
                    Send(behaviour, "Awake");
                }
            foreach (Transform child in g.transform.children.ToList()) AwakeHierarchy(child.gameObject);
        }

        static void AwakeAndStart()
        {
            foreach (GameObject g in ActiveObjects()) AwakeHierarchy(g);
            foreach (MonoBehaviour behaviour in Behaviours())
                if (behaviour.awoken && !behaviour.started && behaviour.enabled && !behaviour.destroyed)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
        }

        static void Call(string name)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
                if (behaviour.started && behaviour.enabled && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
                    Send(behaviour, name);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            // On an inactive object the coroutine is returned without ever running, and no error
            // is given, whereas Unity logs an error that the coroutine couldn't be started.
            if (!owner.gameObject.activeInHierarchy) return coroutine;
            coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        static void Advance(Coroutine coroutine)
        {
            coroutine.lastFrame = Time.frameCount;
            bool more;
            try { more = coroutine.routine.MoveNext(); }
            catch (Exception error)
            {
                exceptions.Add(error);
                Console.Error.WriteLine($"{coroutine.owner.GetType().Name} coroutine: {error}");
                more = false;
            }
            if (!more)
            {
                coroutine.done = true;
                coroutines.Remove(coroutine);
                return;
            }
            coroutine.waitingOn = coroutine.routine.Current;
            if (coroutine.waitingOn is WaitForSeconds wait) coroutine.resumeTime = Time.time + wait.seconds;
        }

        static bool Ready(Coroutine coroutine)
        {
            if (coroutine.lastFrame == Time.frameCount) return false;
            switch (coroutine.waitingOn)
            {
                case WaitForSeconds _: return Time.time >= coroutine.resumeTime;
                case WaitUntil until: return until.predicate();
                case WaitForEndOfFrame _: return false;
                case Coroutine inner: return inner.done;
                default: return true;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (coroutine.done || coroutine.owner.destroyed) continue;
                bool ready = endOfFrame ? coroutine.waitingOn is WaitForEndOfFrame : Ready(coroutine);
                if (ready) Advance(coroutine);
            }
        }

        /// <summary>Runs one frame of the player loop, frameTime seconds of real time.</summary>
        internal static void Frame(float frameTime)
        {
            inFrame = true;
            Time.frameCount++;
            Time.realtimeSinceStartup += frameTime;
            Time.frameDelta = frameTime * Time.timeScale;
            Time.time += Time.frameDelta;
            Input.BeginFrame();
            AwakeAndStart();

            fixedTimeLeft += Time.frameDelta;
            // Steps run until the backlog is used up, with no cap. Unity limits how much time one
            // frame may catch up by Time.maximumDeltaTime, which also caps deltaTime.
            while (fixedTimeLeft >= Time.fixedDeltaTime && Time.timeScale > 0f)
            {
                fixedTimeLeft -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Call("FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
                Time.inFixedStep = false;
                AwakeAndStart();
            }

            Call("Update");
            RunCoroutines(false);
            Call("LateUpdate");
            GUI.labels.Clear();
            Call("OnGUI");

            foreach (var entry in destroyQueue.Where(d => d.time <= Time.time).ToList())
            {
                destroyQueue.Remove(entry);
                DestroyNow(entry.target);
            }
            RunCoroutines(true);
            Input.EndFrame();
            inFrame = false;

            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadNow(name);
            }
        }

        internal static void Destroy(Object target, float delay)
        {
            if (ReferenceEquals(target, null)) return;
            destroyQueue.Add((target, Time.time + delay));
        }

        /// <summary>
        /// Destroying here sends no OnDisable or OnDestroy to the removed behaviours, which Unity
        /// calls before an object goes away; scene loads and delayed Destroy calls both end here.
        /// </summary>
        static void DestroyNow(Object target)
        {
            if (target.destroyed) return;
            if (target is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (Component component in g.components) component.destroyed = true;
                g.transform.parentNode?.children.Remove(g.transform);
                objects.Remove(g);
            }
            else if (target is Component component)
            {
                component.gameObject.components.Remove(component);
            }
            target.destroyed = true;
            StopCoroutines(c => c.owner.destroyed);
        }

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (!(original is GameObject) && !(original is Component))
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyHierarchy(source, null, map);
            foreach (Object copy in map.Values.ToList())
                if (copy is Component component) RemapFields(component, map);
            root.prefab = false;
            root.name = source.name + "(Clone)";
            if (position.HasValue) root.transform.localPos = position.Value;
            else root.transform.localPos = source.transform.position;
            root.transform.localRot = rotation ?? source.transform.rotation;
            if (inFrame) AwakeHierarchy(root);
            return map[original];
        }

        static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source);
            map[source] = copy;
            foreach (Component component in source.components.Where(c => !c.destroyed))
            {
                // The clone keeps every field value of the original, private and non-serialized
                // ones too, and no constructor or field initializer runs. Unity's Instantiate
                // copies only serialized fields and leaves the rest at their initial values.
                var clone = (Component)component.ShallowCopy();
                copy.Attach(clone);
                clone.OnCloned();
                map[component] = clone;
            }
            copy.transform.parentNode = parent;
            parent?.children.Add(copy.transform);
            objects.Add(copy);
            foreach (Transform child in source.transform.children) CopyHierarchy(child.gameObject, copy.transform, map);
            return copy;
        }

        static readonly Type[] coreTypes = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

        /// <summary>Points references inside the copy at the copy, as Unity's Instantiate does.</summary>
        static void RemapFields(Component component, Dictionary<Object, Object> map)
        {
            for (Type type = component.GetType(); !coreTypes.Contains(type); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(component);
                    if (value is Object reference && map.TryGetValue(reference, out Object mapped)) field.SetValue(component, mapped);
                    else if (value is Array array)
                    {
                        var copy = (Array)array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object item && map.TryGetValue(item, out Object mappedItem)) copy.SetValue(mappedItem, i);
                        field.SetValue(component, copy);
                    }
                }
        }

        internal static void LoadScene(string name)
        {
            if (inFrame) pendingScene = name;
            else LoadNow(name);
        }

        static void LoadNow(string name)
        {
            foreach (GameObject g in objects.Where(g => g.InScene).ToList()) DestroyNow(g);
            StopCoroutines(c => true);
            destroyQueue.Clear();
            activeScene = new Scene(name, sceneNames.IndexOf(name));
            // A name with no builder still clears the scene and leaves an empty one, with index -1
            // when the name is not in sceneNames, whereas Unity's LoadScene reports an error for a
            // scene it cannot find and loads nothing.
            if (sceneBuilders.TryGetValue(name, out Action build)) build();
        }
    }
}
