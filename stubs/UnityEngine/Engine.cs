// Stand-in for the Unity engine's player loop: the frame (Time, Awake, Start, Update, coroutines,
// plain 2D physics, destroys, scene loads), Input, Resources and SceneManager. The host (example/)
// registers the scene builders and prefabs and calls Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        static readonly List<(Object target, float time)> _destroys = new List<(Object, float)>();
        internal static string PendingScene;

        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static string SceneName { get; private set; }
        // The Photon stand-in's dispatch, run each frame before Update, and its reset.
        public static Action Network, Cleared;

        // Ends everything, kept objects and prefabs too, for a fresh start.
        public static void Clear()
        {
            foreach (GameObject go in Objects.ToList()) DestroyNow(go);
            Objects.Clear();
            Behaviours.Clear();
            _destroys.Clear();
            Physics2D.Clear();
            Resources.Prefabs.Clear();
            Time.time = 0;
            PendingScene = null;
            Cleared?.Invoke();
        }

        internal static IEnumerable<GameObject> ActiveObjects() => Objects.Where(go => !go.Asset && go.activeInHierarchy).ToList();

        static bool Runs(MonoBehaviour m) => !m.Destroyed && !m.gameObject.Asset && m.gameObject.activeInHierarchy;

        public static void Frame()
        {
            Time.time += Time.deltaTime;
            for (List<MonoBehaviour> fresh; (fresh = Behaviours.Where(m => Runs(m) && (!m.Awoken || m.enabled && !m.Started)).ToList()).Count > 0;)
            {
                foreach (MonoBehaviour m in fresh.Where(m => !m.Awoken)) { m.Awoken = true; Call(m, "Awake"); }
                foreach (MonoBehaviour m in fresh.Where(m => m.enabled && !m.Started)) { m.Started = true; Call(m, "Start"); }
            }
            Network?.Invoke();
            foreach (MonoBehaviour m in Behaviours.ToList())
                if (Runs(m) && m.enabled && m.Started) Call(m, "Update");
            foreach (MonoBehaviour m in Behaviours.ToList())
            {
                m.Coroutines.RemoveAll(stack => stack.Count == 0);
                if (!Runs(m)) m.Coroutines.Clear();
                foreach (var stack in m.Coroutines.ToList())
                    if (Due(stack.Peek().Current)) Resume(m, stack);
            }
            Physics2D.Step();
            foreach (var d in _destroys.Where(d => d.time <= Time.time).ToList())
            {
                _destroys.Remove(d);
                DestroyNow(d.target);
            }
            if (PendingScene != null) LoadScene();
            Input.EndFrame();
        }

        static bool Due(object current) => !(current is WaitForSeconds wait) || Time.time >= wait.Until;

        // Runs a coroutine to its next wait; a yielded IEnumerator runs nested to its end first.
        internal static void Resume(MonoBehaviour owner, Stack<IEnumerator> stack)
        {
            while (stack.Count > 0 && Runs(owner))
            {
                IEnumerator top = stack.Peek();
                if (!Invoke(owner, () => top.MoveNext())) { stack.Pop(); continue; }
                if (top.Current is IEnumerator nested) { stack.Push(nested); continue; }
                if (top.Current is WaitForSeconds wait) wait.Until = Time.time + wait.Seconds;
                return;
            }
        }

        static void LoadScene()
        {
            string scene = PendingScene;
            PendingScene = null;
            foreach (GameObject go in Objects.Where(go => !go.Asset && !go.Root.Kept).ToList()) DestroyNow(go);
            SceneName = scene;
            Console.WriteLine("Scene: " + scene);
            Scenes[scene]();
        }

        internal static void Destroy(Object target, float delay) => _destroys.Add((target, Time.time + delay));

        static void DestroyNow(Object target)
        {
            if (target.Destroyed) return;
            target.Destroyed = true;
            if (target is Component c)
            {
                c.gameObject.Components.Remove(c);
                Behaviours.Remove(c as MonoBehaviour);
                return;
            }
            var go = (GameObject)target;
            foreach (Transform child in go.transform.Children.ToList()) DestroyNow(child.gameObject);
            foreach (Component component in go.Components.ToList()) DestroyNow(component);
            go.transform.SetParent(null);
            go.transform.Destroyed = true;
            Objects.Remove(go);
        }

        // Calls a message method, public or not, as Unity does: an exception is logged and the frame goes on.
        internal static void Call(MonoBehaviour target, string name, params object[] args)
        {
            MethodInfo method = target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null) Invoke(target, () => method.Invoke(target, args.Take(method.GetParameters().Length).ToArray()));
        }

        static bool Invoke(MonoBehaviour target, Func<object> action)
        {
            try { return action() is true; }
            catch (Exception e)
            {
                e = e is TargetInvocationException t ? t.InnerException : e;
                Console.WriteLine($"{e.GetType().Name} in {target.GetType().Name}: {e.Message}");
                return false;
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Fixed at one sixtieth of a second in this stub, so each Frame advances time by the same
        /// step; in Unity it is the measured length of the last frame.
        /// </summary>
        public static float deltaTime => 1f / 60;
    }

    public static class Input
    {
        static bool _held, _wasHeld;
        public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        public static Vector3 mousePosition { get; private set; }

        // Set by the host before a frame: the mouse and button 0.
        public static void SetMouse(float x, float y, bool held)
        {
            _held = held;
            mousePosition = new Vector3(x, y, 0);
        }

        internal static void EndFrame() => _wasHeld = _held;

        /// <summary>
        /// The button argument is ignored here: every button reports the single held flag that
        /// SetMouse sets, while Unity tracks each mouse button separately.
        /// </summary>
        public static bool GetMouseButton(int button) => _held;
        public static bool GetMouseButtonDown(int button) => _held && !_wasHeld;
        public static bool GetMouseButtonUp(int button) => !_held && _wasHeld;
        public static float GetAxis(string axisName) => Axes.TryGetValue(axisName, out float value) ? value : 0;
    }

    public class WaitForSeconds
    {
        internal readonly float Seconds;
        internal float Until;
        public WaitForSeconds(float seconds) { Seconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();

        // The host registers a prefab: an asset outside the scene.
        public static GameObject Register(GameObject prefab)
        {
            foreach (GameObject go in Engine.Objects.Where(go => go.transform.Root == prefab.transform)) go.Asset = true;
            Prefabs[prefab.name] = prefab;
            return prefab;
        }

        /// <summary>
        /// An unregistered path throws KeyNotFoundException in this stub, unlike Unity, which
        /// returns null.
        /// </summary>
        public static T Load<T>(string path) where T : Object => Prefabs[path] as T;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// Draws nothing in this stub; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.PendingScene = sceneName;
    }
}
