/*
 * Jump out of a dash. Entry plays sound and effects, triggers Jump, nearly stops the body and
 * forces the Melee weapon. Each frame the hero turns toward the dash direction and goes back to
 * Locomotion on landing or when m_jumpFor runs out. Root motion is scaled and laid along the dash
 * direction, with optional steering from input.
 */
using UnityEngine;

public class AsDashJump : AsState
{
    public float m_jumpFor = 1;
    private float m_jumpTimer = 1;

    public Vector3 m_jumpAnimScale = new Vector3(2,2,2);
    public float m_jumpInAirMoveFactor = 5;
    public float m_jumpMoveAffectAtAngle = 0.65f;

    public ParticleSystem [] m_effects;

    public float m_rotationLerp = 5;
    public AudioClip m_jumpSound;
    public AudioClip m_landSound;

    public override void OnEnter()
    {
        base.OnEnter();
  
        EnableEmiter(true);
        MundoSound.Play(m_jumpSound, 1f, m_transform);

        m_animator.SetTrigger("Jump");
        // Keeps 1% of the incoming velocity: 20 becomes 0.2.
        m_rigidbody.velocity *= 0.01f;
        m_jumpTimer = m_jumpFor;

        m_abhimanyu.m_weaponManager.RequestState("Melee");
    }

    public override void OnExit()
    {
        base.OnExit();

        EnableEmiter(false);
        
    }

     public override void DoUpdate()
     {
        base.DoUpdate();

        m_transform.rotation = Quaternion.Lerp(m_transform.rotation, 
            Quaternion.LookRotation(m_abhimanyu.m_dashDirection, Vector3.up), Time.deltaTime * m_rotationLerp);

        m_jumpTimer -= Time.deltaTime;

        // The 0.3 s guard stops the grounded flag from ending the jump before the hero has left
        // the ground.
        if(m_stateMachine.m_stateTime > 0.3f && m_abhimanyu.m_onGround)
        {
            MundoSound.Play(m_landSound, 1f, m_transform);
            m_stateMachine.RequestState("Locomotion");
        }
        else if(m_jumpTimer <= 0)
        {
            m_stateMachine.RequestState("Locomotion");
        }
     }

     public void EnableEmiter(bool enable)
     {
        for (int i = 0; i < m_effects.Length; i++)
        {
            var ef = m_effects[i].emission;
            ef.enabled = enable;
        }
     }

     /// <summary>
     /// The scaled horizontal length of root motion is laid along the flat dash direction, its
     /// vertical part kept, and the result divided by deltaTime to give a velocity. Input steers
     /// only when its dot with the dash direction is at most m_jumpMoveAffectAtAngle: pushing along
     /// the dash adds nothing, while sideways input adds up to 5 units per second.
     /// </summary>
     public override void OnAnimMove()
     {
        base.OnAnimMove();

        //to prevent reduction in animation moves
        Vector3 delta = m_animator.deltaPosition;
        delta.x *= m_jumpAnimScale.x;
        delta.y *= m_jumpAnimScale.y;
        delta.z *= m_jumpAnimScale.z;

        Vector3 animVeloXZ = delta; animVeloXZ.y = 0;

        Vector3 dir = m_abhimanyu.m_dashDirection.normalized;
        dir.y = 0;

        dir *= animVeloXZ.magnitude;
        dir.y = delta.y;

        dir /= Time.deltaTime;

        float dot = Vector3.Dot(m_abhimanyu.m_camTransformedInputDirection, m_abhimanyu.m_dashDirection);
        if(dot > m_jumpMoveAffectAtAngle)
            dot = 0;
        else
            dot = 1;
        dir += (m_abhimanyu.m_camTransformedInputDirection) * m_jumpInAirMoveFactor * dot;
        m_rigidbody.velocity = dir;
    }
}
