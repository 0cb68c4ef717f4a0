// Stand-in for Unity's engine services (Time, Input, KeyCode, PlayerPrefs, Resources, scenes,
// Camera, renderers, Animator, Debug, Cursor, Application), written for this project. Unity
// itself is not rebuilt: the host feeds the input and runs the loop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get; set; } = 0.02f;
    }

    /// <summary>
    /// Keys are fed by the host: press (down for one frame), hold and release.
    /// </summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> tapped = new HashSet<KeyCode>();

        public static bool anyKeyDown { get { return down.Count > 0; } }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return up.Contains(key);
        }

        /// <summary>
        /// Down for the next frame, released after it.
        /// </summary>
        public static void press(KeyCode key)
        {
            hold(key);
            tapped.Add(key);
        }

        public static void hold(KeyCode key)
        {
            if (held.Add(key)) down.Add(key);
        }

        public static void release(KeyCode key)
        {
            if (held.Remove(key)) up.Add(key);
        }

        internal static void endFrame()
        {
            down.Clear();
            up.Clear();
            foreach (KeyCode key in tapped) release(key);
            tapped.Clear();
        }

        internal static void clear()
        {
            down.Clear();
            held.Clear();
            up.Clear();
            tapped.Clear();
        }
    }

    /// <summary>
    /// Only a subset of Unity's KeyCode members is declared; the values given match Unity's.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Comma = 44,
        Minus = 45,
        Period = 46,
        Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Semicolon = 59,
        Equals = 61,
        LeftBracket = 91,
        Backslash = 92,
        RightBracket = 93,
        BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadEnter = 271,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Insert = 277,
        Home = 278,
        End = 279,
        PageUp = 280,
        PageDown = 281,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        RightAlt = 307,
        LeftAlt = 308
    }

    /// <summary>
    /// Kept in a plain file: $PLAYERPREFS, else playerprefs.txt in the working folder. One
    /// "key\tvalue" line each; every change is written at once.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;

        private static string path
        {
            get { return Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt"; }
        }

        private static Dictionary<string, string> all
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(path))
                    {
                        foreach (string line in File.ReadAllLines(path))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
                        }
                    }
                }
                return values;
            }
        }

        /// <summary>
        /// Forgets what was read, so the file is read again (a restart of the program).
        /// </summary>
        public static void reload()
        {
            values = null;
        }

        public static bool HasKey(string key)
        {
            return all.ContainsKey(key);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string s;
            int v;
            return all.TryGetValue(key, out s) && int.TryParse(s, out v) ? v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            string s;
            float v;
            return all.TryGetValue(key, out s) && float.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string s;
            return all.TryGetValue(key, out s) ? s : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            set(key, value.ToString());
        }

        public static void SetFloat(string key, float value)
        {
            set(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// A newline in the value is stored as a space, because the file holds one line per key;
        /// Unity keeps the string unchanged.
        /// </summary>
        public static void SetString(string key, string value)
        {
            set(key, (value ?? "").Replace('\n', ' '));
        }

        public static void DeleteAll()
        {
            all.Clear();
            Save();
        }

        public static void Save()
        {
            File.WriteAllLines(path, all.Select(p => p.Key + "\t" + p.Value));
        }

        private static void set(string key, string value)
        {
            all[key] = value;
            Save();
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>
        /// A GameObject is the prefab the host registered for the path, else a blank placeholder
        /// named after it; a TextAsset is read from Resources/path.txt beside the program.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(TextAsset))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
                return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } as T : null;
            }
            Func<GameObject> build;
            PlayerLoop.prefabs.TryGetValue(path, out build);
            // For a path with no registered prefab, this still returns a blank object, where
            // Unity's Resources.Load returns null.
            GameObject prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1), false);
            prefab.builder = build;
            return prefab as T;
        }
    }



    public class AsyncOperation
    {
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                // Found by the object name Main Camera, unlike Unity, which takes the first
                // enabled camera tagged MainCamera.
                GameObject go = GameObject.Find("Main Camera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }
    }

    public class SpriteRenderer : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public struct AnimatorStateInfo
    {
        internal string state;

        /// <summary>
        /// Compares only with the exact name given to Play; Unity's IsName also accepts the
        /// layer-qualified path.
        /// </summary>
        public bool IsName(string name)
        {
            return state == name;
        }
    }

    public class Animator : Behaviour
    {
        private string state = "";
        public float speed { get; set; } = 1;

        /// <summary>
        /// The layer is ignored here and only the state name is recorded.
        /// </summary>
        public void Play(string stateName, int layer)
        {
            state = stateName;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { state = state };
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            // Writes to standard error instead of the Unity console.
            Console.Error.WriteLine(message);
        }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class Application
    {
        /// <summary>
        /// Tells the host loop to stop.
        /// </summary>
        public static void Quit()
        {
            PlayerLoop.quitRequested = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// At the end of the frame every object is destroyed and the scene the host registered
        /// under this name is built.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            PlayerLoop.loadScene(sceneName);
            // The returned operation has no isDone, progress or allowSceneActivation, unlike
            // Unity's.
            return new AsyncOperation();
        }

    }
}

namespace UnityEngine.UI
{
    internal class Namespace
    {
    }
}

namespace UnityEngine.EventSystems
{
    internal class Namespace
    {
    }
}
