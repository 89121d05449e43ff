using UnityEngine;

/// <summary>
/// The "GoTo" state: walks the enemy straight to m_Enemy.m_goToPoint at m_speed, turning toward it,
/// then requests m_onExitState. Root motion is ignored while walking.
/// </summary>
public class LSGoTo : EnemyState
{
    public float m_speed = 3f;
    public float m_stopDistance = 0.2f;
    public float m_lookAtSpeed = 5f;

    public override void DoUpdate()
    {
        base.DoUpdate();
        // Flattened, so only the horizontal distance counts and the enemy turns only about Y.
        Vector3 diff = m_Enemy.m_goToPoint - m_transform.position;
        diff.y = 0f;
        if (diff.magnitude <= m_stopDistance)
        {
            m_Enemy.RequestState(m_onExitState);
            return;
        }

        m_transform.rotation = Quaternion.Lerp(m_transform.rotation, Quaternion.LookRotation(diff, Vector3.up), Time.deltaTime * m_lookAtSpeed);
        m_transform.position = Vector3.MoveTowards(m_transform.position, m_transform.position + diff, m_speed * Time.deltaTime);
    }

    public override void AnimatorMove(Vector3 deltaPosition, Quaternion deltaRotation)
    {
    }
}
