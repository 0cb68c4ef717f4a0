// Stand-in for Unity's player loop, written for this project: the host registers scenes and
// prefabs and calls frame() once a frame. Unity itself is not rebuilt.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        /// <summary>
        /// Each frame here always advances time by exactly this value, whereas Unity measures the
        /// real time between frames for Time.deltaTime and Time.unscaledDeltaTime.
        /// </summary>
        public const float frameTime = 1f / 60f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        private static readonly List<Object> toDestroy = new List<Object>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static string pendingScene;
        private static float fixedTime;

        public static string sceneName { get; private set; } = "";
        public static bool quitRequested { get; internal set; }
        public static int frameCount { get; private set; }
        /// <summary>
        /// Exceptions thrown by scripts; like Unity, the loop logs them and goes on.
        /// </summary>
        public static readonly List<Exception> errors = new List<Exception>();

        public static IEnumerable<GameObject> allObjects
        {
            get { return objects.Where(o => !o.destroyed); }
        }

        public static void registerScene(string name, Action build)
        {
            scenes[name] = build;
        }

        public static void registerPrefab(string path, Func<GameObject> build)
        {
            prefabs[path] = build;
        }

        /// <summary>
        /// Clears the world, the registries and the time settings (for tests).
        /// </summary>
        public static void reset()
        {
            objects.Clear();
            behaviours.Clear();
            toDestroy.Clear();
            scenes.Clear();
            prefabs.Clear();
            errors.Clear();
            pendingScene = null;
            sceneName = "";
            quitRequested = false;
            frameCount = 0;
            fixedTime = 0;
            Time.timeScale = 1;
            Input.clear();
            Physics2D.clear();
        }

        internal static void loadScene(string name)
        {
            pendingScene = name;
        }

        /// <summary>
        /// Loads a scene at once, outside a frame (the host's first scene).
        /// </summary>
        public static void startScene(string name)
        {
            pendingScene = name;
            switchScene();
        }

        internal static void destroyLater(Object obj)
        {
            if (!toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        public static void frame()
        {
            frameCount++;
            Time.unscaledDeltaTime = frameTime;
            Time.deltaTime = frameTime * Time.timeScale;

            startPending();
            fixedTime += Time.deltaTime;
            while (Time.timeScale > 0 && fixedTime >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedTime -= Time.fixedDeltaTime;
                startPending();
                foreach (Behaviour b in behaviours.ToList())
                {
                    if (b is MonoBehaviour m && m.started && isActive(b)) send(b, "FixedUpdate");
                }
                Physics2D.step(Time.fixedDeltaTime);
            }

            startPending();
            foreach (Behaviour b in behaviours.ToList())
            {
                if (b is MonoBehaviour m && m.started && isActive(b)) send(b, "Update");
            }

            Input.endFrame();
            flushDestroy();
            switchScene();
        }

        /// <summary>
        /// Start runs before a behaviour's first FixedUpdate, physics step or Update, including
        /// for objects that other Starts create.
        /// </summary>
        private static void startPending()
        {
            bool started = true;
            while (started)
            {
                started = false;
                foreach (Behaviour b in behaviours.ToList())
                {
                    if (b is MonoBehaviour m && !m.started && isActive(b))
                    {
                        m.started = true;
                        started = true;
                        send(b, "Start");
                    }
                }
            }
        }

        private static bool isActive(Behaviour b)
        {
            return !b.destroyed && b.enabled && !b.gameObject.destroyed && b.gameObject.activeInHierarchy;
        }

        private static void switchScene()
        {
            if (pendingScene == null) return;
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject go in objects.ToList())
            {
                if (go.transform.parent == null) destroyLater(go);
            }
            flushDestroy();
            objects.Clear();
            behaviours.Clear();
            sceneName = name;
            Action build;
            // A name with no registered builder still clears the world and sets sceneName, leaving
            // an empty scene; Unity's SceneManager.LoadScene instead logs an error for a scene it
            // cannot load and keeps the current one.
            if (scenes.TryGetValue(name, out build)) build();
        }

        private static void flushDestroy()
        {
            while (toDestroy.Count > 0)
            {
                Object obj = toDestroy[0];
                toDestroy.RemoveAt(0);
                if (obj.destroyed) continue;
                if (obj is GameObject go)
                {
                    destroyTree(go);
                    go.transform.SetParent(null, false);
                }
                else if (obj is Component c)
                {
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                    if (c is Behaviour b)
                    {
                        behaviours.Remove(b);
                        send(b, "OnDestroy");
                    }
                }
            }
        }

        private static void destroyTree(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components.ToList())
            {
                c.destroyed = true;
                if (c is Behaviour b)
                {
                    behaviours.Remove(b);
                    send(b, "OnDestroy");
                }
            }
            objects.Remove(go);
            foreach (Transform child in go.transform.children.ToList()) destroyTree(child.gameObject);
        }

        /// <summary>
        /// Calls the message by name on the most derived class that declares it, private or not.
        /// </summary>
        internal static void send(Behaviour b, string message, object arg = null)
        {
            Type type = b.GetType();
            MethodInfo method;
            if (!messages.TryGetValue((type, message), out method))
            {
                for (Type t = type; t != null && method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == (arg == null ? 0 : 1));
                }
                messages[(type, message)] = method;
            }
            if (method == null) return;
            try
            {
                method.Invoke(b, arg == null ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                errors.Add(e.InnerException);
                Console.Error.WriteLine(e.InnerException);
            }
        }
    }
}
