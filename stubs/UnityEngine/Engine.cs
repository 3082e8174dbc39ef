// Stand-in for the Unity engine: the player loop. It keeps every object, sends the lifecycle
// messages (Awake, OnEnable, Start, Update, FixedUpdate, OnDisable, OnDestroy), runs
// coroutines and Invoke, destroys at the end of the frame and loads scenes the host composes.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        internal sealed class Invocation
        {
            internal string method;
            internal float due;
        }

        private sealed class PendingDestroy
        {
            internal Object target;
            internal float due;
        }

        internal sealed class SceneEntry
        {
            internal string name;
            internal Action build;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<SceneEntry> scenes = new List<SceneEntry>();
        private static readonly List<PendingDestroy> destroys = new List<PendingDestroy>();
        internal static bool composing;
        internal static int activeScene = -1;
        internal static int pendingScene = -1;
        internal static float fixedTime;

        internal static void Register(GameObject go)
        {
            go.sceneIndex = activeScene;
            objects.Add(go);
        }

        internal static bool IsLive(GameObject go)
        {
            if (go == null || composing || !go.activeInHierarchy)
            {
                return false;
            }
            return !go.transform.root.gameObject.isPrefab;
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            return objects.Where(IsLive).ToArray();
        }

        internal static IEnumerable<MonoBehaviour> LiveBehaviours()
        {
            List<MonoBehaviour> found = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                if (IsLive(go))
                {
                    found.AddRange(go.components.OfType<MonoBehaviour>().Where(b => !b.destroyed));
                }
            }
            return found;
        }

        /// <summary>Brings the scripts of an object and its children in line with their active and enabled state.</summary>
        internal static void Refresh(GameObject go)
        {
            if (composing || go == null || go.transform.root.gameObject.isPrefab)
            {
                return;
            }
            bool live = IsLive(go);
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed)
                {
                    continue;
                }
                if (live && !mb.awoken)
                {
                    mb.awoken = true;
                    Send(mb, "Awake");
                }
                bool shouldBeEnabled = live && mb.enabled && !mb.destroyed;
                if (shouldBeEnabled && !mb.enabledState)
                {
                    mb.enabledState = true;
                    Send(mb, "OnEnable");
                }
                else if (!shouldBeEnabled && mb.enabledState)
                {
                    mb.enabledState = false;
                    Send(mb, "OnDisable");
                }
                if (!go.activeInHierarchy)
                {
                    mb.StopAllCoroutines();
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Refresh(child.gameObject);
            }
        }

        /// <summary>Sends a message to a script, logging an exception as Unity does instead of stopping the frame.</summary>
        internal static void Send(MonoBehaviour mb, string message, object argument = null)
        {
            try
            {
                Messages.Send(mb, message, argument);
            }
            catch (Exception e)
            {
                Host.ReportException(e);
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (obj != null)
            {
                destroys.Add(new PendingDestroy { target = obj, due = Time.time + t });
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj is GameObject go)
            {
                DestroyObject(go);
                if (go.transform.parent != null)
                {
                    go.transform.parent.children.Remove(go.transform);
                }
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void DestroyObject(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray())
            {
                DestroyObject(child.gameObject);
            }
            foreach (Component c in go.components.ToArray())
            {
                DestroyComponent(c);
            }
            go.destroyed = true;
            objects.Remove(go);
        }

        private static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.enabledState)
                {
                    mb.enabledState = false;
                    Send(mb, "OnDisable");
                }
                if (mb.awoken)
                {
                    Send(mb, "OnDestroy");
                }
                mb.StopAllCoroutines();
                mb.CancelInvoke();
            }
            c.destroyed = true;
        }

        /// <summary>One frame of the player loop.</summary>
        internal static void Frame(float step)
        {
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.frameCount++;

            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                if (!mb.started && mb.enabledState)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            }

            fixedTime += Time.deltaTime;
            // Every fixed step owed by the accumulated time runs in this frame. Unity caps how
            // much a single frame may catch up with Time.maximumDeltaTime, but no such limit
            // applies here, so one long step runs as many FixedUpdate passes as it covers.
            while (fixedTime >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
            {
                fixedTime -= Time.fixedDeltaTime;
                foreach (MonoBehaviour mb in LiveBehaviours())
                {
                    if (mb.started && mb.enabledState)
                    {
                        Send(mb, "FixedUpdate");
                    }
                }
                Physics.Spin(Time.fixedDeltaTime);
            }
            if (Time.deltaTime > 0)
            {
                Physics.Step();
            }

            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                if (mb.started && mb.enabledState)
                {
                    Send(mb, "Update");
                }
            }

            RunInvocations();
            RunCoroutines(false);

            // This stub sends no LateUpdate message. Unity sends LateUpdate to started, enabled
            // scripts after the coroutines resumed following Update and before those waiting for
            // the end of the frame.
            RunCoroutines(true);
            RunDestroys();
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                LoadNow(index);
            }
            Input.EndFrame();
        }

        private static void RunInvocations()
        {
            foreach (GameObject go in objects.ToArray())
            {
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                {
                    foreach (Invocation inv in mb.invocations.ToArray())
                    {
                        if (mb.destroyed || inv.due > Time.time || !mb.invocations.Contains(inv))
                        {
                            continue;
                        }
                        mb.invocations.Remove(inv);
                        Send(mb, inv.method);
                    }
                }
            }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (GameObject go in objects.ToArray())
            {
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                {
                    foreach (Coroutine c in mb.coroutines.ToArray())
                    {
                        if (mb.destroyed || !c.Ready(endOfFrame))
                        {
                            continue;
                        }
                        try
                        {
                            c.Step(endOfFrame);
                        }
                        catch (Exception e)
                        {
                            mb.StopCoroutine(c);
                            Host.ReportException(e);
                        }
                    }
                }
            }
        }

        private static void RunDestroys()
        {
            foreach (PendingDestroy d in destroys.ToArray())
            {
                if (d.due <= Time.time)
                {
                    destroys.Remove(d);
                    DestroyNow(d.target);
                }
            }
        }

        internal static int SceneIndex(string name)
        {
            return scenes.FindIndex(s => string.Equals(s.name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Unloads every root object not kept by DontDestroyOnLoad, composes the scene, wakes its objects.</summary>
        internal static void LoadNow(int index)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null && !go.keptOnLoad && !go.destroyed)
                {
                    DestroyNow(go);
                }
            }
            destroys.RemoveAll(d => d.target == null);
            activeScene = index;
            int first = objects.Count;
            composing = true;
            try
            {
                scenes[index].build();
            }
            finally
            {
                composing = false;
            }
            foreach (GameObject go in objects.Skip(first).Where(o => o.transform.parent == null).ToArray())
            {
                Refresh(go);
            }
            SceneManager.RaiseLoaded(SceneManager.GetActiveScene());
        }

        internal static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
            }
            objects.Clear();
            destroys.Clear();
            scenes.Clear();
            activeScene = -1;
            pendingScene = -1;
            fixedTime = 0;
            composing = false;
            Time.Reset();
            Input.EndFrame();
            Physics.Reset();
            SceneManager.Reset();
        }
    }
}
