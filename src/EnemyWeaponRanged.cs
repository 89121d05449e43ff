/*
 * Ranged weapon split over two calls. EnableAttack takes a projectile from the named pool, stores
 * it on the enemy, arms it at Hodor or Abhimanyu depending on the enemy's engagement, and holds it
 * at the spawn point. EndAttack fires that projectile with a speed scalar derived from the enemy
 * level, then clears the enemy's reference.
 */
using UnityEngine;

public class EnemyWeaponRanged : EnemyWeapon {

	bool m_attacking = false;
	Enemy m_Enemy;
	public Transform m_ammoSpawnAt;
	public string m_pool;


	void Awake()
	{
		m_Enemy = GetComponentInParent<Enemy>();
	}


	public override void EnableAttack(float damage, int hurtID, float precision)
    {
		base.EnableAttack(damage, hurtID, precision);
		SmartPool pool = PoolsManager.m_instance.GetPool(m_pool);
		if(pool == null)
		{
			Debug.LogError (name + " pool could not be found " + m_pool);
			return;
		}
		// The held projectile lives on the enemy, and EndAttack reads it from there.
		m_Enemy.m_activeRangedAmmo = pool.SpawnItem().GetComponent<EnemyWeaponRangedAmmo>();
		if(m_Enemy.m_activeRangedAmmo == null)
		{
			Debug.LogError (name + " pool could not spawn " + m_pool);
			return;
		}

		if(m_Enemy.engagement == Engagement.Hodor)
		{
			m_Enemy.m_activeRangedAmmo.Arm(m_pool, Hodor.Instance.transform);
		}
		else
		{
			m_Enemy.m_activeRangedAmmo.Arm(m_pool, Abhimanyu.Instance.m_transform);
		}
		m_Enemy.m_activeRangedAmmo.transform.localScale = Vector3.one;
		m_Enemy.m_activeRangedAmmo.transform.parent = m_ammoSpawnAt;
		// must happen after parent assignment
		m_Enemy.m_activeRangedAmmo.transform.localPosition = Vector3.zero;
		m_Enemy.m_activeRangedAmmo.transform.localRotation = Quaternion.identity;
	}

	public override void EndAttack()
	{
		m_attacking = false;
		EnemyLvlConfig config = GameData.Instance.enemyLvlConfig;
        float numSteps = m_Enemy.currentEnemyLvl / config.stepValue;
        float maxSteps = config.maxLvl / config.stepValue;
        // Example: level 10, stepValue 5, maxLvl 20 and pS 0.5 give 2 of 4 steps and a scalar of 1
        // + 0.5 * 0.5 = 1.25, which Fire uses as its speed modifier.
        float scalar = 1f + (config.pS) * (numSteps / maxSteps);

		m_Enemy.m_activeRangedAmmo.Fire(m_damage, scalar, Random.insideUnitSphere * m_precision, m_pool);
		m_Enemy.m_activeRangedAmmo = null;
	}
}
