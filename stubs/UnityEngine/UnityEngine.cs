// Stand-in for the Unity engine, with only what the game's scripts and its start call. Nothing is
// rendered: the start loads a scene and runs its frames (Scene), holds the keys and mouse and says
// when an ad is ready. Sprites, sounds and screenshots are blank placeholders; an asset is
// Resources/NAME.json beside the program, its "type" naming its class; PlayerPrefs.txt keeps prefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// A zero delay destroys the object at once here, whereas Unity's Destroy waits until the
        /// end of the current frame.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (t > 0f)
            {
                Scene.Later(t, null, () => Destroy(obj));
                return;
            }
            obj.destroyed = true;
            if (obj is GameObject gameObject)
            {
                Scene.objects.Remove(gameObject);
                gameObject.components.ForEach(c => c.destroyed = true);
            }
        }

        public static T FindObjectOfType<T>() => Scene.objects.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        public string tag;
        public bool activeSelf = true;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = null)
        {
            this.name = name;
            Scene.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        /// <summary>
        /// Awake runs only if the object is active when the component is added, and a later
        /// SetActive(true) calls only OnEnable; Unity instead calls Awake when the object first
        /// becomes active.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (activeSelf)
            {
                component.Call("Awake");
                component.Call("OnEnable");
            }
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            if (value != activeSelf)
            {
                activeSelf = value;
                components.ForEach(c => c.Call(value ? "OnEnable" : "OnDisable"));
            }
        }

        public void SendMessage(string methodName, object value) => components.ForEach(c => c.Call(methodName, value));
    }

    public class Component : Object
    {
        internal bool started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public bool CompareTag(string tag) => gameObject.tag == tag;

        internal void Call(string methodName, params object[] args)
        {
            if (!destroyed)
            {
                GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
            }
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => Scene.Later(time, this, () => Call(methodName));

        public void CancelInvoke() => Scene.invokes.RemoveAll(i => i.owner == this);
    }

    public class ScriptableObject : Object
    {
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation.eulerAngles = value;
        }

        /// <summary>
        /// Only the z angle rotates the step, and its z part is ignored; Unity's Translate in self
        /// space applies the whole rotation and moves along z too.
        /// </summary>
        public void Translate(Vector3 translation)
        {
            double turn = rotation.eulerAngles.z * Math.PI / 180.0;
            position.x += (float)(translation.x * Math.Cos(turn) - translation.y * Math.Sin(turn));
            position.y += (float)(translation.x * Math.Sin(turn) + translation.y * Math.Cos(turn));
        }
    }

    public static class Scene
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(double due, Object owner, Action run)> invokes = new List<(double, Object, Action)>();
        private static double time;

        public static void Load()
        {
            objects.Clear();
            invokes.Clear();
            time = 0;
            Input.horizontal = 0f;
            Input.mouseButtons[0] = Input.mouseButtons[1] = false;
            Input.EndFrame();
            Advertisements.Advertisement.adLoaded = false;
        }

        internal static void Later(float delay, Object owner, Action run) => invokes.Add((time + delay, owner, run));

        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            time += deltaTime;
            List<Component> live = objects.Where(g => g.activeSelf).SelectMany(g => g.components).ToList();
            foreach (Component component in live.Where(c => !c.started))
            {
                component.started = true;
                component.Call("Start");
            }
            foreach (string message in new[] { "FixedUpdate", "Update" })
            {
                live.Where(c => c.gameObject.activeSelf).ToList().ForEach(c => c.Call(message));
            }
            foreach (var invoke in invokes.Where(i => i.due <= time + 1e-4).OrderBy(i => i.due).ToList())
            {
                invokes.Remove(invoke);
                invoke.run();
            }
            Input.EndFrame();
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up => new Vector3(0f, 1f, 0f);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;

        /// <summary>
        /// Only z is wrapped into 0 to 360, and eulerAngles set directly keeps any value; Unity
        /// always reads eulerAngles back within 0 to 360.
        /// </summary>
        public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = new Vector3(euler.x, euler.y, (euler.z % 360f + 360f) % 360f) };
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        /// <summary>
        /// The maximum is never returned here, while Unity's float Range can return it.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Input
    {
        public static float horizontal;
        public static readonly bool[] mouseButtons = new bool[2];
        private static readonly bool[] lastFrame = new bool[2];

        public static float GetAxis(string axisName) => axisName == "Horizontal" ? horizontal : 0f;

        public static bool GetMouseButtonDown(int button) => mouseButtons[button] && !lastFrame[button];

        public static bool GetMouseButtonUp(int button) => !mouseButtons[button] && lastFrame[button];

        internal static void EndFrame() => mouseButtons.CopyTo(lastFrame, 0);
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            string json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json"));
            string typeName = JsonDocument.Parse(json).RootElement.GetProperty("type").GetString();
            Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).First(t => t != null);
            return (Object)JsonSerializer.Deserialize(json, type, new JsonSerializerOptions { IncludeFields = true });
        }
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> values = File.Exists("PlayerPrefs.txt")
            ? File.ReadAllLines("PlayerPrefs.txt").Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key) => values.GetValueOrDefault(key);

        public static void SetInt(string key, int value) => values[key] = value;

        public static void Save() => File.WriteAllLines("PlayerPrefs.txt", values.Select(p => p.Key + "=" + p.Value));
    }

    public static class ScreenCapture
    {
        /// <summary>
        /// Writes an empty file at once, whereas Unity saves a PNG image of the frame.
        /// </summary>
        public static void CaptureScreenshot(string filename) => File.WriteAllText(filename, "");
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Rigidbody2D : Component
    {
    }

    public class Collider2D : Behaviour
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying;

        public void Play() => isPlaying = true;
    }

    public class SerializeField : Attribute
    {
    }

    public class HideInInspector : Attribute
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class Image : MonoBehaviour
    {
        public float fillAmount;
    }
}

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool adLoaded;
        public static int shown;

        /// <summary>
        /// The placement id is ignored and readiness is only a flag, whereas Unity Ads reports
        /// whether that placement has an ad loaded.
        /// </summary>
        public static bool isReady(string placementId) => adLoaded;

        public static void Show() => shown++;
    }
}
