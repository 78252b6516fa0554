// Stand-in for the Unity engine, which does not run here and is not rebuilt: the members that
// src/ and example/ call, doing plainly what the engine does for these scripts (lifecycle calls,
// frames, scaled time, coroutines, Invoke, scene loads). Engine is the host's side.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Only null gives false here. In Unity, a destroyed object also converts to false.
        /// </summary>
        public static implicit operator bool(Object o) => o != null;
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        /// <summary>
        /// Starts false, so a new GameObject stays inactive until the host or SetActive turns it
        /// on. In Unity, a new GameObject is active at once.
        /// </summary>
        public bool activeSelf;
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { name = name, gameObject = this };
            components.Add(component);
            if (activeSelf)
            {
                Engine.Call(component, "OnEnable");
            }
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            bool enable = value && !activeSelf;
            activeSelf = value;
            if (enable)
            {
                SendMessage("OnEnable");
            }
        }

        /// <summary>
        /// Calls the named method, private ones too, on each script of an active object.
        /// </summary>
        public void SendMessage(string method, object value = null) =>
            Engine.Each(components.OfType<MonoBehaviour>().ToList(), method, value);

        /// <summary>
        /// A tag that is not defined gives an empty array here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.objects.Where(o => o.activeSelf && o.tag == tag).ToArray();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);

        public void Invoke(string method, float time) => StartCoroutine(Later(method, time));

        IEnumerator Later(string method, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.Call(this, method);
        }
    }

    public class WaitForSeconds
    {
        public float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class AsyncOperation
    {
        public bool isDone;
        public float progress;
        internal string scene;
    }

    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public double until;
        }

        public static List<GameObject> objects = new List<GameObject>();
        public static string scene;
        public static Action<string> build;
        public static bool quit;
        static List<Routine> routines = new List<Routine>();
        static AsyncOperation loading;
        static int frame;
        static double time;

        public static void Call(object target, string method, object value = null)
        {
            MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value });
        }

        /// <summary>
        /// Discards the current scene's objects with their coroutines and invokes, then has the
        /// host build the named scene.
        /// </summary>
        public static void Load(string name)
        {
            objects.ForEach(o => o.activeSelf = false);
            objects.Clear();
            routines.Clear();
            loading = null;
            scene = name;
            build(name);
        }

        public static AsyncOperation LoadNext(string name)
        {
            loading = new AsyncOperation { scene = name };
            return loading;
        }

        public static void Run(MonoBehaviour owner, IEnumerator body) => Step(new Routine { owner = owner, body = body });

        static void Step(Routine r)
        {
            routines.Remove(r);
            if (r.body.MoveNext())
            {
                r.frame = frame;
                r.until = time + ((r.body.Current as WaitForSeconds)?.seconds ?? 0);
                routines.Add(r);
            }
        }

        /// <summary>
        /// Runs one frame: Start once, FixedUpdate unless time is frozen, Update, then the
        /// coroutines and invokes that are due.
        /// </summary>
        public static void Frame(float step)
        {
            if (loading != null)
            {
                AsyncOperation op = loading;
                Load(op.scene);
                op.isDone = true;
                op.progress = 1;
            }
            frame++;
            Time.deltaTime = step * Time.timeScale;
            time += Time.deltaTime;
            List<MonoBehaviour> scripts = objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            List<MonoBehaviour> fresh = scripts.Where(s => !s.started).ToList();
            fresh.ForEach(s => s.started = true);
            Each(fresh, "Start");
            if (Time.timeScale > 0)
            {
                Each(scripts, "FixedUpdate");
            }
            Each(scripts, "Update");
            foreach (Routine r in routines.Where(r => frame > r.frame && time >= r.until).ToList())
            {
                if (r.owner.gameObject.activeSelf)
                {
                    Step(r);
                }
            }
        }

        /// <summary>
        /// Calls the named method on each script whose object is still active.
        /// </summary>
        internal static void Each(List<MonoBehaviour> scripts, string method, object value = null)
        {
            foreach (MonoBehaviour script in scripts)
            {
                if (script.gameObject.activeSelf)
                {
                    Call(script, method, value);
                }
            }
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 right = Vector3.right, up = Vector3.up, forward = Vector3.forward;

        public void LookAt(Transform target) => LookAt(target.position);

        public void LookAt(Vector3 point)
        {
            forward = (point - position).normalized;
            right = Vector3.Cross(Vector3.up, forward).normalized;
            up = Vector3.Cross(forward, right);
        }

        /// <summary>
        /// Moves along the object's own axes.
        /// </summary>
        public void Translate(Vector3 v) => position = position + right * v.x + up * v.y + forward * v.z;

        /// <summary>
        /// Turns by x degrees about the object's own x axis; the scripts turn about no other.
        /// </summary>
        public void Rotate(float x, float y, float z)
        {
            float c = MathF.Cos(x * MathF.PI / 180), s = MathF.Sin(x * MathF.PI / 180);
            (up, forward) = (up * c + forward * s, forward * c - up * s);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        /// <summary>
        /// A zero vector gives components that are not numbers here, since the code divides by a
        /// zero magnitude. Unity returns the zero vector instead.
        /// </summary>
        public Vector3 normalized => this * (1 / magnitude);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public static class Mathf
    {
        public static int RoundToInt(float f) => (int)Math.Round(f);

        public static float Round(float f) => MathF.Round(f);

        public static float Abs(float f) => Math.Abs(f);

        public static int Max(int a, int b) => Math.Max(a, b);
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static KeyCode? released;

        public static bool GetKeyUp(KeyCode key) => released == key;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for the process, unlike Unity, which keeps PlayerPrefs on
        /// disk between runs.
        /// </summary>
        static Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key) => values.GetValueOrDefault(key) as int? ?? 0;

        public static void SetInt(string key, int value) => values[key] = value;

        public static string GetString(string key) => values.GetValueOrDefault(key) as string ?? "";

        public static void SetString(string key, string value) => values[key] = value;

        public static void DeleteAll() => values.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;

        /// <summary>
        /// Prints the address instead of opening it, as Unity would.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class Collider : Component
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;

        /// <summary>
        /// Plays nothing here, unlike Unity, which plays the clip once on this source.
        /// </summary>
        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    /// <summary>
    /// Has no effect here: unlike Unity, AddComponent does not add the type this attribute names.
    /// </summary>
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }
}
