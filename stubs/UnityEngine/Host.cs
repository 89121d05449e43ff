// Stand-in for the Unity player loop (there is no such class in Unity): the example and the tests call
// Host.Frame/Run/Reset where Unity would run its scene. Also Coroutine and WaitForSeconds.
// Hooks: Frame calls Physics.Simulate(step) after each FixedUpdate step, AI.NavMeshAgent.HostUpdate(dt) after
// Update, Animator.HostUpdate(dt) after coroutines/Invokes; Reset calls the stand-ins' HostReset().
// GameObject.SendMessage reaches disabled behaviours; Object.FindObjectsOfType returns active, live objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> s_gameObjects = new List<GameObject>();
        internal static readonly List<(Object obj, float due)> s_destroys = new List<(Object, float)>();
        internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> s_invokes = new List<Invocation>();

        /// <summary>Exceptions thrown by game messages, coroutines and Invokes (each is also logged).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        internal sealed class Invocation
        {
            public readonly MonoBehaviour owner;
            public readonly string method;
            public float due;
            public readonly float repeat;
            public Invocation(MonoBehaviour owner, string method, float due, float repeat) { this.owner = owner; this.method = method; this.due = due; this.repeat = repeat; }
        }

        /// <summary>One frame in Unity's order: Start, FixedUpdate steps (each followed by physics), Update,
        /// navigation agents, coroutines and Invokes, animators, LateUpdate, then the Destroys that are due.</summary>
        public static void Frame(float dt = 1f / 60f)
        {
            Time.BeginFrame(dt);
            RunStarts();
            while (Time.s_fixedTime + Time.fixedDeltaTime <= Time.s_time + 1e-5)
            {
                Time.s_fixedTime += Time.fixedDeltaTime;
                Time.s_inFixedStep = true;
                CallAll("FixedUpdate");
                Guard(() => Physics.Simulate(Time.fixedDeltaTime));
                Time.s_inFixedStep = false;
            }
            RunStarts();
            CallAll("Update");
            Guard(() => AI.NavMeshAgent.HostUpdate(Time.deltaTime));
            StepCoroutines();
            StepInvokes();
            Guard(() => Animator.HostUpdate(Time.deltaTime));
            CallAll("LateUpdate");
            foreach (var d in s_destroys.ToArray())
                if (d.due <= Time.time) { s_destroys.Remove(d); Object.DestroyNow(d.obj); }
        }

        /// <summary>Runs ceil(seconds / dt) frames.</summary>
        public static void Run(float seconds, float dt = 1f / 60f)
        {
            int frames = (int)Math.Ceiling(seconds / dt - 1e-3);
            for (int i = 0; i < frames; i++) Frame(dt);
        }

        /// <summary>Forgets every object without sending messages, and clears Time, Input, in-memory PlayerPrefs,
        /// the exceptions list, the internet reachability and the physics, analytics, touch-input and Facebook
        /// stand-ins; Random is reseeded with 0.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_gameObjects)
            {
                go.m_destroyed = true;
                foreach (Component c in go.m_components) c.m_destroyed = true;
            }
            s_gameObjects.Clear();
            s_destroys.Clear();
            s_coroutines.Clear();
            s_invokes.Clear();
            Exceptions.Clear();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.HostReset();
            Random.InitState(0);
            Physics.HostReset();
            Analytics.Analytics.HostReset();
            CnControls.CnInputManager.HostReset();
            Facebook.Unity.FB.HostReset();
            Application.HostReset();
        }

        // ---- messages ----
        static readonly Dictionary<(Type, string), MethodInfo[]> s_methods = new Dictionary<(Type, string), MethodInfo[]>();

        static MethodInfo[] Methods(Type type, string name)
        {
            if (s_methods.TryGetValue((type, name), out MethodInfo[] found)) return found;
            var list = new List<MethodInfo>();
            foreach (Type t in Object.OwnTypes(type))
                foreach (MethodInfo m in t.GetMethods(Object.k_declared))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !list.Exists(o => o.GetBaseDefinition() == m.GetBaseDefinition()))
                        list.Add(m);
            return s_methods[(type, name)] = list.ToArray();
        }

        /// <summary>Calls target's method of that name at any access level, with arg if it takes one.
        /// Returns whether there was such a method. Exceptions are logged and kept in Exceptions.</summary>
        internal static bool Send(object target, string name, object arg = null)
        {
            MethodInfo[] ms = Methods(target.GetType(), name);
            MethodInfo withArg = Array.Find(ms, m => m.GetParameters().Length == 1 &&
                (arg == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(arg)));
            MethodInfo noArg = Array.Find(ms, m => m.GetParameters().Length == 0);
            MethodInfo pick = arg != null ? withArg ?? noArg : noArg ?? withArg;
            if (pick == null) return false;
            try { pick.Invoke(target, pick.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            return true;
        }

        // The other stand-ins' steps may call game code directly (StateMachineBehaviour callbacks).
        static void Guard(Action step)
        {
            try { step(); }
            catch (Exception e) { Report(e); }
        }

        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        static List<MonoBehaviour> ActiveBehaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in s_gameObjects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.m_components) if (c is MonoBehaviour mb) list.Add(mb);
            return list;
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in ActiveBehaviours())
                if (!mb.m_started && mb.m_enableSent) { mb.m_started = true; Send(mb, "Start"); }
        }

        static void CallAll(string message)
        {
            foreach (MonoBehaviour mb in ActiveBehaviours())
                if (mb.m_started && mb.m_enableSent) Send(mb, message);
        }

        // ---- coroutines and Invoke ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine);
            s_coroutines.Add(c);
            Step(c);
            return c;
        }

        static void StepCoroutines()
        {
            foreach (Coroutine c in s_coroutines.ToArray())
            {
                if (c.m_owner.m_destroyed) c.m_done = true;
                if (!c.m_done && c.m_steppedFrame < Time.frameCount && c.m_resumeAt <= Time.time) Step(c);
            }
            s_coroutines.RemoveAll(c => c.m_done);
        }

        // Runs the coroutine to its next yield: WaitForSeconds, or anything else (null) for the next frame.
        static void Step(Coroutine c)
        {
            c.m_steppedFrame = Time.frameCount;
            try
            {
                if (!c.m_routine.MoveNext()) c.m_done = true;
                else c.m_resumeAt = c.m_routine.Current is WaitForSeconds w ? Time.time + w.m_seconds : 0;
            }
            catch (Exception ex) { Report(ex); c.m_done = true; }
        }

        static void StepInvokes()
        {
            foreach (Invocation i in s_invokes.ToArray())
            {
                if (i.owner.m_destroyed) { s_invokes.Remove(i); continue; }
                if (i.due > Time.time || !s_invokes.Contains(i)) continue;
                if (i.repeat > 0) i.due += i.repeat; else s_invokes.Remove(i);
                if (!Send(i.owner, i.method))
                    Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
            }
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_routine;
        internal bool m_done;
        internal float m_resumeAt;
        internal int m_steppedFrame;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { m_owner = owner; m_routine = routine; }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }
}
