// Stand-in for the rest of the Unity engine that the game's scripts call: values, time, input,
// assets, saved preferences, components, UI and ads. Sprites, sounds and screenshots are blank
// placeholders; input and ads are set by the start.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up => new Vector3(0f, 1f, 0f);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    /// <summary>
    /// A rotation kept as its Euler angles, each in [0, 360).
    /// </summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion Euler(Vector3 euler)
        {
            return new Quaternion { eulerAngles = new Vector3(Wrap(euler.x), Wrap(euler.y), Wrap(euler.z)) };
        }

        private static float Wrap(float angle) => (angle % 360f + 360f) % 360f;

        /// <summary>
        /// Turns the point about z, then x, then y, as Unity applies Euler angles.
        /// </summary>
        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            Turn(ref point.x, ref point.y, rotation.eulerAngles.z);
            Turn(ref point.y, ref point.z, rotation.eulerAngles.x);
            Turn(ref point.z, ref point.x, rotation.eulerAngles.y);
            return point;
        }

        private static void Turn(ref float a, ref float b, float degrees)
        {
            double radians = degrees * Math.PI / 180.0;
            float turned = (float)(a * Math.Cos(radians) - b * Math.Sin(radians));
            b = (float)(a * Math.Sin(radians) + b * Math.Cos(radians));
            a = turned;
        }
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    /// <summary>
    /// Stand-in for the input devices: the start holds the axes and mouse buttons; a button's Down
    /// or Up is seen only in the frame after it changed.
    /// </summary>
    public static class Input
    {
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static readonly bool[] held = new bool[3];
        private static readonly bool[] down = new bool[3];
        private static readonly bool[] up = new bool[3];

        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        public static bool GetMouseButtonDown(int button) => down[button];

        public static bool GetMouseButtonUp(int button) => up[button];

        public static void SetMouseButton(int button, bool pressed)
        {
            if (held[button] != pressed)
            {
                held[button] = pressed;
                (pressed ? down : up)[button] = true;
            }
        }

        internal static void EndFrame()
        {
            Array.Clear(down);
            Array.Clear(up);
        }

        internal static void Reset()
        {
            axes.Clear();
            Array.Clear(held);
            EndFrame();
        }
    }

    /// <summary>
    /// Stand-in for asset loading: an asset is Resources/NAME.json beside the program; its "type" names
    /// the asset class and its other values fill that class's public fields.
    /// </summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file))
            {
                return null;
            }
            JsonElement asset = JsonDocument.Parse(File.ReadAllText(file)).RootElement;
            string typeName = asset.GetProperty("type").GetString();
            Object loaded = (Object)Read(asset, AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).First(t => t != null));
            loaded.name = path;
            return loaded;
        }

        private static object Read(JsonElement value, Type type)
        {
            if (type.IsArray)
            {
                Array items = Array.CreateInstance(type.GetElementType(), value.GetArrayLength());
                for (int i = 0; i < items.Length; i++)
                {
                    items.SetValue(Read(value[i], type.GetElementType()), i);
                }
                return items;
            }
            if (value.ValueKind != JsonValueKind.Object && !typeof(Object).IsAssignableFrom(type))
            {
                return value.Deserialize(type);
            }
            object read = Activator.CreateInstance(type);
            if (read is Object placeholder && value.ValueKind == JsonValueKind.String)
            {
                placeholder.name = value.GetString();
                return placeholder;
            }
            foreach (JsonProperty property in value.EnumerateObject())
            {
                FieldInfo field = type.GetField(property.Name);
                field?.SetValue(read, Read(property.Value, field.FieldType));
            }
            return read;
        }
    }

    /// <summary>
    /// Stand-in for saved preferences: whole numbers kept in PlayerPrefs.txt in the working folder.
    /// </summary>
    public static class PlayerPrefs
    {
        private const string file = "PlayerPrefs.txt";
        private static readonly Dictionary<string, int> values = File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => values.GetValueOrDefault(key, defaultValue);

        public static void SetInt(string key, int value) => values[key] = value;

        public static void Save() => File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
    }

    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename) => File.WriteAllBytes(filename, new byte[0]);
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

        public bool isPlaying { get; private set; }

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
        private float fill;

        public float fillAmount
        {
            get => fill;
            set => fill = Math.Clamp(value, 0f, 1f);
        }
    }
}

namespace UnityEngine.Advertisements
{
    /// <summary>
    /// Stand-in for the ad service: no ad is ready until the start or a test loads one.
    /// </summary>
    public static class Advertisement
    {
        public static bool adLoaded;
        public static int shown;

        public static bool isReady(string placementId) => adLoaded;

        public static void Show() => shown++;
    }
}
