using UnityEngine;

/// <summary>
/// The hero's sword. It damages the enemies whose hit collider it enters, only while the hero's
/// current state is a melee attack, so walking into an enemy with the sword out does nothing.
/// </summary>
public class Talwar : AbhimanyuWeaponBase
{
    private Abhimanyu m_abhimanyu;

    void Awake()
    {
        m_abhimanyu = GetComponentInParent<Abhimanyu>();
    }

    void OnTriggerEnter(Collider other)
    {
        AsState state = (AsState)m_abhimanyu.m_currentState;
        if(state == null || !state.m_isMeleeAttackState)
            return;

        Enemy enemy = GetEnemy(other);
        if(enemy == null)
            return;

        // The hit point is the point on the enemy collider closest to the blade. The direction runs
        // from the blade to that point.
        Vector3 hitPos = other.ClosestPoint(transform.position);
        enemy.TakeDamage(this, hitPos, hitPos - transform.position);
    }
}
