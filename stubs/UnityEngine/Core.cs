// Stand-in for the Unity engine's objects, components, lifecycle and coroutines. Engine is the
// host's side: the player builds scenes and runs frames through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's object model on a plain list of GameObjects. Instantiate deep-copies a tree
    /// and points its fields and event listeners at the clones. Components wake through AwakeOnce,
    /// and Engine.RunFrame calls Start, Update and coroutines by reflection in a fixed-step loop. A
    /// scene load waits in pendingScene until the frame ends, then destroys every root.
    /// </summary>
    public class Object
    {
        public string name;

        /// <summary>Clones an object tree with its components; references inside the tree point at the clones.</summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = original.CopyTree(map);
            foreach (Component c in map.Values.OfType<Component>())
            {
                for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = f.GetValue(c);
                        if (value is Object o && map.TryGetValue(o, out Object mapped))
                            f.SetValue(c, mapped);
                        else if (value is Events.UnityEvent e)
                            f.SetValue(c, e.Copy(map));
                    }
                }
            }
            copy.transform.SetParent(parent);
            copy.Register();
            return copy;
        }

        /// <summary>
        /// Only a GameObject is destroyed, and at once; Unity also destroys components, and it
        /// defers destruction to the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
                go.DestroyTree();
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> All = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal readonly List<GameObject> children = new List<GameObject>();
        internal GameObject parent;
        internal bool destroyed;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            // The built-in component is a RectTransform here, where Unity gives a new GameObject a
            // plain Transform.
            AddComponent<RectTransform>();
            All.Add(this);
        }

        GameObject() { }

        public GameObject gameObject => this;
        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (parent == null || parent.activeInHierarchy);

        /// <summary>
        /// Only Awake is sent on activation; OnEnable and OnDisable are never called, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
            if (activeInHierarchy)
                AwakeTree();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this, name = name };
            components.Add(c);
            if (activeInHierarchy)
                c.AwakeOnce();
            return c;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() where T : class => components.OfType<T>().ToArray();

        /// <summary>Finds an active object by name.</summary>
        public static GameObject Find(string name) => All.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        void AwakeTree()
        {
            foreach (Component c in components.ToArray())
                c.AwakeOnce();
            foreach (GameObject child in children.ToArray())
                if (child.active)
                    child.AwakeTree();
        }

        internal GameObject CopyTree(Dictionary<Object, Object> map)
        {
            var copy = new GameObject { name = name, active = active };
            map[this] = copy;
            foreach (Component c in components)
            {
                Component cc = c.Copy();
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (GameObject child in children)
            {
                GameObject cc = child.CopyTree(map);
                cc.parent = copy;
                copy.children.Add(cc);
            }
            return copy;
        }

        internal void Register()
        {
            All.Add(this);
            foreach (GameObject child in children)
                child.Register();
            if (activeInHierarchy)
                AwakeTree();
        }

        /// <summary>
        /// No OnDestroy message is sent, unlike Unity.
        /// </summary>
        internal void DestroyTree()
        {
            foreach (GameObject child in children.ToArray())
                child.DestroyTree();
            foreach (MonoBehaviour m in components.OfType<MonoBehaviour>())
                m.StopAllCoroutines();
            destroyed = true;
            All.Remove(this);
            parent?.children.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool awoken, started;

        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();

        internal virtual void AwakeOnce() { }

        internal virtual Component Copy()
        {
            var c = (Component)MemberwiseClone();
            c.awoken = c.started = false;
            return c;
        }
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;

        public Transform parent => gameObject.parent?.transform;

        /// <summary>
        /// Only the hierarchy changes here: localPosition is kept as it was, while Unity's
        /// SetParent keeps the world position by default.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            gameObject.parent?.children.Remove(gameObject);
            gameObject.parent = newParent?.gameObject;
            newParent?.gameObject.children.Add(gameObject);
        }

        public IEnumerator GetEnumerator() => gameObject.children.Select(c => c.transform).ToList().GetEnumerator();
    }

    public class RectTransform : Transform { }

    public class MonoBehaviour : Component
    {
        static readonly Dictionary<(Type, string), MethodInfo> Methods = new Dictionary<(Type, string), MethodInfo>();
        internal List<Coroutine> routines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { owner = this, routine = routine };
            routines.Add(co);
            Engine.Resume(co);
            return co;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in routines)
                co.done = true;
            routines.Clear();
        }

        internal void Call(string method)
        {
            if (!Methods.TryGetValue((GetType(), method), out MethodInfo m))
                Methods[(GetType(), method)] = m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            if (m == null)
                return;
            try { m.Invoke(this, null); }
            catch (TargetInvocationException e) { Debug.Log(GetType().Name + "." + method + ": " + e.InnerException.GetType().Name + ": " + e.InnerException.Message); }
        }

        internal override void AwakeOnce()
        {
            if (awoken)
                return;
            awoken = true;
            Call("Awake");
        }

        internal override Component Copy()
        {
            var c = (MonoBehaviour)base.Copy();
            c.routines = new List<Coroutine>();
            return c;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal long resumeFrame;
        internal double resumeTime;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    /// <summary>
    /// The host's side of the stand-in: game time advances a fixed step a frame; Start runs before
    /// a component's first Update; coroutines resume after Update; a scene load happens at the end
    /// of the frame, when every object is destroyed and SceneLoader builds the named scene.
    /// </summary>
    public static class Engine
    {
        public const float Step = 0.02f;
        public static double Time { get; private set; }
        public static long Frame { get; private set; }
        public static Action<string> SceneLoader;
        public static string LoadedScene { get; private set; }
        public static IReadOnlyList<GameObject> Objects => GameObject.All;
        internal static string pendingScene;
        internal static readonly HashSet<KeyCode> HeldKeys = new HashSet<KeyCode>();
        internal static readonly List<Task> Requests = new List<Task>();

        public static void LoadScene(string scene)
        {
            foreach (GameObject go in GameObject.All.Where(g => g.parent == null).ToList())
                go.DestroyTree();
            pendingScene = null;
            LoadedScene = scene;
            SceneLoader?.Invoke(scene);
        }

        public static void Run(double seconds)
        {
            for (int i = 0; i < Math.Round(seconds / Step); i++)
                RunFrame();
        }

        /// <summary>Holds a key down for one frame.</summary>
        public static void Press(KeyCode key)
        {
            HeldKeys.Add(key);
            RunFrame();
            HeldKeys.Remove(key);
        }

        public static void RunFrame()
        {
            // Requests finish within the frame that sent them, so runs are repeatable.
            Task.WaitAll(Requests.ToArray(), TimeSpan.FromSeconds(30));
            Requests.Clear();
            Frame++;
            Time += Step;
            List<MonoBehaviour> live = Live();
            foreach (MonoBehaviour m in live.Where(m => !m.started))
            {
                m.started = true;
                if (Alive(m))
                    m.Call("Start");
            }
            foreach (MonoBehaviour m in live)
                if (Alive(m))
                    m.Call("Update");
            foreach (Coroutine co in GameObject.All.SelectMany(g => g.components.OfType<MonoBehaviour>()).SelectMany(m => m.routines).ToList())
                if (!co.done && Frame >= co.resumeFrame && Time >= co.resumeTime - 1e-6)
                    Resume(co);
            if (pendingScene != null)
                LoadScene(pendingScene);
        }

        static List<MonoBehaviour> Live() =>
            GameObject.All.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        static bool Alive(Component c) => !c.gameObject.destroyed && c.gameObject.activeInHierarchy;

        internal static void Resume(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { LogException(e); more = false; }
            if (!more || co.done)
            {
                co.done = true;
                co.owner.routines.Remove(co);
                return;
            }
            co.resumeFrame = Frame + 1;
            co.resumeTime = co.routine.Current is WaitForSeconds w ? Time + w.seconds : 0;
        }

        internal static void LogException(Exception e) => Debug.Log(e.GetType().Name + ": " + e.Message);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    }
}

namespace UnityEngine.EventSystems { internal static class Namespace { } }
namespace UnityEngine.Networking { internal static class Namespace { } }
namespace UnityEngine.SocialPlatforms { internal static class Namespace { } }
