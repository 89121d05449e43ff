using UnityEngine;

/// <summary>
/// The "Follow" state: an LSGoTo whose goal is GetNearestTarget(), taken with m_Enemy.m_followConfig.
/// It walks until within a distance drawn from m_followDistance at enter, turning at m_lookAtSpeed,
/// then requests m_onExitState. The goal is taken again only every m_updateTargetInterval seconds,
/// and not while the enemy is within m_dontRetargetIfCloseByDis of it.
/// </summary>
public class LSFollow : LSGoTo
{
    private float m_retargetTimer;

    public override void OnEnter()
    {
        base.OnEnter();
        m_stopDistance = Random.Range(m_Enemy.m_followConfig.m_followDistance.x, m_Enemy.m_followConfig.m_followDistance.y);
        m_lookAtSpeed = m_Enemy.m_followConfig.m_lookAtSpeed;
        Retarget();
    }

    public override void DoUpdate()
    {
        m_retargetTimer -= Time.deltaTime;
        if (m_retargetTimer <= 0f && (m_Enemy.m_goToPoint - m_transform.position).magnitude > m_Enemy.m_followConfig.m_dontRetargetIfCloseByDis)
        {
            Retarget();
        }
        base.DoUpdate();
    }

    private void Retarget()
    {
        m_Enemy.m_goToPoint = m_Enemy.GetNearestTarget().position;
        m_retargetTimer = m_Enemy.m_followConfig.m_updateTargetInterval;
    }
}
