/*
 * Drives a component through named State objects added with RegisterState. RequestState only
 * records a pending state. The change happens in LateUpdate after the current state's
 * DoLateUpdate: SwitchState calls OnExit on the old state, resets m_stateTime and calls OnEnter on
 * the new one. Update and FixedUpdate forward to the current state, and Update also adds frame
 * time to m_stateTime. An Unoverridable request blocks every later request until its switch
 * happens; the public RequestState always asks for Overridable.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BrileRex
{
	public class StateMachine : MonoBehaviour
	{
        public bool m_debug;
        public string m_currentStateDebug;
        /// <summary>
        /// Seconds spent in the current state, accumulated in Update and reset to 0 on every
        /// switch.
        /// </summary>
        public float m_stateTime { get; private set; }

        public State m_currentState  { get; protected set; }
		public State m_lastState  { get; protected set; }
		/// <summary>
		/// The state SwitchState moves to; it equals m_currentState when nothing is pending.
		/// </summary>
		protected State m_requestedState;

		protected List<State> m_states;
		public enum RequestType
		{
			Overridable,
			Unoverridable
		}
		/// <summary>
		/// While Unoverridable, further requests are rejected with a warning; every switch resets
		/// it to Overridable.
		/// </summary>
		protected RequestType m_requestType;

		public Transform m_transform { get; private set; }
    
		/// <summary>
		/// Replaces only m_lastState; the current and pending states are left as they are.
		/// </summary>
		public void OverrideLastState(State state)
		{
			m_lastState = state;
		}
		/// <summary>
		/// Can run before this Awake, so the list is created here when needed. Duplicates are not
		/// checked, and lookups by name return the first match.
		/// </summary>
		public void RegisterState(State state)
		{
			if (m_states == null)
            {
                m_states = new List<State>();
            }
			m_states.Add(state);
		}

		//Awake and children of statemachine should have base awake call first befor doing any processing
		protected virtual void Awake()
		{
			m_transform = transform;

			// Keeps states registered before Awake instead of replacing their list.
			if(m_states == null)
			{
				m_states = new List<State>();
			}
		}


		// Use this for initialization
		protected virtual void Start()
		{
		
		}

		// Update is called once per frame
		protected virtual void Update()
		{
			if(m_currentState != null)
            {
                m_stateTime += Time.deltaTime;

				m_currentState.DoUpdate();
            }
		}
  
		protected virtual void FixedUpdate ()
		{
			if(m_currentState != null)
				m_currentState.DoFixedUpdate();
		}

		protected virtual void LateUpdate ()
		{
			if(m_currentState != null)
				m_currentState.DoLateUpdate();

			// Because the switch comes last, a request made during any of this frame's callbacks
			// takes effect at the end of the frame.
			SwitchState();
		}

		public State GetState(string name)
		{
			for(int i = 0; i < m_states.Count; ++i)
			{
				if(m_states[i].StateName == name)
				{
					return m_states[i];
				}
			}
			return null;
		}

		public virtual void RequestState(string name)
		{
            if (m_debug)
            {
                print(gameObject.name + " requesting state " + name);
            }

            RequestState(name, RequestType.Overridable);
		}

		protected void RequestState(string name, RequestType type)
		{
			State state = null;

			for(int i = 0; i < m_states.Count; ++i)
			{
				if(m_states[i].StateName == name)
				{
					state = m_states[i];
                    break;
				}
			}

			if(state == null)
			{
				Debug.LogError("State requested with index "+ name + " not found.");
				return;
			}

			// Requesting the current state does nothing, and any other pending request stays in
			// place.
			if(m_currentState == state)
				return;


            // here we are forcefully changing the state without asking current state 
			// A request that a pending Unoverridable one rejects below tells neither state.
			if(m_requestType != RequestType.Unoverridable)
			{
				// When a different state was already pending, it is told it was overridden before
				// the new state hears of its request.
				if(m_currentState != m_requestedState)
					m_requestedState.OnRequestOveride();

				state.OnRequested();
			}

			RequestState(state, type);
		}

		protected void RequestState(State state, RequestType type = RequestType.Overridable)
		{
			if(m_requestType == RequestType.Unoverridable)
			{
				Debug.LogWarning("Request state rejected, because we have an unoverridable state already requested: " + state.name);
				return;
			}

			m_requestedState = state;
			m_requestType = type;
		}

		protected void SwitchState()
		{
			if(m_currentState == m_requestedState)
				return;

            if (m_currentState != null)
                m_currentState.OnExit();

            m_stateTime = 0f;
			m_lastState = m_currentState;
			m_currentState = m_requestedState;
			// Lets new requests through again after an Unoverridable one has been applied.
			m_requestType = RequestType.Overridable;

            if (m_currentState != null)
            {
                if (m_debug)
                {
                    print(name + " Entering state " + m_currentState.StateName);
                }

                m_currentState.OnEnter();
                m_currentStateDebug = m_currentState.StateName;
            }
		}
	}
}
