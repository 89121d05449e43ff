/*
 * Base for payload states. Awake keeps the machine as Payload for subclasses, and AnimatorMove
 * applies the root-motion deltas that Payload.OnAnimatorMove forwards.
 */
using UnityEngine;

using BrileRex;

public class PLState : State
{
	protected Payload payload;

	public string m_onExitState = "Idle";

	public bool m_enableShadow = true;

	

    protected override void Awake()
	{
		base.Awake();
		// The state machine must be a Payload or this cast throws.
		payload = (Payload)m_stateMachine;
	}

	public virtual void AnimatorMove(Vector3 deltaPosition, Quaternion deltaRotation)
	{
		m_transform.position += deltaPosition;
		m_transform.rotation *= deltaRotation;
	}

	public override void OnEnter()
	{
		base.OnEnter();
	}

	public override void OnExit()
	{
		base.OnExit();
	}
}
