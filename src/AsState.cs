using BrileRex;
using UnityEngine;

/// <summary>
/// Base of the hero's states, and on its own the plain ones named in the scene (Locomotion,
/// MeleeAttack, PushBack, PushBack2, LedgeJump), which the animator's events leave by name. It
/// binds to the Abhimanyu on this object or a parent, not to the weapon manager beside it. Every
/// frame it counts down the hero's m_freezeFor and checks the ground. The weapon flags say which
/// weapon changes and attacks the state allows.
/// </summary>
public class AsState : State
{
    public bool m_canUseRangedWeapon = true;
    public bool m_canUseMeleeWeapon = true;
    public bool m_isMeleeAttackState;
    public bool m_canAttackInMelee = true;

    protected Abhimanyu m_abhimanyu;
    protected Animator m_animator;
    protected Rigidbody m_rigidbody;

    /// <summary>
    /// Animator and rigidbody are taken from the hero's object here, since Abhimanyu's own Awake
    /// may not have run yet.
    /// </summary>
    protected override void Awake()
    {
        m_abhimanyu = GetComponentInParent<Abhimanyu>();
        if (m_abhimanyu == null)
        {
            Debug.LogError(name + " hero state is not inside an Abhimanyu gameobject. Disabling game object.");
            enabled = false;
            return;
        }

        m_stateMachine = m_abhimanyu;
        m_transform = m_abhimanyu.transform;
        m_stateMachine.RegisterState(this);

        m_animator = m_abhimanyu.GetComponent<Animator>();
        m_rigidbody = m_abhimanyu.GetComponent<Rigidbody>();
    }

    /// <summary>
    /// Each swing of the sword is counted in m_swordsUsed, sent with the death event.
    /// </summary>
    public override void OnEnter()
    {
        base.OnEnter();

        if (m_isMeleeAttackState)
            m_abhimanyu.m_swordsUsed++;
    }

    /// <summary>
    /// m_freezeFor keeps running below zero, which is what lets the weapon states read the buttons.
    /// </summary>
    public override void DoUpdate()
    {
        base.DoUpdate();

        m_abhimanyu.m_freezeFor -= Time.deltaTime;
        m_abhimanyu.CheckGroundedness();
    }

    /// <summary>
    /// A ledge trigger (tag "Ledge") is grabbed only when the ground below is farther than
    /// m_dontGrabLedgeIfGroundIsCloseBy, so walking past a low ledge does nothing.
    /// </summary>
    public override void TriggerEnter(Collider other)
    {
        base.TriggerEnter(other);

        if (other.gameObject.tag == "Ledge" && m_abhimanyu.m_distanceFromGround > m_abhimanyu.m_dontGrabLedgeIfGroundIsCloseBy)
        {
            m_abhimanyu.m_triggerHit = other;
            m_abhimanyu.RequestState("LedgeGrab");
        }
    }

    /// <summary>
    /// Root motion drives the body's horizontal velocity and turns it; the vertical velocity is
    /// left to gravity. A kinematic body is not moved here.
    /// </summary>
    public override void OnAnimMove()
    {
        base.OnAnimMove();

        if (m_rigidbody.isKinematic)
            return;

        Vector3 velocity = m_animator.deltaPosition / Time.deltaTime;
        velocity.y = m_rigidbody.velocity.y;
        m_rigidbody.velocity = velocity;
        m_transform.rotation *= m_animator.deltaRotation;
    }
}
