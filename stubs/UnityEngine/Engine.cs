// The stand-in engine's core: the object registry, the Unity lifecycle (Awake, OnEnable, Start,
// Update, LateUpdate, OnDisable, OnDestroy, found by name on the most-derived class), coroutines,
// deferred Destroy, scene loads through a builder per scene name, and the frame loop at 1/60 s.
// The host (host/) and the tests drive it through the public members of this class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static List<MonoBehaviour> s_StartQueue = new List<MonoBehaviour>();
        static readonly List<Component> s_Pending = new List<Component>();
        static readonly List<Object> s_DestroyQueue = new List<Object>();
        static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
        static readonly Dictionary<string, int> s_Logged = new Dictionary<string, int>();
        static int s_Defer;
        static string s_PendingScene;
        internal static AsyncOperation s_Async;
        internal static Scene ActiveScene;

        internal static float s_Time, s_Unscaled, s_TimeScale = 1f;
        internal static int s_Frame;

        /// <summary>Set by Application.Quit; the host's loop ends on it.</summary>
        public static bool quitRequested;
        /// <summary>Called after each scene load with the scene's name.</summary>
        public static event Action<string> sceneChanged;

        // ---- host API -------------------------------------------------------------------------

        /// <summary>Registers the builder that creates a scene's objects when the scene loads.</summary>
        public static void RegisterScene(string name, Action build)
        {
            s_Builders[name] = build;
        }

        /// <summary>Forgets every object, coroutine, key and timer, as a fresh start of the player.</summary>
        public static void Reset()
        {
            foreach (GameObject g in s_Objects)
            {
                g.m_Destroyed = true;
                foreach (Component c in g.m_Components) c.m_Destroyed = true;
            }
            s_Objects.Clear(); s_Behaviours.Clear(); s_Coroutines.Clear(); s_StartQueue.Clear(); s_Pending.Clear();
            s_DestroyQueue.Clear(); Physics2D.Clear(); Animator.s_Animators.Clear();
            s_Defer = 0; s_PendingScene = null; s_Async = null; ActiveScene = default(Scene);
            s_Time = s_Unscaled = 0; s_TimeScale = 1; s_Frame = 0; quitRequested = false;
            Input.ReleaseAll();
        }

        /// <summary>Loads the first scene at once (what the player does at start).</summary>
        public static void Boot(string scene) => LoadNow(scene);

        /// <summary>Marks a GameObject tree as a prefab asset: never awake, updated or found, only copied.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            foreach (GameObject g in Tree(go)) g.m_IsAsset = true;
            return go;
        }

        public static void RunFrames(int n) { for (int i = 0; i < n && !quitRequested; i++) Step(); }
        public static void RunSeconds(float seconds) => RunFrames(Math.Max(1, (int)Math.Round(seconds / FrameTime)));

        public static string SceneName => ActiveScene.name;

        /// <summary>Every live GameObject in scenes (not prefab assets), in creation order.</summary>
        public static IEnumerable<GameObject> LiveObjects()
        {
            foreach (GameObject g in s_Objects.ToArray()) if (!g.m_Destroyed && !g.m_IsAsset) yield return g;
        }

        // ---- frame -----------------------------------------------------------------------------

        public static void Step()
        {
            s_Frame++;
            // Each frame advances both clocks by exactly FrameTime, whatever real time passed,
            // unlike Unity, which measures each frame. At time scale 0.5, the scaled clock gains
            // 1/120 s a frame.
            s_Unscaled += FrameTime;
            s_Time += FrameTime * s_TimeScale;
            Input.BeginFrame();
            RunStarts();
            // Physics2D.Simulate is called once per frame, and not at all while time is stopped,
            // unlike Unity, which steps physics on its own fixed timestep, several times or not at
            // all in a frame.
            if (s_TimeScale > 0) Physics2D.Simulate();
            RunStarts();
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
            {
                if (!Runs(b)) continue;
                MakeDelegates(b);
                if (b.m_Update != null) Guard(b.m_Update);
            }
            RunCoroutines();
            foreach (Animator a in Animator.s_Animators.ToArray()) if (a.isActiveAndEnabled && !a.m_GameObject.m_IsAsset) a.Tick();
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
            {
                if (!Runs(b)) continue;
                if (b.m_LateUpdate != null) Guard(b.m_LateUpdate);
            }
            EndOfFrame();
            Input.EndFrame();
            if (s_Frame % 600 == 0) Compact();
        }

        static bool Runs(MonoBehaviour b) => b.m_Started && b.m_Enabled && !b.m_Destroyed && !b.m_GameObject.m_IsAsset && b.m_GameObject.activeInHierarchy;

        static void EndOfFrame()
        {
            while (s_DestroyQueue.Count > 0)
            {
                Object[] q = s_DestroyQueue.ToArray();
                s_DestroyQueue.Clear();
                foreach (Object o in q) DestroyNow(o);
            }
            if (s_Async != null)
            {
                AsyncOperation op = s_Async;
                // Progress is faked at 0.3 a frame and capped at 0.9 (0.3, 0.6, 0.9), so an
                // allowed load finishes on the third pass here, unlike Unity, whose progress
                // follows the actual loading.
                op.m_Progress = Math.Min(0.9f, op.m_Progress + 0.3f);
                if (op.m_Progress >= 0.9f && op.allowSceneActivation)
                {
                    s_Async = null;
                    LoadNow(op.m_Scene);
                    op.m_Progress = 1f;
                    op.m_Done = true;
                    op.Complete();
                }
            }
            if (s_PendingScene != null)
            {
                string s = s_PendingScene;
                s_PendingScene = null;
                LoadNow(s);
            }
        }

        static void Compact()
        {
            s_Objects.RemoveAll(g => g.m_Destroyed);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            s_Coroutines.RemoveAll(c => c.m_Done);
            Physics2D.Compact();
        }

        // ---- scenes ----------------------------------------------------------------------------

        internal static void RequestLoad(string name)
        {
            if (!s_Builders.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            s_PendingScene = name;
        }

        internal static AsyncOperation RequestLoadAsync(string name)
        {
            if (!s_Builders.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            s_Async = new AsyncOperation { m_Scene = name };
            return s_Async;
        }

        static void LoadNow(string name)
        {
            Action build;
            if (!s_Builders.TryGetValue(name, out build)) throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            foreach (GameObject g in s_Objects.ToArray())
                if (!g.m_Destroyed && !g.m_IsAsset && g.m_Transform.m_Parent == null && !g.m_DontDestroy) DestroyNow(g);
            s_Async = null;
            ActiveScene = new Scene(name);
            s_Defer++;
            try { build(); }
            finally { s_Defer--; }
            AwakePending();
            SceneManager.RaiseLoaded(ActiveScene);
            sceneChanged?.Invoke(name);
        }

        // ---- registry and lifecycle ------------------------------------------------------------

        internal static void RegisterObject(GameObject g)
        {
            s_Objects.Add(g);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour b) s_Behaviours.Add(b);
            if (c is Collider2D col) Physics2D.Register(col);
            if (s_Defer > 0 || c.m_GameObject.m_IsAsset) { s_Pending.Add(c); return; }
            if (c.m_GameObject.activeInHierarchy) Awaken(c);
        }

        internal static void BeginDefer() => s_Defer++;
        internal static void EndDefer() { s_Defer--; AwakePending(); }

        static void AwakePending()
        {
            if (s_Defer > 0) return;
            Component[] list = s_Pending.ToArray();
            s_Pending.Clear();
            foreach (Component c in list)
                if (!c.m_Destroyed && !c.m_GameObject.m_IsAsset && c.m_GameObject.activeInHierarchy) Awaken(c);
        }

        static void Awaken(Component c)
        {
            if (c is MonoBehaviour b)
            {
                if (!b.m_Awoken)
                {
                    b.m_Awoken = true;
                    Call(b, "Awake");
                }
                if (b.m_Enabled && !b.m_OnEnableCalled && !b.m_Destroyed && b.m_GameObject.activeInHierarchy)
                {
                    b.m_OnEnableCalled = true;
                    Call(b, "OnEnable");
                    QueueStart(b);
                }
            }
            else if (c is Behaviour bh && bh.m_Enabled) bh.OnEngineEnable();
        }

        static void Disable(Component c)
        {
            if (c is MonoBehaviour b && b.m_OnEnableCalled)
            {
                b.m_OnEnableCalled = false;
                Call(b, "OnDisable");
            }
        }

        static void QueueStart(MonoBehaviour b)
        {
            if (b.m_Started || b.m_StartQueued) return;
            b.m_StartQueued = true;
            s_StartQueue.Add(b);
        }

        static void RunStarts()
        {
            while (s_StartQueue.Count > 0)
            {
                List<MonoBehaviour> q = s_StartQueue;
                s_StartQueue = new List<MonoBehaviour>();
                foreach (MonoBehaviour b in q)
                {
                    b.m_StartQueued = false;
                    if (b.m_Started || b.m_Destroyed || !b.isActiveAndEnabled) continue;
                    b.m_Started = true;
                    MethodInfo m = FindMessage(b.GetType(), "Start");
                    if (m == null) continue;
                    object r = Invoke(b, m, null);
                    if (r is IEnumerator e) StartCoroutine(b, e);
                }
            }
        }

        internal static void HierarchyActiveChanged(GameObject g, bool nowActive)
        {
            if (g.m_IsAsset) return;
            if (s_Defer > 0 && nowActive) return;
            foreach (GameObject x in Tree(g))
            {
                if (x.m_Destroyed) continue;
                if (nowActive && !x.activeInHierarchy) continue;
                foreach (Component c in x.m_Components.ToArray())
                {
                    if (c.m_Destroyed) continue;
                    if (nowActive) Awaken(c);
                    else Disable(c);
                }
            }
            if (!nowActive)
                foreach (Coroutine co in s_Coroutines.ToArray())
                    if (!co.m_Done && co.m_Owner.m_GameObject.m_Transform.IsChildOf(g.m_Transform)) co.m_Done = true;
        }

        internal static void Reparented(Transform t, bool wasActive)
        {
            bool now = t.m_GameObject.activeInHierarchy;
            if (now != wasActive) HierarchyActiveChanged(t.m_GameObject, now);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.m_GameObject == null || b.m_GameObject.m_IsAsset || !b.m_GameObject.activeInHierarchy) return;
            if (b is MonoBehaviour mb)
            {
                if (!mb.m_Awoken) return;
                if (b.m_Enabled) Awaken(b); else Disable(b);
            }
            else if (b.m_Enabled) b.OnEngineEnable();
        }

        internal static IEnumerable<GameObject> Tree(GameObject g)
        {
            yield return g;
            foreach (Transform c in g.m_Transform.m_Children.ToArray())
                foreach (GameObject x in Tree(c.m_GameObject)) yield return x;
        }

        // ---- destroy ---------------------------------------------------------------------------

        internal static void Destroy(Object o)
        {
            if (!Object.IsNull(o)) s_DestroyQueue.Add(o);
        }

        internal static void DestroyNow(Object o)
        {
            if (Object.IsNull(o)) return;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy) HierarchyActiveChanged(g, false);
                List<GameObject> tree = new List<GameObject>(Tree(g));
                foreach (GameObject x in tree)
                    foreach (Component c in x.m_Components.ToArray())
                        if (c is MonoBehaviour b && b.m_Awoken) Call(b, "OnDestroy");
                if (g.m_Transform.m_Parent != null) g.m_Transform.m_Parent.m_Children.Remove(g.m_Transform);
                foreach (GameObject x in tree)
                {
                    x.m_Destroyed = true;
                    foreach (Component c in x.m_Components) c.m_Destroyed = true;
                }
            }
            else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted.");
            else if (o is Component c)
            {
                if (c.m_GameObject.activeInHierarchy) Disable(c);
                if (c is MonoBehaviour b && b.m_Awoken) Call(b, "OnDestroy");
                c.m_GameObject.m_Components.Remove(c);
                c.m_Destroyed = true;
            }
            else o.m_Destroyed = true;
        }

        // ---- finding ---------------------------------------------------------------------------

        internal static IEnumerable<Object> FindAll(Type type)
        {
            foreach (GameObject g in s_Objects.ToArray())
            {
                if (g.m_Destroyed || g.m_IsAsset || !g.activeInHierarchy) continue;
                foreach (Component c in g.m_Components.ToArray())
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static GameObject FindByName(string name)
        {
            if (name.Contains("/"))
            {
                string path = name.TrimStart('/');
                int i = path.IndexOf('/');
                string first = i < 0 ? path : path.Substring(0, i);
                foreach (GameObject g in s_Objects)
                {
                    if (g.m_Destroyed || g.m_IsAsset || g.m_Transform.m_Parent != null || g.name != first) continue;
                    Transform t = i < 0 ? g.m_Transform : g.m_Transform.Find(path.Substring(i + 1));
                    if (t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
                }
                return null;
            }
            foreach (GameObject g in s_Objects)
                if (!g.m_Destroyed && !g.m_IsAsset && g.name == name && g.activeInHierarchy) return g;
            return null;
        }

        // ---- messages --------------------------------------------------------------------------

        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        /// <summary>The message method as Unity finds it: the most-derived declaration, any access.</summary>
        internal static MethodInfo FindMessage(Type type, string name)
        {
            Dictionary<string, MethodInfo> d;
            if (!s_Methods.TryGetValue(type, out d)) s_Methods[type] = d = new Dictionary<string, MethodInfo>();
            MethodInfo found;
            if (d.TryGetValue(name, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (m.Name == name && !m.IsAbstract && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1 && (found == null || m.GetParameters().Length == 0)) found = m;
                if (found != null) break;
            }
            d[name] = found;
            return found;
        }

        static void MakeDelegates(MonoBehaviour b)
        {
            if (b.m_DelegatesMade) return;
            b.m_DelegatesMade = true;
            b.m_Update = Make(b, "Update");
            b.m_LateUpdate = Make(b, "LateUpdate");
        }

        static Action Make(MonoBehaviour b, string name)
        {
            MethodInfo m = FindMessage(b.GetType(), name);
            if (m == null || m.GetParameters().Length != 0) return null;
            if (m.ReturnType != typeof(void)) return () => Invoke(b, m, null);
            return (Action)Delegate.CreateDelegate(typeof(Action), b, m);
        }

        internal static void Call(MonoBehaviour b, string name)
        {
            MethodInfo m = FindMessage(b.GetType(), name);
            if (m != null && m.GetParameters().Length == 0) Invoke(b, m, null);
        }

        internal static void CallWith(MonoBehaviour b, string name, object arg)
        {
            MethodInfo m = FindMessage(b.GetType(), name);
            if (m == null) return;
            Invoke(b, m, m.GetParameters().Length == 0 ? null : new object[] { arg });
        }

        internal static void SendMessage(GameObject g, string name, object arg)
        {
            bool any = false;
            foreach (Component c in g.m_Components.ToArray())
                if (c is MonoBehaviour b && !b.m_Destroyed && FindMessage(b.GetType(), name) != null) { any = true; CallWith(b, name, arg); }
            if (!any) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        static object Invoke(MonoBehaviour b, MethodInfo m, object[] args)
        {
            try { return m.Invoke(b, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
            return null;
        }

        /// <summary>Runs game code as the engine does: an exception is logged and the caller goes on.</summary>
        internal static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { LogException(e); }
        }

        /// <summary>Logs a callback's exception; the same fault from the same place is logged 3 times, then counted.</summary>
        internal static void LogException(Exception e)
        {
            // The key joins the exception's type, its message and the first stack line. The fourth
            // identical fault from the same spot is only counted, unlike Unity, which logs every
            // one.
            string key = e.GetType().Name + e.Message + (e.StackTrace ?? "").Split('\n')[0];
            int n;
            s_Logged.TryGetValue(key, out n);
            s_Logged[key] = n + 1;
            if (n < 3) Debug.LogException(e);
        }

        // ---- coroutines ------------------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { m_Owner = owner };
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                if (co.m_Owner.m_Destroyed || !co.m_Owner.m_GameObject.activeInHierarchy) { co.m_Done = true; continue; }
                if (Waiting(co)) continue;
                Advance(co);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        static bool Waiting(Coroutine co)
        {
            object w = co.m_Wait;
            if (w is Coroutine other) return !other.m_Done;
            if (w is AsyncOperation op) return !op.isDone;
            // A yielded value that is not a Coroutine, an AsyncOperation or an enumerator resumes
            // on the next frame, unlike Unity, which gives yield instructions such as
            // WaitForEndOfFrame their own timing.
            return s_Frame < co.m_Frame;
        }

        static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { LogException(e); co.m_Done = true; return; }
                if (!moved)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) { co.m_Done = true; return; }
                    continue;
                }
                object cur = top.Current;
                if (cur is IEnumerator nested) { co.m_Stack.Push(nested); continue; }
                co.m_Wait = cur;
                co.m_Frame = s_Frame + 1;
                return;
            }
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal int m_Frame;
        internal bool m_Done;
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string m_Scene;
        internal float m_Progress;
        internal bool m_Done;
        public bool allowSceneActivation { get; set; } = true;
        public bool isDone => m_Done;
        public float progress => m_Progress;
        /// <summary>
        /// A handler added after the operation has completed is never called here, unlike Unity,
        /// which calls it at once.
        /// </summary>
        public event Action<AsyncOperation> completed;
        internal void Complete()
        {
            if (completed == null) return;
            foreach (Action<AsyncOperation> a in completed.GetInvocationList()) Engine.Guard(() => a(this));
        }
    }
}
