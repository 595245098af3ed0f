// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement): only the members that
// the game's scripts call, and a host (Host.AddScene, Host.Step) that runs them frame by frame as
// the engine would. No renderer, and no physics but an overlap check of circle colliders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object
    {
        public string name;

        // Copies the object and its components; fields that point at the original's own object or
        // components point at the copy's.
        public static GameObject Instantiate(GameObject original, Transform parent = null)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.SetActive(original.activeSelf);
            copy.transform.position = original.transform.position;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.parent = parent;
            var map = new Dictionary<object, object> { [original] = copy, [original.transform] = copy.transform };
            foreach (Component c in original.components.Skip(1)) map[c] = c.Copy();
            foreach (Component c in original.components.Skip(1))
            {
                var clone = (Component)map[c];
                for (Type t = clone.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(clone) is object value && map.TryGetValue(value, out object own)) f.SetValue(clone, own);
                copy.Attach(clone, false);
            }
            // Awake runs here on every copied component even when the copy is inactive, as copies
            // of the inactive bubble prefab are, and children are not copied; Unity waits for the
            // first activation and copies the whole hierarchy.
            foreach (Component c in copy.components) Host.Send(c, "Awake");
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Host.components.Where(c => c.gameObject.activeInHierarchy).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only the flag changes here: no OnEnable or OnDisable is sent, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string value) => tag == value;

        /// <summary>
        /// Awake runs at once here even on an inactive object such as the prefab; Unity delays it
        /// until the object is activated.
        /// </summary>
        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T(), true);

        internal Component Attach(Component component, bool awake)
        {
            component.gameObject = this;
            components.Add(component);
            Host.components.Add(component);
            if (awake) Host.Send(component, "Awake");
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SendMessage(string methodName, object value = null)
        {
            // A message that no component handles is dropped silently here; Unity's default
            // SendMessage logs an error when there is no receiver.
            foreach (Component c in components.ToArray()) Host.Send(c, methodName, value);
        }

        public static GameObject Find(string name) =>
            Host.components.OfType<Transform>().Select(t => t.gameObject).FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class MonoBehaviour : Component
    {
        // Runs the routine to its first yield at once; the host resumes it in later frames.
        public void StartCoroutine(IEnumerator routine) => Host.Resume(new Host.Routine { owner = this, body = routine });
        public void StopCoroutine(IEnumerator routine) => Host.routines.RemoveAll(r => r.owner == this && r.body == routine);
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent;
        public void Translate(Vector3 translation) => position += translation;
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    // Blank placeholder: no art is drawn.
    public class Sprite : Object { }

    public class Collider2D : Component { }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Animator : Component
    {
        public string state;
        public void Play(string stateName) => state = stateName;
        /// <summary>
        /// Does nothing here, unlike Unity's, which leaves playback mode.
        /// </summary>
        public void StopPlayback() { }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public struct Vector2
    {
        public float x, y;
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
        public static Vector3 operator -(Vector3 a) => a * -1;
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 toTarget = target - current;
            float distance = toTarget.magnitude;
            return distance <= maxDistanceDelta ? target : current + toTarget * (maxDistanceDelta / distance);
        }
    }

    public static class Mathf
    {
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Min(float a, float b) => Math.Min(a, b);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
    }

    public static class Random
    {
        private static System.Random random = new System.Random();
        public static void InitState(int seed) => random = new System.Random(seed);
        public static float value => (float)random.NextDouble();
        /// <summary>
        /// Never returns max here, as NextDouble stays below 1; Unity's float Range can return
        /// either end.
        /// </summary>
        public static float Range(float min, float max) => min + value * (max - min);
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void Save() { }
    }

    // What the engine does around the scripts: scenes, and the frame loop.
    public static class Host
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float until;
        }

        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Routine> routines = new List<Routine>();
        private static readonly HashSet<Component> started = new HashSet<Component>();
        private static HashSet<(Component, Component)> touching = new HashSet<(Component, Component)>();
        internal static string activeScene, pendingScene;

        // The builder makes the scene's objects, as the scene file would.
        public static void AddScene(string name, Action builder) => scenes[name] = builder;

        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (Component c in Live()) if (started.Add(c)) Send(c, "Start");
            foreach (Component c in Live()) Send(c, "Update");
            foreach (Routine r in routines.ToArray())
                if (routines.Contains(r) && r.owner.gameObject.activeInHierarchy && Time.time > r.until) Resume(r);
            // Triggers here fire for any two overlapping circle colliders, after Update and the
            // coroutines; Unity needs a trigger collider and a Rigidbody2D and runs physics
            // callbacks before Update.
            CheckTriggers();
            if (pendingScene == null) return;
            components.Clear();
            routines.Clear();
            started.Clear();
            touching.Clear();
            activeScene = pendingScene;
            pendingScene = null;
            scenes[activeScene]();
        }

        private static IEnumerable<Component> Live() => components.ToArray().Where(c => c.gameObject.activeInHierarchy);

        internal static void Resume(Routine r)
        {
            routines.Remove(r);
            if (!r.body.MoveNext()) return;
            r.until = Time.time + ((r.body.Current as WaitForSeconds)?.seconds ?? 0f);
            routines.Add(r);
        }

        // Sends OnTriggerEnter2D to both objects when two circles start to overlap.
        private static void CheckTriggers()
        {
            CircleCollider2D[] live = Live().OfType<CircleCollider2D>().ToArray();
            var now = new HashSet<(Component, Component)>();
            for (int i = 0; i < live.Length; i++)
                for (int j = i + 1; j < live.Length; j++)
                {
                    CircleCollider2D a = live[i], b = live[j];
                    if (Vector3.Distance(a.transform.position, b.transform.position) > a.radius + b.radius) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    a.gameObject.SendMessage("OnTriggerEnter2D", b);
                    b.gameObject.SendMessage("OnTriggerEnter2D", a);
                }
            touching = now;
        }

        internal static void Send(Component c, string methodName, object value = null)
        {
            MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        // Finishes at the end of the frame, as in Unity.
        public static void LoadScene(string sceneName)
        {
            if (Host.scenes.ContainsKey(sceneName)) Host.pendingScene = sceneName;
            else Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: it is not registered.");
        }

        public static Scene GetActiveScene() => new Scene { name = Host.activeScene };
    }
}
