// Stand-in for the Unity engine: the player loop (boot, frames, scene loads, destroys, application messages).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>Drives the engine headless: the host boots it, loads scenes and steps frames.</summary>
    public static class Engine
    {
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> enabled = new List<MonoBehaviour>();
        static readonly List<(Object obj, double due)> destroyQueue = new List<(Object, double)>();
        static readonly List<(int index, AsyncOperation op)> sceneQueue = new List<(int, AsyncOperation)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static Touch[] pendingTouches;
        internal static Touch[] frameTouches = new Touch[0];
        internal static int assetDepth;
        internal static Assembly[] assemblies = new Assembly[0];

        /// <summary>Folder of PlayerPrefs.json.</summary>
        public static string DataDir { get; private set; }

        /// <summary>Folder that Resources.Load reads.</summary>
        public static string ResourcesDir { get; private set; }

        /// <summary>Touches seen by Input during the next Step only.</summary>
        public static Touch[] Touches { get { return pendingTouches; } set { pendingTouches = value; } }

        /// <summary>Pointer position seen by Input.mousePosition.</summary>
        public static Vector3 MousePosition { get; set; }

        /// <summary>Loaded root objects of the scene (DontDestroyOnLoad ones included).</summary>
        public static IEnumerable<GameObject> Roots => roots.Where(r => !r.destroyed).ToArray();

        /// <summary>Sets the folders, reads PlayerPrefs and calls every [RuntimeInitializeOnLoadMethod] in the assemblies.</summary>
        public static void Boot(string dataDir, string resourcesDir, params Assembly[] assemblies)
        {
            DataDir = Path.GetFullPath(dataDir);
            ResourcesDir = resourcesDir == null ? null : Path.GetFullPath(resourcesDir);
            Directory.CreateDirectory(DataDir);
            Engine.assemblies = assemblies;
            PlayerPrefs.Load();
            var calls = new List<MethodInfo>();
            foreach (Assembly a in assemblies)
            {
                foreach (Type t in a.GetTypes())
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>() != null) calls.Add(m);
                    }
                }
            }
            foreach (MethodInfo call in calls)
            {
                Guard(() => call.Invoke(null, null));
            }
        }

        /// <summary>Loads the scene at the end of the current (or next) frame, like SceneManager.LoadSceneAsync.</summary>
        public static void LoadScene(int index) => SceneManager.LoadSceneAsync(index);

        internal static void QueueSceneLoad(int index, AsyncOperation op) => sceneQueue.Add((index, op));

        /// <summary>One frame: Start, Update, coroutines, LateUpdate, then end of frame (scene loads, destroys).</summary>
        public static void Step(float deltaTime)
        {
            Time.Advance(deltaTime);
            frameTouches = pendingTouches ?? new Touch[0];
            pendingTouches = null;
            foreach (MonoBehaviour mb in enabled.ToArray())
            {
                if (mb.enableCalled && !mb.started)
                {
                    mb.started = true;
                    // As a script starts, Unity sends it OnApplicationPause(false).
                    Call(mb, "OnApplicationPause", false);
                    Call(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in enabled.ToArray())
            {
                if (mb.enableCalled && mb.started) Call(mb, "Update");
            }
            Coroutines.Resume();
            foreach (MonoBehaviour mb in enabled.ToArray())
            {
                if (mb.enableCalled && mb.started) Call(mb, "LateUpdate");
            }
            var loads = sceneQueue.ToArray();
            sceneQueue.Clear();
            foreach (var load in loads)
            {
                foreach (GameObject root in roots.ToArray())
                {
                    if (!root.dontDestroy) DestroyNow(root);
                }
                SceneManager.Activate(load.index, load.op);
            }
            while (true)
            {
                int i = destroyQueue.FindIndex(d => d.due <= Time.timeD + 1e-6);
                if (i < 0) break;
                Object obj = destroyQueue[i].obj;
                destroyQueue.RemoveAt(i);
                if (obj) DestroyNow(obj);
            }
            frameTouches = new Touch[0];
        }

        /// <summary>OnApplicationPause(paused) to every active script; PlayerPrefs are saved when pausing.</summary>
        public static void SendPause(bool paused)
        {
            Broadcast("OnApplicationPause", paused);
            if (paused) PlayerPrefs.Save();
        }

        /// <summary>OnApplicationFocus(focus) to every active script.</summary>
        public static void SendFocus(bool focus) => Broadcast("OnApplicationFocus", focus);

        /// <summary>OnApplicationQuit to every active script, then PlayerPrefs are saved.</summary>
        public static void SendQuit()
        {
            Broadcast("OnApplicationQuit", null);
            PlayerPrefs.Save();
        }

        static void Broadcast(string method, object arg)
        {
            foreach (MonoBehaviour mb in AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>()).ToArray())
            {
                if (mb.awoken && !mb.destroyed) Call(mb, method, arg);
            }
        }

        /// <summary>An active object by its full path from its root, or by a unique tail of such a path; null when none.</summary>
        public static GameObject FindByPath(string path)
        {
            path = path.Trim('/');
            var tails = new List<GameObject>();
            foreach (GameObject go in AllObjects())
            {
                if (!go.activeInHierarchy) continue;
                string full = PathOf(go);
                if (full == path) return go;
                if (full.EndsWith("/" + path, StringComparison.Ordinal)) tails.Add(go);
            }
            return tails.Count == 1 ? tails[0] : null;
        }

        static string PathOf(GameObject go)
        {
            Transform p = go.transform.parent;
            return p == null ? go.name : PathOf(p.gameObject) + "/" + go.name;
        }

        static IEnumerable<GameObject> AllObjects()
        {
            var stack = new Stack<GameObject>(Roots.Reverse());
            while (stack.Count > 0)
            {
                GameObject go = stack.Pop();
                yield return go;
                for (int i = go.transform.children.Count - 1; i >= 0; i--)
                {
                    if (!go.transform.children[i].destroyed) stack.Push(go.transform.children[i].gameObject);
                }
            }
        }

        internal static void AddRoot(GameObject go)
        {
            if (go.sceneRoot) return;
            go.sceneRoot = true;
            roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            if (!go.sceneRoot) return;
            go.sceneRoot = false;
            go.dontDestroy = false;
            roots.Remove(go);
        }

        /// <summary>True when the object belongs to the loaded scene (not an asset, not destroyed).</summary>
        internal static bool InScene(GameObject go) => !go.destroyed && go.transform.root.gameObject.sceneRoot;

        static bool IsLive(GameObject go) => !go.dying && go.activeInHierarchy && InScene(go);

        /// <summary>Brings the lifecycle of every script under go in line with its active state.</summary>
        internal static void Refresh(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb) UpdateState(mb);
            }
            foreach (Transform ch in go.transform.children.ToArray()) Refresh(ch.gameObject);
        }

        /// <summary>Awake on first activation, then OnEnable/OnDisable as the script's live state changes.</summary>
        internal static void UpdateState(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            if (!mb.awoken && IsLive(mb.go))
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            bool live = IsLive(mb.go);
            bool on = live && mb.awoken && mb.m_Enabled && !mb.destroyed;
            if (on && !mb.enableCalled)
            {
                mb.enableCalled = true;
                enabled.Add(mb);
                Call(mb, "OnEnable");
            }
            else if (!on && mb.enableCalled)
            {
                mb.enableCalled = false;
                enabled.Remove(mb);
                Call(mb, "OnDisable");
            }
            if (!live) Coroutines.StopAll(mb);
        }

        internal static void QueueDestroy(Object obj, float delay) => destroyQueue.Add((obj, Time.timeD + delay));

        /// <summary>OnDisable and OnDestroy for the object (and its children), then it is detached and counts as null.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                if (go.dying || go.destroyed) return;
                var all = new List<GameObject>();
                Collect(go, all);
                foreach (GameObject g in all) g.dying = true;
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.components.ToArray()) EndScript(c);
                }
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                else RemoveRoot(go);
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.components) c.destroyed = true;
                    g.destroyed = true;
                }
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (obj is Component comp)
            {
                EndScript(comp);
                comp.destroyed = true;
                comp.go.components.Remove(comp);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void Collect(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform ch in go.transform.children) Collect(ch.gameObject, all);
        }

        static void EndScript(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed) return;
            if (mb.enableCalled)
            {
                mb.enableCalled = false;
                enabled.Remove(mb);
                Call(mb, "OnDisable");
            }
            Coroutines.StopAll(mb);
            if (mb.awoken)
            {
                mb.awoken = false;
                Call(mb, "OnDestroy");
            }
            mb.destroyed = true;
        }

        /// <summary>Calls a message method declared by the script's type or a base type (private or public).</summary>
        static void Call(MonoBehaviour mb, string name, object arg = null)
        {
            Type type = mb.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                Type[] args = name.StartsWith("OnApplication") && name != "OnApplicationQuit" ? new[] { typeof(bool) } : Type.EmptyTypes;
                for (Type t = type; m == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                {
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
                }
                methods[(type, name)] = m;
            }
            if (m == null) return;
            object result = Guard(() => m.Invoke(mb, arg == null ? null : new[] { arg }));
            if (result is System.Collections.IEnumerator routine && mb.go.activeInHierarchy) mb.StartCoroutine(routine);
        }

        /// <summary>Runs game code; an exception is logged with its stack trace, like Unity does, and the loop goes on.</summary>
        static object Guard(Func<object> action)
        {
            try
            {
                return action();
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }
    }
}
