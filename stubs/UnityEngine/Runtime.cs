// Stand-in for the Unity engine: Time, Input, PlayerPrefs, scenes, Application, Debug, Screen,
// Resources, Random and layers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
        public static float time;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount;

        internal static void Reset()
        {
            deltaTime = time = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }

    public enum KeyCode { Escape = 27 }

    public enum TouchPhase { Began, Ended }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>Input the host sets for one frame.</summary>
    public static class Input
    {
        private static readonly bool[] down = new bool[3], up = new bool[3];
        private static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        private static readonly List<Touch> touchList = new List<Touch>();

        public static Vector3 mousePosition;

        public static bool GetMouseButtonDown(int button)
        {
            // Only buttons 0 to 2 exist in this stub, and a higher index throws
            // IndexOutOfRangeException, whereas Unity also accepts buttons 3 to 6.
            return down[button];
        }

        public static bool GetMouseButtonUp(int button)
        {
            return up[button];
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return keysUp.Contains(key);
        }

        public static Touch[] touches
        {
            get { return touchList.ToArray(); }
        }

        internal static void Press(int button, Vector3 position, bool pressed)
        {
            mousePosition = position;
            if (pressed)
            {
                down[button] = true;
            }
            else
            {
                up[button] = true;
            }
        }

        internal static void Release(KeyCode key)
        {
            keysUp.Add(key);
        }

        internal static void AddTouch(Touch touch)
        {
            touchList.Add(touch);
        }

        internal static void EndFrame()
        {
            Array.Clear(down, 0, 3);
            Array.Clear(up, 0, 3);
            keysUp.Clear();
            touchList.Clear();
        }
    }

    /// <summary>Saved settings, kept in memory and written through to the file the host names.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private static string file;

        internal static void SetFile(string path)
        {
            file = path;
            values.Clear();
            if (path == null || !File.Exists(path))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3)
                {
                    continue;
                }
                string key = Unescape(parts[1]), value = Unescape(parts[2]);
                switch (parts[0])
                {
                    case "i": values[key] = int.Parse(value, CultureInfo.InvariantCulture); break;
                    case "f": values[key] = float.Parse(value, CultureInfo.InvariantCulture); break;
                    default: values[key] = value; break;
                }
            }
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
                }
                else
                {
                    sb.Append(s[i]);
                }
            }
            return sb.ToString();
        }

        public static void Save()
        {
            if (file == null)
            {
                return;
            }
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in values)
            {
                string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                string value = pair.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                sb.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(value)).Append('\n');
            }
            File.WriteAllText(file, sb.ToString());
        }

        private static void Put(string key, object value)
        {
            values[key] = value;
            // Each set rewrites the whole file at once, whereas Unity keeps changes in memory
            // until Save is called or the application quits.
            Save();
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Put(key, value);
        }

        public static void SetFloat(string key, float value)
        {
            Put(key, value);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Put(key, value);
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            values.Clear();
            Save();
        }
    }

    public static class Application
    {
        public static string version = "1.0";
        public static int targetFrameRate = -1;
        /// <summary>
        /// These are fixed values in this stub, whereas Unity reports the real version, frame rate
        /// setting and platform.
        /// </summary>
        public static bool isMobilePlatform = true;
        public static bool isEditor = false;

        public static void OpenURL(string url)
        {
            // Nothing is opened in this stub: the address is only recorded for the host and
            // printed, unlike Unity, which opens it.
            Host.OpenedUrls.Add(url);
            Console.WriteLine("[Application] OpenURL " + url);
        }

        public static void Quit()
        {
            // The application does not close here; the stub only sets a flag for the host, unlike
            // Unity, which quits the player.
            Host.QuitRequested = true;
            Console.WriteLine("[Application] Quit");
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// This is a fixed portrait size in this stub, whereas Unity reports the real screen size
        /// in pixels.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    /// <summary>Assets the host registers under a path (Host.AddResource).</summary>
    public static class Resources
    {
        private static readonly Dictionary<string, List<Object>> assets = new Dictionary<string, List<Object>>();

        internal static void Add(string path, Object asset)
        {
            if (!assets.TryGetValue(path, out List<Object> list))
            {
                assets[path] = list = new List<Object>();
            }
            list.Add(asset);
        }

        internal static void Clear()
        {
            assets.Clear();
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return assets.TryGetValue(path, out List<Object> list) ? list.OfType<T>().ToArray() : new T[0];
        }

    }

    public static class Random
    {
        private static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            // A seed gives System.Random's sequence, so this stub does not reproduce the numbers
            // Unity's generator gives for the same seed.
            generator = new System.Random(seed);
        }

        /// <summary>An int from min up to but not including max (min when max is not above it).</summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : generator.Next(min, max);
        }

        /// <summary>A float from min to max, both included.</summary>
        public static float Range(float min, float max)
        {
            return min + generator.Next(0, 1 << 24) / (float)((1 << 24) - 1) * (max - min);
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f)
                    {
                        return v;
                    }
                }
            }
        }

    }

    public struct LayerMask
    {
        private static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        public int value;

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int value)
        {
            return new LayerMask { value = value };
        }

        /// <summary>The layer of that name; the project's own layers get numbers as they are first named.</summary>
        public static int NameToLayer(string layerName)
        {
            int index = names.IndexOf(layerName);
            // An unknown name becomes a new layer in this stub, with no cap at 32 layers, whereas
            // Unity returns -1 for a name that is not defined.
            if (index < 0)
            {
                names.Add(layerName);
                index = names.Count - 1;
            }
            return index;
        }

    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name;
        public int buildIndex;

    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene()
        {
            int index = Engine.activeScene;
            return new Scene { name = index >= 0 ? Engine.scenes[index].name : "", buildIndex = index };
        }

        /// <summary>Loads the scene (name matched case-insensitively) at the end of the frame.</summary>
        public static void LoadScene(string sceneName)
        {
            int index = Engine.SceneIndex(sceneName);
            if (index < 0)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            Engine.pendingScene = index;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= Engine.scenes.Count)
            {
                Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded");
                return;
            }
            Engine.pendingScene = sceneBuildIndex;
        }

        internal static void Reset()
        {
            sceneLoaded = null;
        }

        internal static void RaiseLoaded(Scene scene)
        {
            sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
        }
    }
}
