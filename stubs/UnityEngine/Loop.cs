// Stand-in for Unity's player loop, Time, coroutines and their yield instructions (Coroutine, WaitForSeconds,
// WaitForSecondsRealtime, WaitForEndOfFrame, WaitForFixedUpdate, CustomYieldInstruction, AsyncOperation).
// Unity runs the loop itself; here the start and the tests call EngineLoop.Step to run each frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // One frame per Step: pending scene loads, Start, FixedUpdate and the trigger messages (fixed steps), Update,
    // Invoke, coroutines, the animators, LateUpdate, end-of-frame coroutines, then the Objects whose Destroy is due.
    public static class EngineLoop
    {
        internal class Invocation
        {
            public string m_method;
            public float m_due;
        }

        static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();
        internal static readonly List<AsyncOperation> s_operations = new List<AsyncOperation>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();

        // Set by Application.Quit: the start ends its loop (cleared by the start once its run is closed).
        public static bool QuitRequested { get; set; }

        public static void Step(float deltaTime)
        {
            Time.BeginFrame(deltaTime);
            foreach (AsyncOperation op in s_operations.ToArray()) op.Tick();

            foreach (MonoBehaviour mb in Alive())
            {
                if (mb.m_started || !mb.isActiveAndEnabled) continue;
                mb.m_started = true;
                mb.Call("Start");
            }

            Time.s_inFixed = true;
            while (Time.TakeFixedStep())
            {
                foreach (MonoBehaviour mb in Alive()) if (mb.m_started && mb.isActiveAndEnabled) mb.Call("FixedUpdate");
                Physics.SendTriggers();
            }
            Time.s_inFixed = false;

            foreach (MonoBehaviour mb in Alive()) if (mb.m_started && mb.isActiveAndEnabled) mb.Call("Update");
            foreach (MonoBehaviour mb in Alive()) RunInvokes(mb);
            foreach (MonoBehaviour mb in Alive()) RunCoroutines(mb, false);
            foreach (Animator animator in new List<Object>(Object.s_live).OfType<Animator>()) if (!animator.m_destroyed) animator.Tick(Time.deltaTime);
            foreach (MonoBehaviour mb in Alive()) if (mb.m_started && mb.isActiveAndEnabled) mb.Call("LateUpdate");
            foreach (MonoBehaviour mb in Alive()) RunCoroutines(mb, true);

            foreach (KeyValuePair<Object, float> d in s_destroys.ToArray())
            {
                if (d.Value > Time.time) continue;
                s_destroys.Remove(d);
                Object.DestroyNow(d.Key);
            }
        }

        // OnApplicationQuit to every behaviour alive, PlayerPrefs saved, and QuitRequested set.
        public static void Quit()
        {
            foreach (MonoBehaviour mb in Alive()) mb.Call("OnApplicationQuit");
            PlayerPrefs.Save();
            QuitRequested = true;
        }

        static MonoBehaviour[] Alive()
        {
            s_behaviours.RemoveAll(mb => mb.m_destroyed);
            return s_behaviours.ToArray();
        }

        internal static void Register(MonoBehaviour mb) { s_behaviours.Add(mb); }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void RunInvokes(MonoBehaviour mb)
        {
            if (mb.m_destroyed || !mb.gameObject.activeInHierarchy) return;
            foreach (Invocation inv in mb.m_invokes.ToArray())
            {
                if (inv.m_due > Time.time || !mb.m_invokes.Contains(inv)) continue;
                mb.m_invokes.Remove(inv);
                MethodInfo m = FindMethod(mb.GetType(), inv.m_method);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + inv.m_method + " couldn't be called.");
                    continue;
                }
                try { m.Invoke(mb, null); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
                if (mb.m_destroyed) return;
            }
        }

        static void RunCoroutines(MonoBehaviour mb, bool endOfFrame)
        {
            foreach (Coroutine c in mb.m_coroutines.ToArray())
            {
                if (c.m_done) continue;
                if (mb.m_destroyed || !mb.gameObject.activeInHierarchy) { c.Stop(); continue; }
                if (c.Ready(endOfFrame)) c.Advance();
            }
        }

        // The instance method of that name (public or not, declared on the type or a base) taking args parameters.
        internal static MethodInfo FindMethod(Type type, string name, int args = 0)
        {
            (Type, string, int) key = (type, name, args);
            if (s_methods.TryGetValue(key, out MethodInfo found)) return found;
            MethodInfo zero = null, one = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.ContainsGenericParameters) continue;
                    int n = m.GetParameters().Length;
                    if (n == 0 && zero == null) zero = m;
                    if (n == 1 && one == null) one = m;
                }
                if (zero != null || one != null) break;
            }
            found = args == 0 ? zero : args == 1 ? one ?? zero : zero ?? one;
            s_methods[key] = found;
            return found;
        }
    }

    public static partial class Time
    {
        static float s_fixedTime;
        static float s_levelLoadTime;
        static float s_deltaTime;
        internal static bool s_inFixed;

        /// <summary>
        /// Read from FixedUpdate, this stub's time is still the frame's time, since only deltaTime
        /// switches to fixedDeltaTime there; Unity instead returns Time.fixedTime when time is read
        /// from FixedUpdate.
        /// </summary>
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// This advances only by the deltaTime passed to each EngineLoop.Step, so
        /// WaitForSecondsRealtime also waits in stepped time. In Unity it follows the real clock
        /// whatever the frames do.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
        public static float deltaTime { get { return s_inFixed ? fixedDeltaTime : s_deltaTime; } }
        /// <summary>
        /// This gives the raw scaled frame delta with no smoothing, unlike Unity, which smooths
        /// deltaTime over recent frames.
        /// </summary>
        public static float smoothDeltaTime { get { return s_deltaTime; } }
        public static float timeSinceLevelLoad { get { return time - s_levelLoadTime; } }

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            s_deltaTime = Math.Min(dt, maximumDeltaTime) * timeScale;
            time += s_deltaTime;
        }

        internal static bool TakeFixedStep()
        {
            if (fixedDeltaTime <= 0f || s_fixedTime + fixedDeltaTime > time) return false;
            s_fixedTime += fixedDeltaTime;
            return true;
        }

        internal static void LevelLoaded() { s_levelLoadTime = time; }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_routine;
        internal string m_methodName;
        internal bool m_done;
        readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        object m_wait;
        int m_frame;
        float m_resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_owner = owner;
            m_routine = routine;
            m_methodName = methodName;
            m_stack.Push(routine);
        }

        internal void Stop()
        {
            m_done = true;
            m_owner.m_coroutines.Remove(this);
        }

        internal bool Ready(bool endOfFrame)
        {
            if (m_wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (m_wait is WaitForSeconds) return Time.frameCount > m_frame && Time.time >= m_resumeAt;
            if (m_wait is Coroutine c) return c.m_done;
            if (m_wait is AsyncOperation op) return op.isDone;
            return Time.frameCount > m_frame;
        }

        // Runs the routine (and the routines it yields) to its next wait.
        internal void Advance()
        {
            while (!m_done)
            {
                IEnumerator top = m_stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (!more)
                {
                    m_stack.Pop();
                    if (m_stack.Count == 0) { Stop(); return; }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested) { m_stack.Push(nested); continue; }
                m_wait = current;
                m_frame = Time.frameCount;
                if (current is WaitForSeconds w) m_resumeAt = Time.time + w.m_seconds;
                return;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// Coroutine.Ready has no case for this type, so the coroutine falls to its last branch and
    /// resumes in the next frame's ordinary coroutine pass after Update. Unity resumes it right
    /// after the next FixedUpdate.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    // A yield that holds its coroutine while keepWaiting is true, checked once a frame.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float m_until = -1f;

        public WaitForSecondsRealtime(float time) { waitTime = time; }

        public float waitTime { get; set; }

        public override bool keepWaiting
        {
            get
            {
                if (m_until < 0f) m_until = Time.realtimeSinceStartup + waitTime;
                if (Time.realtimeSinceStartup < m_until) return true;
                m_until = -1f;
                return false;
            }
        }
    }

    // Work the engine finishes at the start of a later frame (a scene load); held at 0.9 while
    // allowSceneActivation is false.
    public class AsyncOperation : YieldInstruction
    {
        readonly Action m_work;

        internal AsyncOperation(Action work)
        {
            m_work = work;
            allowSceneActivation = true;
            EngineLoop.s_operations.Add(this);
        }

        public bool isDone { get; private set; }
        public float progress { get; private set; }
        public bool allowSceneActivation { get; set; }

        internal void Tick()
        {
            if (!allowSceneActivation)
            {
                progress = 0.9f;
                return;
            }
            EngineLoop.s_operations.Remove(this);
            m_work?.Invoke();
            progress = 1f;
            isDone = true;
        }
    }
}
