// Stand-in for the Unity engine, which no package serves: not Unity, only the members that the scripts call, run as
// Unity runs them (messages by name, frames, triggers, mouse, coroutines, scenes), and what a host needs to drive
// them: new GameObject(name), AddComponent, Collider2D.size, prefabs, Resources.prefabs, Application.scenes,
// Input.mousePosition and Input.button, and Application.RunFrame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Only a GameObject can be passed: a component throws InvalidCastException here, whereas
        /// Unity destroys just that component.
        /// </summary>
        public static void Destroy(Object obj) => ((GameObject)obj).doomed = true;

        public static Object Instantiate(Object original)
        {
            var from = (GameObject)original;
            var copy = new GameObject(from.name + "(Clone)") { tag = from.tag, active = from.active };
            copy.components.Clear();
            foreach (var component in from.components)
            {
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                clone.started = false;
                copy.components.Add(clone);
            }
            copy.SendMessage("Awake");
            return copy;
        }

        /// <summary>
        /// The rotation is ignored here, unlike Unity, which gives the copy that rotation.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var copy = (GameObject)Instantiate(original);
            copy.transform.position = position;
            return copy;
        }

        /// <summary>
        /// Only a GameObject can be passed: a component throws InvalidCastException, whereas Unity
        /// keeps the component's object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true, kept, doomed;
        internal readonly List<Component> components = new();

        /// <summary>A prefab is kept out of the scene: it gets no messages until Instantiate copies it in.</summary>
        public GameObject(string name, bool prefab = false)
        {
            this.name = name;
            AddComponent<Transform>();
            if (!prefab) Application.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        internal bool Live => active && Application.objects.Contains(this);

        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (Live) Application.Call(component, "Awake");
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => Application.objects.FirstOrDefault(o => o.active && o.name == name);

        /// <summary>
        /// A tag that is not defined gives an empty array here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Application.objects.Where(o => o.active && o.tag == tag).ToArray();

        internal void SendMessage(string message, params object[] args)
        {
            foreach (var component in components.ToArray())
                if (Live) Application.Call(component, message, args);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool started;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine, double wake)> routines = new();

        public void StartCoroutine(IEnumerator routine) => Application.Step(this, routine);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            StartCoroutine(Repeat(methodName, time, repeatRate));

        IEnumerator Repeat(string methodName, float time, float repeatRate)
        {
            yield return new WaitForSeconds(time);
            while (true)
            {
                Application.Call(this, methodName);
                yield return new WaitForSeconds(repeatRate);
            }
        }
    }

    public class Transform : Component
    {
        public Vector3 position, eulerAngles;
        public void Translate(Vector3 translation) => position += translation;
        public void Rotate(Vector3 eulers) => eulerAngles += eulers;
    }

    /// <summary>A box of size, centred on its object.</summary>
    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);

        /// <summary>Whether this box overlaps the box of the given size centred on the given point.</summary>
        internal bool Overlaps(Vector3 centre, Vector2 extent) =>
            Math.Abs(transform.position.x - centre.x) * 2 < size.x + extent.x &&
            Math.Abs(transform.position.y - centre.y) * 2 < size.y + extent.y;
    }

    public class AudioClip : Object { }

    /// <summary>There is no sound device: playing prints a line naming the clip.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public void Play() => Console.WriteLine($"sound: {clip?.name}");
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) =>
            Console.WriteLine($"sound: {clip?.name} at {position.x} {position.y}");
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Quaternion
    {
        public static Quaternion identity => default;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        public static float deltaTime;
        internal static double now;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool button;
        /// <summary>
        /// Only button 0 is ever pressed here: any other index gives false, unlike Unity, which
        /// reports every button.
        /// </summary>
        public static bool GetMouseButton(int index) => index == 0 && button;
    }

    /// <summary>Orthographic, on a 1080 x 1920 screen: one world unit is 100 pixels, the world's origin at the centre.</summary>
    public class Camera
    {
        public static Camera main = new Camera();
        public Vector3 WorldToScreenPoint(Vector3 p) => new Vector3(p.x * 100 + 540, p.y * 100 + 960, p.z);
        public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3((p.x - 540) / 100, (p.y - 960) / 100, p.z);
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public static class Random
    {
        public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
    }

    public static class Resources
    {
        public static readonly Dictionary<string, Object> prefabs = new();
        public static Object Load(string path, Type systemTypeInstance) => prefabs.GetValueOrDefault(path);
    }

    /// <summary>Ints kept in a file in the working directory, one "key=value" a line.</summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";

        static Dictionary<string, int> Read() => File.Exists(FileName)
            ? File.ReadAllLines(FileName).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new();

        public static int GetInt(string key) => Read().GetValueOrDefault(key);

        public static void SetInt(string key, int value)
        {
            var all = Read();
            all[key] = value;
            File.WriteAllLines(FileName, all.Select(p => $"{p.Key}={p.Value}"));
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public static class Application
    {
        /// <summary>The scenes in build order, each with what builds it.</summary>
        public static readonly List<(string name, Action build)> scenes = new();
        public static int loadedLevel;
        internal static readonly List<GameObject> objects = new();
        static int? levelToLoad;
        static HashSet<(Collider2D, Collider2D)> touching = new();
        static Collider2D held;
        static bool wasDown;

        public static void LoadLevel(string name) => levelToLoad = scenes.FindIndex(s => s.name == name);
        public static void LoadLevel(int index) => levelToLoad = index;

        internal static void Call(Component component, string message, params object[] args)
        {
            var method = component.GetType().GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (method != null && method.GetParameters().Length == args.Length)
                method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        /// <summary>Runs a coroutine to its next yield and, unless it has ended, keeps it until its wait is over.</summary>
        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                MonoBehaviour.routines.Add((owner, routine, Time.now + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        /// <summary>Runs one frame of the given length.</summary>
        public static void RunFrame(float seconds)
        {
            Time.deltaTime = seconds;
            Time.now += seconds;

            var colliders = Colliders();
            var overlapping = new HashSet<(Collider2D, Collider2D)>();
            // Any two enabled colliders on different active objects raise trigger messages here.
            // Unity needs a Rigidbody2D and a collider set as a trigger.
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if (colliders[i].gameObject != colliders[j].gameObject &&
                        colliders[i].Overlaps(colliders[j].transform.position, colliders[j].size))
                        overlapping.Add((colliders[i], colliders[j]));
            foreach (var (a, b) in overlapping.Except(touching).ToList())
            {
                a.gameObject.SendMessage("OnTriggerEnter2D", b);
                b.gameObject.SendMessage("OnTriggerEnter2D", a);
            }
            foreach (var (a, b) in touching.Except(overlapping).ToList())
            {
                a.gameObject.SendMessage("OnTriggerExit2D", b);
                b.gameObject.SendMessage("OnTriggerExit2D", a);
            }
            touching = overlapping;

            if (Input.button && !wasDown)
            {
                var point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                held = null;
                foreach (var collider in Colliders())
                    if (collider.Overlaps(point, default) && (held == null || collider.transform.position.z <= held.transform.position.z))
                        held = collider;
                held?.gameObject.SendMessage("OnMouseDown");
            }
            else if (Input.button)
                held?.gameObject.SendMessage("OnMouseDrag");
            else if (wasDown)
                held?.gameObject.SendMessage("OnMouseUp");
            wasDown = Input.button;

            var live = objects.Where(o => o.active).ToList();
            foreach (var component in live.SelectMany(o => o.components).Where(c => !c.started).ToList())
                if (component.gameObject.Live)
                {
                    component.started = true;
                    Call(component, "Start");
                }
            foreach (var component in live.SelectMany(o => o.components).Where(c => c.started).ToList())
                if (component.gameObject.Live) Call(component, "Update");

            foreach (var entry in MonoBehaviour.routines.ToList())
            {
                if (entry.owner.gameObject.Live && Time.now + 1e-4 < entry.wake) continue;
                MonoBehaviour.routines.Remove(entry);
                if (entry.owner.gameObject.Live) Step(entry.owner, entry.routine);
            }

            objects.RemoveAll(o => o.doomed);
            if (levelToLoad is int level)
            {
                levelToLoad = null;
                objects.RemoveAll(o => !o.kept);
                loadedLevel = level;
                scenes[level].build();
            }
        }

        static List<Collider2D> Colliders() =>
            objects.Where(o => o.active).SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}
