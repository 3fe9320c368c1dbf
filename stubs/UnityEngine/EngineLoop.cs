// Stand-in for the Unity engine (UnityEngine): the player loop (EngineLoop, stand-in only, driven by
// the host and the tests), Time, coroutines and their yield instructions. Not Unity's source.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Stand-in only: the player loop. Step runs one frame of 0.02 s game time.</summary>
    public static class EngineLoop
    {
        /// <summary>
        /// Each Step advances game time by exactly this much, and Time.time is frameCount times
        /// 0.02 (50 steps give 1.0 s), unlike Unity, where frame length follows real time.
        /// </summary>
        public const float FrameTime = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<(Object obj, float time)> pending = new List<(Object, float)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>Raised at the end of Reset so that other stand-ins can clear their state.</summary>
        public static event Action Resetting;

        /// <summary>One frame: Start for new components, FixedUpdate, Update, coroutines, LateUpdate, then pending Destroys.</summary>
        public static void Step()
        {
            Time.frameCount++;
            Time.time = Time.fixedTime = (float)(Time.frameCount * 0.02);
            foreach (var mb in Live()) if (!mb.started && mb.live) { mb.started = true; if (CallMagic(mb, "Start") is IEnumerator e) mb.StartCoroutine(e); }
            // FixedUpdate runs exactly once per Step here, unlike Unity, which runs it zero or
            // more times per frame to keep a fixed timestep.
            foreach (var mb in Live()) if (mb.started && mb.live) CallMagic(mb, "FixedUpdate");
            RunCoroutines(true);
            foreach (var mb in Live()) if (mb.started && mb.live) CallMagic(mb, "Update");
            RunCoroutines(false);
            foreach (var mb in Live()) if (mb.started && mb.live) CallMagic(mb, "LateUpdate");
            foreach (var p in pending.ToArray())
                if (p.time <= Time.time + 1e-4f) { pending.Remove(p); DestroyNow(p.obj); }
        }

        /// <summary>Steps frames until the given game time has passed.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-3);
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>Destroys every object at once, resets Time, the log subscribers, Input and Screen, then raises Resetting.</summary>
        public static void Reset()
        {
            foreach (var g in objects.Where(g => g.transform.parent == null).ToArray()) DestroyNow(g);
            objects.Clear(); behaviours.Clear(); pending.Clear();
            Time.time = Time.fixedTime = 0f; Time.frameCount = 0;
            Application.ClearLogSubscribers();
            Input.ResetDevice(); Screen.ResetDevice();
            Resetting?.Invoke();
        }

        static MonoBehaviour[] Live() => behaviours.Where(b => !b.destroyed).ToArray();

        static void RunCoroutines(bool fixedPhase)
        {
            foreach (var mb in Live())
                foreach (var c in mb.coroutines.ToArray())
                    if (!c.done && !mb.destroyed && c.Ready(fixedPhase)) c.Advance();
        }

        internal static void Register(MonoBehaviour mb) => behaviours.Add(mb);

        internal static void QueueDestroy(Object obj, float t) => pending.Add((obj, Time.time + t));

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject g)
            {
                foreach (var t in g.transform.children.ToArray()) DestroyNow(t.gameObject);
                foreach (var c in g.components.ToArray()) DestroyComponent(c);
                g.destroyed = true;
                g.transform.SetParentRaw(null);
                objects.Remove(g);
            }
            else if (obj is Component c && !(c is Transform)) { DestroyComponent(c); c.gameObject.components.Remove(c); }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.live) { mb.live = false; CallMagic(mb, "OnDisable"); }
                mb.StopAllCoroutines();
                if (mb.awoken) CallMagic(mb, "OnDestroy");
                behaviours.Remove(mb);
            }
            c.destroyed = true;
        }

        // Runs Awake/OnEnable/OnDisable for each object of the subtree whose activeInHierarchy changed.
        internal static void SyncActive(GameObject root)
        {
            foreach (var g in root.Subtree().ToArray())
            {
                bool now = g.activeInHierarchy;
                if (now == g.wasActive) continue;
                g.wasActive = now;
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (!now) mb.StopAllCoroutines();
                    SyncBehaviour(mb);
                }
            }
        }

        internal static void SyncBehaviour(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            bool active = mb.gameObject.activeInHierarchy;
            if (active && !mb.awoken) { mb.awoken = true; CallMagic(mb, "Awake"); }
            bool should = active && mb.enabled && !mb.destroyed;
            if (should == mb.live) return;
            mb.live = should;
            CallMagic(mb, should ? "OnEnable" : "OnDisable");
        }

        internal static MethodInfo FindMethod(Type type, string name, bool oneArg)
        {
            var key = (type, name, oneArg ? 1 : 0);
            if (methods.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
            {
                var all = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(x => x.Name == name).ToArray();
                m = all.FirstOrDefault(x => x.GetParameters().Length == (oneArg ? 1 : 0))
                    ?? all.FirstOrDefault(x => x.GetParameters().Length == (oneArg ? 0 : 1));
            }
            return methods[key] = m;
        }

        static object CallMagic(MonoBehaviour mb, string name)
        {
            var m = FindMethod(mb.GetType(), name, false);
            return m == null || m.GetParameters().Length != 0 ? null : Call(mb, m, new object[0]);
        }

        // As in Unity, an exception in a script is logged and the frame goes on.
        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e) { Debug.LogException(e); return null; }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float fixedTime { get; internal set; }
        /// <summary>
        /// Always 0.02 in this stub, unlike Unity, where deltaTime is the measured length of the
        /// last frame.
        /// </summary>
        public static float deltaTime => EngineLoop.FrameTime;
        internal static int frameCount { get; set; }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    /// <summary>A running coroutine; yielding it waits until it ends.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        object wait;
        int frame;
        float until;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

        internal bool Ready(bool fixedPhase)
        {
            if (wait is WaitForFixedUpdate) return fixedPhase;
            if (fixedPhase || Time.frameCount <= frame) return false;
            switch (wait)
            {
                case WaitForSeconds _: return Time.time + 1e-4f >= until;
                case Coroutine c: return c.done;
                case WWW w: return w.isDone;
                default: return true;
            }
        }

        internal void Advance()
        {
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (done) return;
            if (!more) { Stop(); return; }
            wait = routine.Current;
            frame = Time.frameCount;
            if (wait is WaitForSeconds s) until = Time.time + s.seconds;
            if (wait is IEnumerator nested) wait = owner.StartCoroutine(nested);
        }

        internal void Stop() { done = true; owner.coroutines.Remove(this); }
    }
}
