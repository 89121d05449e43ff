using UnityEngine;

/// <summary>
/// Base of the hero's weapons. An enemy reached by the weapon is handed the weapon itself through
/// Enemy.TakeDamage, and reads the damage and the weapon type from it.
/// </summary>
public class AbhimanyuWeaponBase : MonoBehaviour
{
    public float damage = 10f;

    public virtual WeaponType weaponType { get { return WeaponType.Melee; } }

    /// <summary>
    /// The enemy behind an enemy hit collider, or null when the collider is not one.
    /// </summary>
    protected Enemy GetEnemy(Collider other)
    {
        EnemyCollider enemyCollider = other.GetComponent<EnemyCollider>();
        if(enemyCollider == null)
            return null;

        return enemyCollider.m_enemy;
    }
}
