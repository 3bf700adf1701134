/*
 * Stand-in for the Unity engine, a host these machines lack: only the types and members that the
 * scripts in src/ call, plus Engine, a frame loop on a simulated clock with which the example and
 * the tests play the engine's part (Start on the first frame, coroutines, Time.time).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
    public enum Space
    {
        World,
        Self
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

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

        /// <summary>
        /// t is clamped to 0..1.
        /// </summary>
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        internal N.Vector3 ToNumerics() => new N.Vector3(x, y, z);

        internal static Vector3 From(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        /// <summary>
        /// Degrees; rotates about z, then x, then y.
        /// </summary>
        public static Quaternion Euler(Vector3 euler)
        {
            float toRadians = MathF.PI / 180f;
            return From(N.Quaternion.CreateFromYawPitchRoll(euler.y * toRadians, euler.x * toRadians, euler.z * toRadians));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => From(a.ToNumerics() * b.ToNumerics());

        internal N.Quaternion ToNumerics() => new N.Quaternion(x, y, z, w);

        internal static Quaternion From(N.Quaternion q) => new Quaternion(q.X, q.Y, q.Z, q.W);
    }

    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// False for null and for a destroyed object.
        /// </summary>
        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        /// <summary>
        /// Destroys a component, or a GameObject with all its components and descendants, at once:
        /// every MonoBehaviour among them gets OnDestroy before any of them is marked destroyed.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Component[] parts = obj is GameObject gameObject ? gameObject.GetComponentsInChildren<Component>(true) : new[] { (Component)obj };
            foreach (MonoBehaviour behaviour in parts.OfType<MonoBehaviour>())
            {
                Engine.Stop(behaviour, null);
                behaviour.SendMessage("OnDestroy");
            }
            foreach (Component part in parts)
            {
                part.destroyed = true;
                part.gameObject.destroyed |= obj is GameObject;
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Renderer : Behaviour
    {
    }

    public class Collider : Behaviour
    {
    }

    public class Canvas : Behaviour
    {
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(string methodName)
        {
            Engine.Start(this, methodName, (IEnumerator)SendMessage(methodName));
        }

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Start(this, null, routine);
        }

        public void StopCoroutine(string methodName)
        {
            Engine.Stop(this, methodName);
        }

        /// <summary>
        /// Calls a parameterless method by name, private or protected alike, if the script has it.
        /// </summary>
        internal object SendMessage(string methodName)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            return method?.Invoke(this, null);
        }
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        public readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        /// <summary>
        /// Setting it keeps the local values.
        /// </summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        private N.Matrix4x4 LocalToWorld()
        {
            N.Matrix4x4 local = N.Matrix4x4.CreateScale(localScale.ToNumerics()) * N.Matrix4x4.CreateFromQuaternion(localRotation.ToNumerics()) * N.Matrix4x4.CreateTranslation(localPosition.ToNumerics());
            return parent == null ? local : local * parent.LocalToWorld();
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : Vector3.From(N.Vector3.Transform(localPosition.ToNumerics(), parent.LocalToWorld()));
            set
            {
                N.Matrix4x4 toLocal = N.Matrix4x4.Identity;
                if (parent != null)
                {
                    N.Matrix4x4.Invert(parent.LocalToWorld(), out toLocal);
                }
                localPosition = Vector3.From(N.Vector3.Transform(value.ToNumerics(), toLocal));
            }
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.From(N.Quaternion.Inverse(parent.rotation.ToNumerics())) * value;
        }

        /// <summary>
        /// Space.Self moves along the object's own axes, Space.World along the world's.
        /// </summary>
        public void Translate(Vector3 translation, Space relativeTo)
        {
            N.Vector3 move = translation.ToNumerics();
            if (relativeTo == Space.Self)
            {
                move = N.Vector3.Transform(move, rotation.ToNumerics());
            }
            position = Vector3.From(position.ToNumerics() + move);
        }

        /// <summary>
        /// Space.Self applies the Euler rotation after the local one (rotation * Euler), Space.World
        /// before the world one (Euler * rotation).
        /// </summary>
        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            if (relativeTo == Space.Self)
            {
                localRotation = localRotation * Quaternion.Euler(eulers);
            }
            else
            {
                rotation = Quaternion.Euler(eulers) * rotation;
            }
        }
    }

    /// <summary>
    /// Anchors are taken to coincide at the parent's pivot, so anchoredPosition is the local x and
    /// y, and the rect is sizeDelta around a centred pivot.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Rect rect => new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y);
    }

    public class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();
        private bool active = true;

        /// <summary>
        /// Each listed component is added; a RectTransform listed becomes the object's transform.
        /// </summary>
        public GameObject(string name, params Type[] componentTypes)
        {
            this.name = name;
            Add(componentTypes.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            foreach (Type type in componentTypes.Where(type => type != typeof(RectTransform)))
            {
                Add((Component)Activator.CreateInstance(type));
            }
        }

        public Transform transform { get; private set; }

        public bool activeSelf => active;

        public void SetActive(bool value)
        {
            active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)Add(new T());
        }

        private Component Add(Component component)
        {
            component.gameObject = this;
            transform ??= (Transform)component;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Engine.Add(behaviour);
            }
            return component;
        }

        /// <summary>
        /// The first component of type T, or null.
        /// </summary>
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// This object's components and all its descendants', depth first.
        /// </summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        private void Collect<T>(List<T> found, bool includeInactive)
        {
            if (active || includeInactive)
            {
                found.AddRange(components.OfType<T>());
                foreach (Transform child in transform.children)
                {
                    child.gameObject.Collect(found, includeInactive);
                }
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Time
    {
        public static float time => Engine.Clock;
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float time)
        {
            seconds = time;
        }
    }

    /// <summary>
    /// Kept in a text file, a "key&lt;TAB&gt;value" line each, written at every Set so that the next
    /// run sees it: the file that RAINSHADOW_PREFS names, else playerprefs.txt in the working
    /// directory. A missing key reads as 0.
    /// </summary>
    public static class PlayerPrefs
    {
        private static string FilePath => Environment.GetEnvironmentVariable("RAINSHADOW_PREFS") ?? "playerprefs.txt";

        private static Dictionary<string, string> Load()
        {
            if (!File.Exists(FilePath))
            {
                return new Dictionary<string, string>();
            }
            return File.ReadAllLines(FilePath).Select(line => line.Split('\t')).ToDictionary(pair => pair[0], pair => pair[1]);
        }

        private static void Save(string key, string value)
        {
            Dictionary<string, string> prefs = Load();
            prefs[key] = value;
            File.WriteAllLines(FilePath, prefs.Select(pair => pair.Key + "\t" + pair.Value));
        }

        public static bool HasKey(string key) => Load().ContainsKey(key);

        public static int GetInt(string key) => Load().TryGetValue(key, out string value) && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int number) ? number : 0;

        public static float GetFloat(string key) => Load().TryGetValue(key, out string value) && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float number) ? number : 0f;

        public static void SetInt(string key, int value) => Save(key, value.ToString(CultureInfo.InvariantCulture));

        public static void SetFloat(string key, float value) => Save(key, value.ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// The engine's frame loop on a simulated clock that moves FrameStep a frame. Each frame first
    /// runs Start once on every behaviour added since the last one, then resumes each coroutine
    /// that is due: after `yield return null` the next frame, after a WaitForSecondsRealtime once
    /// the clock has reached its end. A coroutine that throws is logged and ends.
    /// </summary>
    public static class Engine
    {
        public const float FrameStep = 1f / 64f;

        private class Routine
        {
            public MonoBehaviour owner;
            public string name;
            public IEnumerator body;
            public float resumeAt;
            public bool done;
        }

        private static int frame;
        private static readonly List<MonoBehaviour> unstarted = new List<MonoBehaviour>();
        private static readonly List<Routine> routines = new List<Routine>();

        public static float Clock => frame * FrameStep;

        /// <summary>
        /// A clean engine for a new scene: clock at zero, nothing to start, no coroutines.
        /// </summary>
        public static void Reset()
        {
            frame = 0;
            unstarted.Clear();
            routines.Clear();
        }

        /// <summary>
        /// Runs one frame at the current clock.
        /// </summary>
        public static void Frame()
        {
            Routine[] due = routines.Where(routine => routine.resumeAt <= Clock).ToArray();
            MonoBehaviour[] starting = unstarted.ToArray();
            unstarted.Clear();
            foreach (MonoBehaviour behaviour in starting.Where(behaviour => behaviour))
            {
                behaviour.SendMessage("Start");
            }
            foreach (Routine routine in due.Where(routine => !routine.done))
            {
                Step(routine);
            }
            routines.RemoveAll(routine => routine.done);
        }

        /// <summary>
        /// Advances the clock by the given seconds, running a frame at every step.
        /// </summary>
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameStep); i > 0; i--)
            {
                frame++;
                Frame();
            }
        }

        internal static void Add(MonoBehaviour behaviour)
        {
            unstarted.Add(behaviour);
        }

        internal static void Start(MonoBehaviour owner, string name, IEnumerator body)
        {
            var routine = new Routine { owner = owner, name = name, body = body };
            routines.Add(routine);
            Step(routine);
        }

        /// <summary>
        /// Stops the owner's coroutines started under the name, or all of them for a null name.
        /// </summary>
        internal static void Stop(MonoBehaviour owner, string name)
        {
            foreach (Routine routine in routines.Where(routine => routine.owner == owner && (name == null || routine.name == name)))
            {
                routine.done = true;
            }
        }

        private static void Step(Routine routine)
        {
            try
            {
                routine.done = !routine.body.MoveNext();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.GetType().Name + ": " + e.Message);
                routine.done = true;
                return;
            }
            routine.resumeAt = Clock + (routine.body.Current is WaitForSecondsRealtime wait ? wait.seconds : FrameStep);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
        public Color32 color = new Color32(255, 255, 255, 255);
        public int fontSize = 14;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// StartupScript only names this namespace.
    /// </summary>
    public static class SceneManager
    {
    }
}
