/*
 * Base enemy weapon that records damage, hurt ID and precision when an attack is enabled;
 * EndAttack does nothing here.
 */
using UnityEngine;

public class EnemyWeapon : MonoBehaviour {
	protected float m_damage;
	protected int m_hurtID;
	protected float m_precision;

    public virtual void EnableAttack(float damage, int hurtID, float precision)
    {
		m_damage = damage;
		m_hurtID = hurtID;
		m_precision = precision;
    }

    public virtual void EndAttack()
    {

    }
}
