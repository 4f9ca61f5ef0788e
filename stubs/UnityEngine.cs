// Stand-in for the Unity engine (namespace UnityEngine): a plain replacement holding only the types and
// members that the game's scripts use, plus a few that let a host read what they did. No physics, no
// pixels, no quaternion maths. Host.cs plays the engine's player loop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        public bool destroyed { get; private set; }

        /// <summary>Destroys at once; a GameObject leaves the scene and its behaviours get OnDestroy.</summary>
        public static void Destroy(Object obj)
        {
            // Unity defers destruction to the end of the frame and makes destroyed objects compare
            // equal to null; here the flag and OnDestroy happen at once, and references stay
            // non-null.
            if (obj == null || obj.destroyed)
                return;
            obj.destroyed = true;
            if (obj is GameObject go)
            {
                Host.objects.Remove(go);
                foreach (var c in go.components)
                {
                    c.destroyed = true;
                    (c as MonoBehaviour)?.Send("OnDestroy");
                }
            }
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        public bool activeSelf { get; private set; } = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public static GameObject Find(string name) => Host.objects.Find(o => o.name == name && o.activeSelf);

        /// <summary>Adding a Transform (such as a RectTransform) replaces the object's transform.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this, name = name };
            if (c is Transform t)
            {
                components.Remove(transform);
                transform = t;
            }
            components.Add(c);
            (c as MonoBehaviour)?.Send("Awake");
            return c;
        }

        public T GetComponent<T>() where T : class => components.Find(c => c is T) as T;

        public T GetComponentInParent<T>() where T : class
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.gameObject.GetComponent<T>() is T found)
                    return found;
            return null;
        }

        public void SetActive(bool value) => activeSelf = value;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public static void print(object message) => Console.WriteLine(message);

        public void Invoke(string methodName, float time) => Host.invokes.Add((this, methodName, Host.time + time));

        public void StartCoroutine(string methodName) => StartCoroutine((System.Collections.IEnumerator)Send(methodName));

        public void StartCoroutine(System.Collections.IEnumerator routine) => Host.Step(new Host.Routine { owner = this, body = routine });

        /// <summary>Calls a message method by name, as Unity does, whether public or private.</summary>
        internal object Send(string message, params object[] args) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }

    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The argument is ignored; Unity's AddComponent also adds the required component, which
        /// this stub never does.
        /// </summary>
        public RequireComponent(Type requiredComponent) { }
    }

    public class Transform : Component
    {
        public Transform parent;
        public Vector3 localPosition, eulerAngles;

        /// <summary>
        /// Only parent offsets are summed; Unity also applies the parents' rotation and scale.
        /// </summary>
        public Vector3 position => parent == null ? localPosition : parent.position + localPosition;

        public void Translate(Vector3 translation) => localPosition += translation;

        /// <summary>
        /// Adds the angles as plain numbers; Unity rotates in local space, composes the rotations
        /// and reports eulerAngles between 0 and 360.
        /// </summary>
        public void Rotate(Vector3 eulers) => eulerAngles += eulers;

        public void LookAt(Transform target) => LookAt(target.position);

        /// <summary>Sets yaw and pitch toward the point; roll is cleared.</summary>
        public void LookAt(Vector3 worldPosition)
        {
            var d = worldPosition - position;
            // Angles are kept as atan2 gives them, so pitch can be negative, e.g. -45 where Unity
            // would report 315.
            eulerAngles = new Vector3((float)(-Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI), (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), 0);
        }
    }

    public class RectTransform : Transform { }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public float sqrMagnitude => x * x + y * y + z * z;

        /// <summary>
        /// Only an exact zero length gives zero; Unity also zeroes vectors shorter than a small
        /// epsilon.
        /// </summary>
        public void Normalize()
        {
            var m = (float)Math.Sqrt(sqrMagnitude);
            this = m > 0 ? this * (1 / m) : zero;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    }

    public struct Quaternion { }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do
                    v = new Vector3(Next(), Next(), Next());
                while (v.sqrMagnitude > 1);
                return v;
            }
        }

        static float Next() => (float)(random.NextDouble() * 2 - 1);
    }

    public static class Time
    {
        /// <summary>The frame length times timeScale.</summary>
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Application
    {
        public static bool isEditor;
        public static string dataPath = Path.Combine(AppContext.BaseDirectory, "Data");

        public static AsyncOperation LoadLevelAsync(string name) => Host.loading = new AsyncOperation { scene = name };

        /// <summary>No pixels here: writes a blank file at the path.</summary>
        public static void CaptureScreenshot(string filename) => File.WriteAllBytes(filename, new byte[0]);
    }

    public class AsyncOperation
    {
        internal string scene;
        public float progress { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>Keeps ints and strings for the run; a missing key reads as 0 or "".</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static int GetInt(string key) => prefs.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static string GetString(string key) => prefs.TryGetValue(key, out var v) && v is string s ? s : "";
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetString(string key, string value) => prefs[key] = value;
        /// <summary>
        /// Does nothing; Unity writes the prefs to disk, while these are lost when the process
        /// ends.
        /// </summary>
        public static void Save() { }
        public static void DeleteAll() => prefs.Clear();
    }

    public enum KeyCode { Escape, Space }

    /// <summary>The host sets keys, axes and acceleration; GetKeyDown holds only in the frame a key went down.</summary>
    public static class Input
    {
        public static Vector3 acceleration;
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;

        public static void SetKey(KeyCode key, bool pressed)
        {
            if (!pressed)
                held.Remove(key);
            else if (held.Add(key))
                down.Add(key);
        }

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        public static void ResetInputAxes()
        {
            held.Clear();
            down.Clear();
            axes.Clear();
            acceleration = Vector3.zero;
        }

        internal static void EndFrame() => down.Clear();
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class Collider : Component { }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>The clip that PlayOneShot played last.</summary>
        public AudioClip oneShot;

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        /// <summary>
        /// volumeScale is ignored and nothing sounds; Unity plays the clip scaled by it.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) => oneShot = clip;
    }

    public enum PlayMode { StopAll }

    public class AnimationState { }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>The clip that Play(name, mode) played last.</summary>
        public string played;

        /// <summary>
        /// Any name gives a new, empty state; Unity returns null for a name that has no clip.
        /// </summary>
        public AnimationState this[string name] => new AnimationState();

        public void Play() => isPlaying = true;

        /// <summary>
        /// mode is ignored and any name counts as playing; Unity plays only a clip the component
        /// holds.
        /// </summary>
        public void Play(string animation, PlayMode mode)
        {
            played = animation;
            isPlaying = true;
        }

        public void Stop() => isPlaying = false;
    }

    public class Camera : Behaviour
    {
        public static Camera main => Host.Live<Camera>(Host.objects).FirstOrDefault(c => c.gameObject.tag == "MainCamera");
        public RenderTexture targetTexture;
        public float aspect;
    }

    public enum TextureFormat { ARGB32, RGB24 }

    public enum RenderTextureFormat { ARGB32 }

    public enum TextureWrapMode { Clamp }

    /// <summary>Keeps a name and a size; no pixels.</summary>
    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) => Resize(width, height);

        public void Resize(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Both do nothing; Unity copies pixels from the active render target and uploads texture
        /// changes to the GPU.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        public bool enableRandomWrite;
        public TextureWrapMode wrapMode;

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format = RenderTextureFormat.ARGB32)
        {
            this.width = width;
            this.height = height;
        }

        public void Create() { }
    }

    /// <summary>Stores the values set on it, for GL and the host to read.</summary>
    public class Material : Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void SetTexture(string propertyName, Texture value) => values[propertyName] = value;
        public void SetInt(string propertyName, int value) => values[propertyName] = value;
        public void SetTextureOffset(string propertyName, Vector2 value) => values[propertyName + "_Offset"] = value;
        public Vector2 GetTextureOffset(string propertyName) => Get<Vector2>(propertyName + "_Offset");

        public void SetPass(int pass) => GL.pass = this;

        internal T Get<T>(string key) => values.TryGetValue(key, out var v) ? (T)v : default;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] materials;
    }

    /// <summary>Records each vertex drawn with the texture and flip values of the material passed last.</summary>
    public static class GL
    {
        public const int QUADS = 7;
        public static readonly List<(Vector3 vertex, Texture texture, int flipX, int flipY)> drawn = new List<(Vector3, Texture, int, int)>();
        internal static Material pass;

        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadOrtho() { }
        public static void Begin(int mode) { }
        public static void End() { }
        public static void TexCoord2(float x, float y) { }

        public static void Vertex3(float x, float y, float z) =>
            drawn.Add((new Vector3(x, y, z), pass?.Get<Texture>("_MainTex"), pass?.Get<int>("flipX") ?? 0, pass?.Get<int>("flipY") ?? 0));
    }
}
