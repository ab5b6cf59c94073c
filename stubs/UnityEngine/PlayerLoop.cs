// Stand-in for the Unity engine API (UnityEngine, UnityEngine.SceneManagement): the player loop with
// simulated time (Start/Update, coroutines, end of frame, deferred Destroy, scene loads), Time, yield
// instructions, SceneManager, and the host controls of EngineHost that play Unity's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // Host controls: what the Unity player does, driven by the host example and the tests.
    public static class EngineHost
    {
        internal static readonly List<GameObject> s_roots = new List<GameObject>();     // scene roots, sibling order
        internal static readonly List<GameObject> s_all = new List<GameObject>();       // live objects, creation order
        internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>(); // creation order
        internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        internal static readonly List<Object> s_pendingDestroy = new List<Object>();
        internal static readonly List<Action> s_afterFrame = new List<Action>();            // after end of frame
        internal static readonly List<(string tag, string method, string arg)> s_native = new List<(string, string, string)>();
        internal static string s_pendingScene;
        internal static bool InFrame, InEndOfFrame;
        internal static int Frame;
        internal static double Now;

        public static List<string> Log { get; } = new List<string>();
        // Exceptions thrown by Start/Update/coroutines/native callbacks (logged and swallowed, as Unity).
        public static List<Exception> Exceptions { get; } = new List<Exception>();
        public static bool QuitRequested { get; set; }
        public static string ResourcesRoot { get; } = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
        public static IReadOnlyList<GameObject> Roots => s_roots.Where(g => !g.m_destroyed).ToList();
        // Raised by Reset, so other stand-ins (ShareSDK) can drop their own state.
        public static event Action Resetting;

        public static void Seed(int seed) => Random.InitState(seed);

        // Runs one frame of deltaTime simulated seconds.
        public static void Step(float deltaTime)
        {
            if (InFrame) throw new InvalidOperationException("EngineHost.Step called inside a frame");
            InFrame = true;
            try
            {
                Frame++;
                Time.s_deltaTime = deltaTime;
                Now += deltaTime;
                DeliverNativeMessages();

                MonoBehaviour[] snapshot = s_behaviours.ToArray();
                foreach (var b in snapshot)
                {
                    if (b.m_started || !Runnable(b)) continue;
                    b.m_started = true;
                    object r = Call(b, Messages(b.GetType()).start);
                    if (r is IEnumerator e) StartCoroutine(b, e);
                }
                foreach (var b in snapshot)
                    if (b.m_started && Runnable(b)) Call(b, Messages(b.GetType()).update);

                foreach (var co in s_coroutines.ToArray())
                {
                    if (co.m_done) continue;
                    if (!OwnerAlive(co.m_owner)) { co.Stop(); continue; }
                    if (co.ReadyThisFrame()) co.Run();
                }

                InEndOfFrame = true;
                foreach (var co in s_coroutines.ToArray())
                {
                    if (co.m_done || co.m_kind != Coroutine.Wait.EndOfFrame || co.m_frame > Frame) continue;
                    if (!OwnerAlive(co.m_owner)) { co.Stop(); continue; }
                    co.Run();
                }
                InEndOfFrame = false;
                foreach (var a in s_afterFrame.ToArray()) a();
                s_afterFrame.Clear();

                FlushDestroys();
                if (s_pendingScene != null)
                {
                    string scene = s_pendingScene;
                    s_pendingScene = null;
                    foreach (var root in s_roots.ToArray()) if (!root.m_keep) root.DestroyNow();
                    SceneManager.s_active = new Scene(scene);
                    try { SceneManager.RaiseLoaded(SceneManager.s_active); }
                    catch (Exception e) { ReportException(e); }
                    FlushDestroys();
                }
                s_coroutines.RemoveAll(c => c.m_done);
                s_behaviours.RemoveAll(b => b.m_destroyed);
            }
            finally { InFrame = false; InEndOfFrame = false; }
        }

        // Destroys everything at once and clears all engine state, so the next test starts clean.
        public static void Reset()
        {
            foreach (var go in s_all.ToArray())
            {
                foreach (var c in go.m_components) c.m_destroyed = true;
                go.m_destroyed = true;
            }
            foreach (var co in s_coroutines) co.m_done = true;
            s_all.Clear(); s_roots.Clear(); s_behaviours.Clear(); s_coroutines.Clear();
            s_pendingDestroy.Clear(); s_afterFrame.Clear(); s_pendingScene = null;
            lock (s_native) s_native.Clear();
            SceneManager.ResetState();
            InFrame = InEndOfFrame = false;
            Frame = 0; Now = 0; Time.s_deltaTime = 0;
            lock (Log) Log.Clear();
            lock (Exceptions) Exceptions.Clear();
            QuitRequested = false;
            PlayerPrefs.ResetCache();
            Resources.ClearCache();
            Resetting?.Invoke();
        }

        // Queues a message to the object with that tag, delivered at the start of the next frame.
        public static void QueueNativeMessage(string targetTag, string method, string arg)
        {
            lock (s_native) s_native.Add((targetTag, method, arg));
        }

        static void DeliverNativeMessages()
        {
            (string tag, string method, string arg)[] msgs;
            lock (s_native) { msgs = s_native.ToArray(); s_native.Clear(); }
            foreach (var m in msgs)
            {
                // The target is found by tag; Unity's UnitySendMessage from native code addresses
                // the object by its name.
                GameObject target = GameObject.FindGameObjectWithTag(m.tag);
                if (target == null) { Debug.LogWarning("SendMessage " + m.method + ": no object tagged " + m.tag); continue; }
                target.SendMessage(m.method, m.arg);
            }
        }

        static void FlushDestroys()
        {
            while (s_pendingDestroy.Count > 0)
            {
                Object[] list = s_pendingDestroy.ToArray();
                s_pendingDestroy.Clear();
                foreach (var o in list) { o.m_pendingDestroy = false; o.DestroyNow(); }
            }
        }

        internal static void ReportException(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            lock (Exceptions) Exceptions.Add(e);
            Debug.LogError(e.GetType().FullName + ": " + e.Message);
            Console.Error.WriteLine(e);
        }

        static bool Runnable(MonoBehaviour b)
        {
            GameObject go = b.m_gameObject;
            return !b.m_destroyed && !b.m_pendingDestroy && b.enabled && go != null && !go.m_pendingDestroy && go.activeInHierarchy;
        }

        internal static bool OwnerAlive(MonoBehaviour b) => !b.m_destroyed && b.m_gameObject != null && b.m_gameObject.activeInHierarchy;

        // Engine types stand in for the prefab's parts: GetComponent adds them when missing.
        internal static bool AddsWhenMissing(Type t) =>
            t.Assembly == typeof(EngineHost).Assembly && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract
            && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour);

        static readonly Dictionary<Type, (MethodInfo start, MethodInfo update)> s_messages = new Dictionary<Type, (MethodInfo, MethodInfo)>();
        /// <summary>
        /// Only parameterless Start and Update are sent by this loop; Unity also calls LateUpdate
        /// after every Update and FixedUpdate on its fixed timestep, neither of which happens here.
        /// </summary>
        static (MethodInfo start, MethodInfo update) Messages(Type t)
        {
            if (!s_messages.TryGetValue(t, out var m))
                s_messages[t] = m = (MethodsNamed(t, "Start").FirstOrDefault(x => x.GetParameters().Length == 0),
                                     MethodsNamed(t, "Update").FirstOrDefault(x => x.GetParameters().Length == 0));
            return m;
        }

        // Methods of that name, public or private, declared on the type or its bases (most derived first).
        internal static IEnumerable<MethodInfo> MethodsNamed(Type t, string name)
        {
            const BindingFlags f = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (var m in t.GetMethods(f)) if (m.Name == name) yield return m;
        }

        static object Call(MonoBehaviour b, MethodInfo m)
        {
            if (m == null) return null;
            try { return m.Invoke(b, null); }
            catch (Exception e) { ReportException(e); return null; }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("StartCoroutine: routine is null");
            if (!OwnerAlive(owner))
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine);
            s_coroutines.Add(co);
            co.Run(); // the first step runs at once, as Unity
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in s_coroutines) if (co.m_owner == (object)owner) co.Stop();
        }
    }

    public static class Time
    {
        internal static float s_deltaTime;
        public static float deltaTime => s_deltaTime;
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { NextFrame, Seconds, EndOfFrame, Other }
        internal readonly MonoBehaviour m_owner;
        readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>(); // nested IEnumerators run inside
        readonly List<Coroutine> m_waiters = new List<Coroutine>();
        internal bool m_done;
        internal Wait m_kind;
        internal int m_frame;      // NextFrame: resume from this frame; EndOfFrame: at the end of this frame
        double m_until;            // Seconds: resume when Time.time reaches this

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { m_owner = owner; m_stack.Push(routine); }

        internal void Stop() { m_done = true; }

        internal bool ReadyThisFrame() =>
            m_kind == Wait.NextFrame ? EngineHost.Frame >= m_frame
            : m_kind == Wait.Seconds && EngineHost.Frame >= m_frame && EngineHost.Now + 1e-5 >= m_until;

        internal void Run()
        {
            while (!m_done)
            {
                IEnumerator top = m_stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { m_done = true; EngineHost.ReportException(e); break; }
                if (m_done) return; // stopped from inside its own step
                if (!more)
                {
                    m_stack.Pop();
                    if (m_stack.Count == 0) { m_done = true; break; }
                    continue;
                }
                switch (top.Current)
                {
                    case IEnumerator nested: m_stack.Push(nested); continue;
                    case Coroutine other:
                        if (other.m_done) continue;
                        m_kind = Wait.Other; other.m_waiters.Add(this); return;
                    case WaitForSeconds w:
                        m_kind = Wait.Seconds; m_until = EngineHost.Now + w.m_seconds; m_frame = EngineHost.Frame + 1; return;
                    case WaitForEndOfFrame _:
                        m_kind = Wait.EndOfFrame;
                        m_frame = EngineHost.InFrame && !EngineHost.InEndOfFrame ? EngineHost.Frame : EngineHost.Frame + 1;
                        return;
                    default: // null and anything else: the next frame
                        m_kind = Wait.NextFrame; m_frame = EngineHost.Frame + 1; return;
                }
            }
            // finished (or failed): wake the coroutines waiting for this one
            foreach (var w in m_waiters.ToArray())
                if (!w.m_done && EngineHost.OwnerAlive(w.m_owner)) w.Run();
            m_waiters.Clear();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Only Single exists in this stub; Unity also has Additive.
    /// </summary>
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        readonly string m_name;
        internal Scene(string name) { m_name = name; }
        public string name => m_name;
    }

    public static class SceneManager
    {
        internal static Scene s_active;
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        // Happens at the end of the current frame (or of the next Step when no frame is running).
        public static void LoadScene(string sceneName)
        {
            // Any name is accepted and the loaded scene brings no objects of its own; Unity logs
            // an error and loads nothing for a scene missing from the build settings.
            EngineHost.s_pendingScene = sceneName;
        }

        internal static void RaiseLoaded(Scene scene) => sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
        internal static void ResetState() { sceneLoaded = null; s_active = default; }
    }
}
