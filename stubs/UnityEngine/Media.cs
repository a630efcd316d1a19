// Stand-in for Unity's audio, animation, effects and rendering (part of the plain engine stand-in,
// see README.md): an AudioSource plays its clip for the clip's length; an Animator keeps its
// parameters and its state's length; a ParticleSystem plays and stops; Renderer.material is the
// renderer's own copy of its sharedMaterial; Camera.main and the viewport projection; GUI.Label
// keeps what was drawn; JsonUtility hands on to System.Text.Json. Nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Plays and draws nothing. Each type only keeps what is set or called so that later reads
    /// return it, and the Animator and the Renderer take their own dictionaries or material when
    /// their object is cloned.
    /// </summary>
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        /// <summary>
        /// Pitch is kept but not used, so isPlaying ends after the clip's length at any pitch; in
        /// Unity a pitch of 2 ends the clip in half the time.
        /// </summary>
        public float pitch = 1f;
        float playedAt = -1f;

        /// <summary>True from Play until the clip's length has passed in real time, or always while looping.</summary>
        public bool isPlaying => playedAt >= 0f && clip != null && (loop || Time.realtimeSinceStartup - playedAt < clip.length);

        public void Play()
        {
            if (enabled && clip != null) playedAt = Time.realtimeSinceStartup;
        }

        public void Stop() => playedAt = -1f;
    }

    public struct AnimatorStateInfo
    {
        public float length;
    }

    public class Animator : Behaviour
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        Dictionary<int, float> layerWeights = new Dictionary<int, float>();
        internal float stateLength;

        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object value) && (bool)value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out object value) ? (float)value : 0f;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => parameters.TryGetValue(name, out object value) ? (int)value : 0;
        public void SetLayerWeight(int layerIndex, float weight) => layerWeights[layerIndex] = weight;
        public float GetLayerWeight(int layerIndex) => layerWeights.TryGetValue(layerIndex, out float weight) ? weight : layerIndex == 0 ? 1f : 0f;

        /// <summary>Every layer's current state lasts the seconds the host set, none by default.</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { length = stateLength };

        internal override void OnCloned()
        {
            parameters = new Dictionary<string, object>(parameters);
            layerWeights = new Dictionary<int, float>(layerWeights);
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here, whereas Unity's Shader.Find returns null for a name it
        /// does not know.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public int width { get; }
        public int height { get; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Vector2 mainTextureOffset;

        /// <summary>
        /// The shader argument is dropped, and the copy constructor below takes only the main
        /// texture and its offset, whereas Unity's copy takes the shader and every property.
        /// </summary>
        public Material(Shader shader) { }
        public Material(Material source)
        {
            mainTexture = source.mainTexture;
            mainTextureOffset = source.mainTextureOffset;
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        Material shared;
        bool own;

        /// <summary>The material as set, which copies made by Instantiate share.</summary>
        public Material sharedMaterial
        {
            get => shared;
            set { shared = value; own = false; }
        }

        /// <summary>The renderer's own material: on first use, a copy of the shared one (or a new one).</summary>
        public Material material
        {
            get
            {
                if (!own) shared = shared == null ? new Material(Shader.Find("Standard")) : new Material(shared);
                own = true;
                return shared;
            }
            set { shared = value; own = true; }
        }

        internal override void OnCloned() => own = false;
    }

    public class MeshRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        float aspect => (float)Screen.width / Screen.height;

        public static Camera main => Engine.ActiveObjects().Where(g => g.tag == "MainCamera")
            .SelectMany(g => g.GetComponents<Camera>()).FirstOrDefault(c => c.enabled);

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformDirection(position - transform.position);
            float height = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * local.z;
            return new Vector3(0.5f + local.x / (2f * height * aspect), 0.5f + local.y / (2f * height), local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float height = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * position.z;
            var local = new Vector3((position.x - 0.5f) * 2f * height * aspect, (position.y - 0.5f) * 2f * height, position.z);
            return transform.position + transform.TransformDirection(local);
        }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        internal static readonly List<string> labels = new List<string>();
        public static int depth { get; set; }
        public static void Label(Rect position, string text) => labels.Add(text);
        public static void Label(Rect position, string text, GUIStyle style) => labels.Add(text);
    }

    /// <summary>Public fields only, as Unity's JsonUtility; fields holding engine objects are left out.</summary>
    public static class JsonUtility
    {
        /// <summary>
        /// Array fields are skipped as well, unlike Unity, which writes arrays of serializable
        /// types and also private fields marked SerializeField.
        /// </summary>
        static IEnumerable<FieldInfo> Fields(Type type)
            => type.GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => !typeof(Object).IsAssignableFrom(f.FieldType) && !f.FieldType.IsArray);

        public static string ToJson(object obj)
            => JsonSerializer.Serialize(Fields(obj.GetType()).ToDictionary(f => f.Name, f => f.GetValue(obj)));

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using JsonDocument document = JsonDocument.Parse(json);
            foreach (FieldInfo field in Fields(objectToOverwrite.GetType()))
                if (document.RootElement.TryGetProperty(field.Name, out JsonElement value))
                    field.SetValue(objectToOverwrite, value.Deserialize(field.FieldType));
        }
    }
}
