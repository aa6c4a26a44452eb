// Stand-in for the Unity engine's objects and game loop, with only what the game's scripts and its
// start call. Nothing is rendered: a frame runs when the start calls Scene.Step.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object exists) => exists != null && !exists.destroyed;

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

        public static T FindObjectOfType<T>() where T : Object
        {
            return Scene.objects.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            Scene.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public bool activeSelf { get; private set; } = true;

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (activeSelf)
            {
                component.Enable();
            }
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            if (value == activeSelf)
            {
                return;
            }
            activeSelf = value;
            foreach (Component component in components.ToList())
            {
                if (value)
                {
                    component.Enable();
                }
                else
                {
                    component.Call("OnDisable");
                }
            }
        }

        public void SendMessage(string methodName, object value)
        {
            if (activeSelf)
            {
                components.ToList().ForEach(c => c.Call(methodName, value));
            }
        }
    }

    public class Component : Object
    {
        internal bool awake;
        internal bool started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public bool CompareTag(string tag) => gameObject.tag == tag;

        internal void Enable()
        {
            if (!awake)
            {
                awake = true;
                Call("Awake");
            }
            Call("OnEnable");
        }

        /// <summary>
        /// Sends a message as Unity does: to a method of that name, private or public, if there is one.
        /// </summary>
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
            set => rotation = Quaternion.Euler(value);
        }

        public void Translate(Vector3 translation) => position = position + rotation * translation;
    }

    /// <summary>
    /// Stand-in for loading a scene and running its frames.
    /// </summary>
    public static class Scene
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(double due, Object owner, Action run)> invokes = new List<(double, Object, Action)>();
        private static double time;

        /// <summary>
        /// Starts a fresh scene: no objects, invokes, time or held input are left from the last.
        /// </summary>
        public static void Load()
        {
            objects.Clear();
            invokes.Clear();
            time = 0;
            Input.Reset();
            Advertisements.Advertisement.adLoaded = false;
        }

        internal static void Later(float delay, Object owner, Action run) => invokes.Add((time + delay, owner, run));

        /// <summary>
        /// Runs one frame: Start once for new behaviours, FixedUpdate and Update for those of active
        /// objects, then the invokes that are due.
        /// </summary>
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
}
