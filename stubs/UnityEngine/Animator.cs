// Stand-in for Unity's Animator and StateMachineBehaviour. No clips or transitions: the animator keeps
// its parameters and speed, gives zero root motion, and runs the state behaviours the host gives it
// through the states the host enters (AddBehaviour, EnterState, ExitState).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public float normalizedTime;
        public float length;
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        Dictionary<string, float> m_floats = new Dictionary<string, float>();
        Dictionary<string, int> m_ints = new Dictionary<string, int>();
        Dictionary<string, bool> m_bools = new Dictionary<string, bool>();  // triggers too
        List<StateMachineBehaviour> m_behaviours = new List<StateMachineBehaviour>();
        int m_behavioursOwner;  // instance id of the animator the behaviours were made for
        [System.NonSerialized] bool m_inState;
        [System.NonSerialized] float m_stateTime;
        [System.NonSerialized] AnimatorStateInfo m_state;

        public void SetFloat(string name, float value) { m_floats[name] = value; }
        public float GetFloat(string name) { return m_floats.TryGetValue(name, out float v) ? v : 0f; }
        public void SetInteger(string name, int value) { m_ints[name] = value; }
        public int GetInteger(string name) { return m_ints.TryGetValue(name, out int v) ? v : 0; }
        public void SetBool(string name, bool value) { m_bools[name] = value; }
        public bool GetBool(string name) { return m_bools.TryGetValue(name, out bool v) && v; }
        public void SetTrigger(string name) { m_bools[name] = true; }
        /// <summary>No clips are blended here: the weights change nothing.</summary>
        public void SetLayerWeight(int layerIndex, float weight) { }

        public Vector3 deltaPosition { get { return Vector3.zero; } }
        public Quaternion deltaRotation { get { return Quaternion.identity; } }

        // ---- host side ----

        /// <summary>Host: true once a trigger is set (nothing consumes triggers here).</summary>
        public bool IsTriggerSet(string name) { return GetBool(name); }

        /// <summary>Host: a state machine behaviour that gets every state's enter, update and exit.</summary>
        public void AddBehaviour(StateMachineBehaviour behaviour) { Behaviours().Add(behaviour); }

        // As in Unity, each animator has its own behaviour instances: a clone (Instantiate) copies them on first use.
        List<StateMachineBehaviour> Behaviours()
        {
            if (m_behavioursOwner != GetInstanceID())
            {
                m_behaviours = m_behaviours.ConvertAll(b => Instantiate(b));
                m_behavioursOwner = GetInstanceID();
            }
            return m_behaviours;
        }

        /// <summary>Host: leaves the current state, if any, and enters a state of the given length in seconds
        /// (its name only labels the call: no behaviour here asks for it).</summary>
        public void EnterState(string name, float length = 1f)
        {
            ExitState();
            m_inState = true;
            m_stateTime = 0f;
            m_state = new AnimatorStateInfo { length = length };
            foreach (var b in Behaviours().ToArray()) b.OnStateEnter(this, m_state, 0);
        }

        /// <summary>Host: leaves the current state, calling OnStateExit with its last info.</summary>
        public void ExitState()
        {
            if (!m_inState) return;
            m_inState = false;
            foreach (var b in Behaviours().ToArray()) b.OnStateExit(this, m_state, 0);
        }

        /// <summary>Each frame after Update: advances states and sends OnAnimatorMove to the animator's object.</summary>
        internal static void HostUpdate(float dt)
        {
            foreach (Animator a in Object.FindObjectsOfType<Animator>())
            {
                if (!a.enabled) continue;
                if (a.m_inState)
                {
                    a.m_stateTime += dt * a.speed;
                    a.m_state.normalizedTime = a.m_state.length > 0f ? a.m_stateTime / a.m_state.length : 1f;
                    foreach (var b in a.Behaviours().ToArray()) b.OnStateUpdate(a, a.m_state, 0);
                }
                a.gameObject.SendMessage("OnAnimatorMove", null);
            }
        }
    }
}
