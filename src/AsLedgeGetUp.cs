/*
 * Climbs up from a ledge hang. It clears the hanging flag and moves the transform by root motion
 * for m_time seconds, then returns to Locomotion. Exit makes the body non-kinematic again with
 * rotation locked.
 */
using UnityEngine;

using StrayTech;

public class AsLedgeGetUp : AsState
{
    public float m_time;
    public AudioClip m_ledgeGrabSound;
    float m_timer;

    public override void OnEnter()
    {
        base.OnEnter();

        MundoSound.Play(m_ledgeGrabSound, 1f, m_transform);
        m_animator.SetBool("ImLivingOnEdge", false);
        m_timer = m_time;
    }

    public override void DoUpdate()
    {
        base.DoUpdate();

        m_timer -= Time.deltaTime;
        if(m_timer <= 0)
            m_stateMachine.RequestState("Locomotion");
    }

    public override void OnExit()
    {
        base.OnExit();
        m_rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
        m_rigidbody.isKinematic = false;
    }

    public override void OnAnimMove()
    {
        base.OnAnimMove();

        // Root motion is applied to the transform because the body is still kinematic from the
        // grab.
        m_transform.position += m_animator.deltaPosition;
        m_transform.rotation *= m_animator.deltaRotation;
    }

}
