// Stand-in for the Unity engine's player loop: lifecycle calls, coroutines, Invoke, Destroy at the
// end of the frame and scene loading from the scene tables that the start program registers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Runtime
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly Dictionary<string, SceneTable> scenes = new Dictionary<string, SceneTable>();
        internal static string activeSceneName = "";
        internal static string pendingScene;
        internal static bool building;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Every line that Debug wrote, for a run or a test to read.</summary>
        public static readonly List<string> Log = new List<string>();
        public static int frameCount { get; private set; }
        /// <summary>Whether Debug also writes to the console.</summary>
        public static bool Echo = true;

        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float at;
        }

        public static void RegisterScene(string name, SceneTable table) { scenes[name] = table; }

        /// <summary>Destroys every object, the kept ones too, and loads the scene at once.</summary>
        public static void Start(string scene)
        {
            foreach (GameObject go in roots.ToList()) DestroyNow(go);
            roots.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            Input.Clear();
            TouchScreenKeyboard.current = null;
            Time.time = 0;
            LoadNow(scene);
        }

        /// <summary>One frame of the player loop, dt seconds long.</summary>
        public static void Frame(float dt)
        {
            frameCount++;
            Time.deltaTime = dt;
            Time.time += dt;
            for (int guard = 0; guard < 100; guard++)
            {
                var toStart = Behaviours().Where(b => b.enabled && !b.started).ToList();
                if (toStart.Count == 0) break;
                foreach (MonoBehaviour b in toStart)
                {
                    if (b.started || !b.isActiveAndEnabled) continue;
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (MonoBehaviour b in Behaviours().ToList())
            {
                if (b.started && b.isActiveAndEnabled && !b.destroyed) Call(b, "Update");
            }
            RunCoroutines(false);
            foreach (Invocation inv in invokes.Where(i => i.at <= Time.time).ToList())
            {
                invokes.Remove(inv);
                if (!inv.owner.destroyed) Call(inv.owner, inv.method);
            }
            RunCoroutines(true);
            foreach (Object o in destroyQueue.ToList()) DestroyNow(o);
            destroyQueue.Clear();
            coroutines.RemoveAll(c => c.done);
            Input.EndFrame();
            if (pendingScene != null)
            {
                string s = pendingScene;
                pendingScene = null;
                LoadNow(s);
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (co.Ready(endOfFrame)) co.Step();
            }
        }

        static void LoadNow(string scene)
        {
            if (!scenes.TryGetValue(scene, out SceneTable table))
            {
                Debug.LogError("Scene '" + scene + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject go in roots.Where(r => !r.dontDestroy).ToList()) DestroyNow(go);
            activeSceneName = scene;
            var made = table.Build();
            foreach (GameObject go in made) Activate(go);
        }

        internal static IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (GameObject go in AllActiveObjects())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour mb) yield return mb;
                }
            }
        }

        /// <summary>The components of type T on active objects, in the order of AllActiveObjects.</summary>
        public static List<T> FindAll<T>()
        {
            return AllActiveObjects().SelectMany(g => g.components.OfType<T>()).ToList();
        }

        /// <summary>Active objects, depth first, in the order they were made.</summary>
        public static IEnumerable<GameObject> AllActiveObjects()
        {
            foreach (GameObject r in roots.ToArray())
            {
                foreach (GameObject g in Walk(r)) yield return g;
            }
        }

        static IEnumerable<GameObject> Walk(GameObject go)
        {
            if (!go.activeInHierarchy) yield break;
            yield return go;
            foreach (Transform t in go.transform.children.ToArray())
            {
                foreach (GameObject g in Walk(t.gameObject)) yield return g;
            }
        }

        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb) Wake(mb);
                if (!go.activeInHierarchy) return;
            }
            foreach (Transform t in go.transform.children.ToArray())
            {
                if (t.gameObject.activeSelf) Activate(t.gameObject);
            }
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.onEnabled && mb.gameObject.activeInHierarchy && !mb.destroyed)
            {
                mb.onEnabled = true;
                Call(mb, "OnEnable");
            }
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (!mb.onEnabled) return;
            mb.onEnabled = false;
            Call(mb, "OnDisable");
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    foreach (Coroutine co in coroutines) if (co.owner == mb) co.done = true;
                    Disable(mb);
                }
            }
            foreach (Transform t in go.transform.children.ToArray())
            {
                if (t.gameObject.activeSelf) Deactivate(t.gameObject);
            }
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                foreach (Transform t in go.transform.children.ToArray()) DestroyNow(t.gameObject);
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
                    c.destroyed = true;
                }
                if (go.transform.parentValue != null) go.transform.parentValue.children.Remove(go.transform);
                roots.Remove(go);
                go.destroyed = true;
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    if (c.gameObject.activeInHierarchy) Disable(mb);
                    if (mb.awoken) Call(mb, "OnDestroy");
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
        }

        /// <summary>Calls a lifecycle or message method, public or private, as Unity does.</summary>
        internal static void Call(MonoBehaviour mb, string name)
        {
            Type type = mb.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                {
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[(type, name)] = m;
            }
            if (m != null) Guard(() => m.Invoke(mb, null));
        }

        /// <summary>An exception in a script is logged and the loop goes on, as in Unity.</summary>
        internal static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
            }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        object waitFor;
        int waitFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            root = routine;
            stack.Push(routine);
        }

        internal bool Ready(bool endOfFrame)
        {
            switch (waitFor)
            {
                case WaitForEndOfFrame _: return endOfFrame;
                case WaitForSeconds w: return !endOfFrame && Time.time >= w.until;
                case AsyncOperation op: return !endOfFrame && op.isDone;
                case Coroutine c: return !endOfFrame && c.done;
                default: return !endOfFrame && Runtime.frameCount > waitFrame;
            }
        }

        internal void Step()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more = false;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
                    done = true;
                    return;
                }
                if (done) return;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) { done = true; return; }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested) { stack.Push(nested); continue; }
                if (current is WaitForSeconds w) w.until = Time.time + w.seconds;
                waitFor = current;
                waitFrame = Runtime.frameCount;
                return;
            }
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        internal float until;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        internal volatile bool done;
        public bool isDone { get { return done; } }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Only the name is carried; Unity's Scene also has members such as buildIndex and isLoaded.
    /// </summary>
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { name = Runtime.activeSceneName }; }

        /// <summary>
        /// In this stub the scene is only queued, like LoadScene, and is swapped at the end of the
        /// current frame, and the returned operation is already done. In Unity the load runs over
        /// later frames and isDone becomes true only when it finishes.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            LoadScene(sceneName);
            return new AsyncOperation { done = true };
        }

        /// <summary>The scene is replaced at the end of the frame.</summary>
        public static void LoadScene(string sceneName) { Runtime.pendingScene = sceneName; }
    }
}
