using UnityEngine;

/// <summary>
/// Base for attack states. It adds attackWeight to EnemyRegistry on enter and removes it on exit,
/// counted against the player or Hodor. The attack clip's end requests m_onExitState.
/// </summary>
public class LSAttack : EnemyState
{
    private bool isAttackingOnplayer = false;
    public int attackWeight = 2;
    protected override void Awake()
    {
        base.Awake();
        stateType = EnemyStateType.Attack;
    }

    public override void OnEnter()
    {
        if (m_Enemy.engagement == Engagement.Hodor)
        {
            isAttackingOnplayer = false;
            EnemyRegistry.Instance.StartAttack(attackWeight, false);
        }
        else
        {
            // Stored at enter so OnExit releases the same count even if the engagement changes
            // meanwhile.
            isAttackingOnplayer = true;
            EnemyRegistry.Instance.StartAttack(attackWeight, true);
        }
        
        base.OnEnter();
    }

    public override void OnExit()
    {
        EnemyRegistry.Instance.EndAttack(attackWeight, isAttackingOnplayer);
        base.OnExit();
    }

    public override void EndAttack()
    {
        m_Enemy.RequestState(m_onExitState);
    }
}
