using UnityEngine;

/// <summary>
/// State of a chakravyuh mud soldier. m_timer counts down the wait before its next lunge; then the
/// soldier steps m_moveBy out along its forward and back over m_moveTime seconds, and waits
/// m_waitTime again. DronaWalaChakaryvu staggers the timers, so the lunges ripple round the ring.
/// Root motion is ignored, because the soldier is carried round by the ring's pivot.
/// </summary>
public class LSMudSoldierMover : EnemyState
{
    public float m_timer;
    public float m_waitTime = 4f;
    public float m_moveTime = 1f;
    public float m_moveBy = 1.5f;

    public override void DoUpdate()
    {
        base.DoUpdate();
        float before = Offset(m_timer);
        m_timer -= Time.deltaTime;
        // Moved by the change of the offset, so the pivot's own motion is kept.
        m_transform.position += m_transform.forward * (Offset(m_timer) - before);
        if (m_timer <= -m_moveTime)
        {
            m_timer += m_moveTime + m_waitTime;
        }
    }

    /// <summary>
    /// How far out the soldier stands: 0 while waiting, up to m_moveBy halfway through the lunge.
    /// </summary>
    private float Offset(float timer)
    {
        if (timer > 0f || timer < -m_moveTime)
        {
            return 0f;
        }
        return Mathf.Sin(-timer / m_moveTime * Mathf.PI) * m_moveBy;
    }

    public override void AnimatorMove(Vector3 deltaPosition, Quaternion deltaRotation)
    {
    }
}
