using UnityEngine;

namespace BrileRex
{
	/// <summary>
	/// A state of a StateMachine, found by its m_name. Awake binds it to the StateMachine on this
	/// object or the nearest parent and registers it there. The Do* hooks run only while the state
	/// is current; Update is a Unity message and runs on every state, current or not.
	/// </summary>
	public class State : MonoBehaviour
	{
		public string m_name;

		public string StateName { get { return m_name; } }

		protected StateMachine m_stateMachine;
		// The machine's transform, so a state on a child object still moves the machine.
		protected Transform m_transform;

		protected virtual void Awake()
		{
			m_stateMachine = GetComponentInParent<StateMachine>();

			if (m_stateMachine == null)
			{
				Debug.LogError(name + " state is not inside a state machine gameobject. Disabling game object.");
				enabled = false;
				return;
			}

			m_transform = m_stateMachine.transform;

			m_stateMachine.RegisterState(this);
		}

		protected virtual void Update()
		{

		}

		public virtual void OnEnter()
		{

		}

		public virtual void OnExit()
		{

		}

		public virtual void DoUpdate()
		{

		}

		public virtual void DoFixedUpdate()
		{

		}

		public virtual void DoLateUpdate()
		{

		}

		/// <summary>
		/// Root motion of the machine's animator, handed on by machines that use it.
		/// </summary>
		public virtual void OnAnimMove()
		{

		}

		public virtual void TriggerEnter(Collider other)
		{

		}

		/// <summary>
		/// Called when a request for this state is accepted; the switch comes in LateUpdate.
		/// </summary>
		public virtual void OnRequested()
		{

		}

		/// <summary>
		/// Called on a pending requested state when a later request replaces it.
		/// </summary>
		public virtual void OnRequestOveride()
		{

		}
	}
}
