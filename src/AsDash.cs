/*
 * Dash state. On entry it picks a direction and starts effects and sound. Each physics step sets
 * velocity from a force that decays over time. After m_dashFor seconds it returns to Locomotion,
 * and on exit it stops the effects and charges the dash meter.
 */
using PigeonCoopToolkit.Effects.Trails;
using UnityEngine;

public class AsDash : AsState
{
    public float m_pitch = 0.4f;
    public AudioClip m_dashSound;

    public float m_dashForce = 1000;
    public float m_minDashForce = 500;
    public float m_dashForceReduction = 1;
    private float m_dashForcer;

    public float m_dashFor = 0.5f;
    private float m_dashTimer;

    public float m_dashAnimMultplier = 1;

    public ParticleSystem[] m_effects;
    public TrailRenderer_Base[] m_trails;

    private AudioSource m_dashAudioSource;

    public override void OnEnter()
    {
        base.OnEnter();

        m_dashTimer = m_dashFor;
        // The force scales with level speed; 1000 at a modifier of 1.2 starts at 1200.
        m_dashForcer = m_dashForce * GameData.Instance.plrLvlUpData.speedModifier;

        Vector3 dir;
        // With no stick input the hero dashes straight ahead; otherwise it follows the
        // camera-relative input.
        if(m_abhimanyu.m_transformedInputDirection.magnitude < 0.01f)
            dir = m_transform.forward;
        else
            dir = m_abhimanyu.m_camTransformedInputDirection;

        EnableEmiter(true);
        
        // Any vertical part of the direction is replaced by a slight downward value before
        // normalizing.
        dir.y = -0.01f;
        m_abhimanyu.m_dashDirection = dir.normalized;
        m_dashAudioSource = MundoSound.Play(m_dashSound, 1f, m_transform);
    }

    public override void OnExit()
    {
        base.OnExit();

        EnableEmiter(false);

        m_abhimanyu.m_dash.Consume();
        m_animator.SetFloat("DashMultiplier", 1);
    }

    public void EnableEmiter(bool enable)
    {
        for (int i = 0; i < m_effects.Length; i++)
        {
            var ef = m_effects[i].emission;
            ef.enabled = enable;
        }

        for (int i = 0; i < m_trails.Length; i++)
        {
            m_trails[i].Emit = enable;
        }
    }

    public override void DoUpdate()
    {
       base.DoUpdate();
       m_animator.SetFloat("DashMultiplier", m_dashAnimMultplier);
       m_dashTimer -= Time.deltaTime;
       if(m_dashTimer <= 0)
        m_stateMachine.RequestState("Locomotion");
    }

    public override void DoFixedUpdate()
    {
       base.DoFixedUpdate();

        // The force falls by m_dashForceReduction per second, down to m_minDashForce. Velocity is
        // force times the step, so 1000 at 0.02 s gives 20 units per second.
        m_dashForcer -= Time.fixedDeltaTime * m_dashForceReduction;
        if(m_dashForcer < m_minDashForce)
            m_dashForcer = m_minDashForce;
        
        m_rigidbody.velocity = m_abhimanyu.m_dashDirection * m_dashForcer * Time.fixedDeltaTime;
    }

    /// <summary>
    /// Left empty so root motion does not move the body; velocity alone drives the dash.
    /// </summary>
    public override void OnAnimMove() {}
}
