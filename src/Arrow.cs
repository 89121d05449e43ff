using UnityEngine;

/// <summary>
/// A pooled arrow. Reset readies it in the bow; Shoot sends it flying at m_speed towards its
/// target, homing on it when follow is set. The first enemy hit collider it enters takes the hit,
/// and the arrow stays there for m_stayAfterHit seconds before going back to its pool. An arrow
/// that hits nothing goes back after m_lifeTime seconds.
/// </summary>
public class Arrow : AbhimanyuWeaponBase
{
    public string m_pool;
    public float m_speed = 40f;
    public float m_lifeTime = 3f;
    public float m_stayAfterHit = 1f;
    public Collider m_collider;

    private Transform m_transform;
    private Transform m_target;
    private bool m_follow;
    private bool m_flying;
    private Vector3 m_direction;

    public override WeaponType weaponType { get { return WeaponType.Ranged; } }

    void Awake()
    {
        m_transform = transform;
    }

    /// <summary>
    /// Stops any flight and pending despawn, turns the collider off while the arrow is held, and
    /// takes the damage of the equipped arrow: its multiplier times the player's arrow base damage.
    /// </summary>
    public void Reset()
    {
        CancelInvoke();
        m_flying = false;
        m_target = null;
        m_collider.enabled = false;
        damage = GameData.Instance.inventorySystem.currentArrowProgress.damageMultiplayer * GameData.Instance.plrLvlUpData.arrowBaseDamage;
    }

    /// <summary>
    /// Leaves the bow towards the target's current position. With follow, the direction is taken
    /// again every frame, so the arrow homes on a moving target.
    /// </summary>
    public void Shoot(Transform target, bool follow)
    {
        m_transform.parent = null;
        m_target = target;
        m_follow = follow;
        m_direction = (m_target.position - m_transform.position).normalized;
        m_transform.rotation = Quaternion.LookRotation(m_direction);
        m_collider.enabled = true;
        m_flying = true;
        Despawn(m_lifeTime);
    }

    void Update()
    {
        if(!m_flying)
            return;

        if(m_follow && m_target != null)
        {
            m_direction = (m_target.position - m_transform.position).normalized;
            m_transform.rotation = Quaternion.LookRotation(m_direction);
        }

        m_transform.position += m_direction * m_speed * Time.deltaTime;
    }

    void OnTriggerEnter(Collider other)
    {
        if(!m_flying)
            return;

        Enemy enemy = GetEnemy(other);
        if(enemy == null)
            return;

        // One hit per arrow: it stops where it hit and can't hit again.
        m_flying = false;
        m_collider.enabled = false;
        enemy.TakeDamage(this, m_transform.position, m_direction);
        CancelInvoke();
        Despawn(m_stayAfterHit);
    }

    /// <summary>
    /// Back to the pool after delay seconds; at once when delay is 0.
    /// </summary>
    public void Despawn(float delay)
    {
        if(delay > 0)
        {
            Invoke("DespawnNow", delay);
            return;
        }

        DespawnNow();
    }

    void DespawnNow()
    {
        m_flying = false;
        PoolsManager.m_instance.GetPool(m_pool).DespawnItem(gameObject);
    }
}
