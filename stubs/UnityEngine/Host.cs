// Stand-in for the Unity engine: what the host program (the example, the tests) uses to drive it.
// Unity itself has no such class: here the host composes the scenes and steps the frames.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameStep = 1f / 60f;

        /// <summary>Every URL given to Application.OpenURL.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        /// <summary>Whether Application.Quit was called.</summary>
        public static bool QuitRequested;

        /// <summary>Exceptions the scripts threw (logged and survived, as Unity does).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>Animator.SetTrigger was called: the host plays the clip.</summary>
        public static event Action<Animator, string> Triggered;

        public static string AppVersion
        {
            get { return Application.version; }
            set { Application.version = value; }
        }

        /// <summary>Adds a scene to the build, in build order; build() creates its objects.</summary>
        public static void RegisterScene(string name, Action build)
        {
            Engine.scenes.Add(new Engine.SceneEntry { name = name, build = build });
        }

        /// <summary>Marks a root object as a prefab asset: no lifecycle, no physics, not found; Instantiate gives live copies.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            go.isPrefab = true;
            return go;
        }

        public static void LoadFirstScene(string name)
        {
            Engine.LoadNow(Engine.SceneIndex(name));
        }

        public static void Frame()
        {
            Engine.Frame(FrameStep);
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Mathf.RoundToInt(seconds / FrameStep); i++)
            {
                Frame();
            }
        }

        public static void SetPrefsFile(string path)
        {
            PlayerPrefs.SetFile(path);
        }

        public static void MouseDown(Vector3 screenPosition)
        {
            Input.Press(0, screenPosition, true);
        }

        public static void MouseUp(Vector3 screenPosition)
        {
            Input.Press(0, screenPosition, false);
        }

        public static void KeyUp(KeyCode key)
        {
            Input.Release(key);
        }

        public static void Touch(Touch touch)
        {
            Input.AddTouch(touch);
        }

        /// <summary>The application loses (true) or regains (false) focus: OnApplicationPause on every live script.</summary>
        public static void ApplicationPause(bool paused)
        {
            foreach (MonoBehaviour mb in Engine.LiveBehaviours())
            {
                Engine.Send(mb, "OnApplicationPause", paused);
            }
        }

        /// <summary>Registers an asset for Resources.Load/LoadAll under a path such as "Sprites/HD".</summary>
        public static void AddResource(string path, Object asset)
        {
            Resources.Add(path, asset);
        }

        public static IEnumerable<GameObject> ActiveObjects()
        {
            return Engine.LiveObjects();
        }

        /// <summary>Tests: forgets every object, scene, input, time and the prefs kept in memory.</summary>
        public static void Reset()
        {
            Engine.Reset();
            PlayerPrefs.SetFile(null);
            PlayerPrefs.DeleteAll();
            OpenedUrls.Clear();
            QuitRequested = false;
            Exceptions.Clear();
            Triggered = null;
            Resources.Clear();
        }

        internal static void RaiseTriggered(Animator animator, string trigger)
        {
            Triggered?.Invoke(animator, trigger);
        }

        internal static void ReportException(Exception e)
        {
            Exceptions.Add(e);
            Console.WriteLine("Exception: " + e);
        }
    }
}
