/*
 * Support counterpart of the ranged weapon. EnableSupport spawns a support projectile only if the
 * enemy holds none, arms it at the enemy from GetDamagedEnemy, and parents it to the spawn point.
 * EndSupport fires it with a level-based speed scalar and clears the reference. m_supporting is
 * set only after arming succeeds, so EndSupport does nothing after a failed or missing
 * EnableSupport.
 */
using UnityEngine;

public class EnemyWeaponSupportRanged : MonoBehaviour {

	protected float m_support;
	protected int m_hurtID;
	protected float m_precision;

	private bool m_supporting = false;
	private EnemySupport m_enemy;
	public Transform m_ammoSpawnAt;
	public string m_pool;


	void Awake()
	{
		m_enemy = GetComponentInParent<EnemySupport>();
	}


	public void EnableSupport(float support, int hurtID, float precision)
    {
		m_support= support;
		m_hurtID = hurtID;
		m_precision = precision;
		SmartPool pool = PoolsManager.m_instance.GetPool(m_pool);
		if(pool == null)
		{
			Debug.LogError (name + " pool could not be found " + m_pool);
			return;
		}

		// Reusing a held projectile keeps repeated calls from spawning a second one.
		if(m_enemy.enemyactiveSupportRangedAmmo == null)
		{
			m_enemy.enemyactiveSupportRangedAmmo = pool.SpawnItem().GetComponent<EnemySupportRangedAmmo>();
		}

		if(m_enemy.enemyactiveSupportRangedAmmo == null)
		{
			Debug.LogError (name + " pool could not spawn " + m_pool);
			return;
		}

		Transform target = m_enemy.GetDamagedEnemy();
        // With no damaged enemy, the held projectile stays unarmed and m_supporting stays false.
        if (target == null)
        {
            Debug.LogError("Damage Enemy not found");
            return;
        }
		m_enemy.enemyactiveSupportRangedAmmo.Arm(m_pool, target);
		m_supporting = true;
		m_enemy.enemyactiveSupportRangedAmmo.transform.localScale = Vector3.one;
		m_enemy.enemyactiveSupportRangedAmmo.transform.parent = m_ammoSpawnAt;
		// must happen after parent assignment
		m_enemy.enemyactiveSupportRangedAmmo.transform.localPosition = Vector3.zero;
		m_enemy.enemyactiveSupportRangedAmmo.transform.localRotation = Quaternion.identity;
	}

	public void EndSupport()
	{
		if(!m_supporting)
			return;
		m_supporting = false;
		EnemyLvlConfig config = GameData.Instance.enemyLvlConfig;
		float numSteps = m_enemy.currentEnemyLvl/config.stepValue;
		float maxSteps = config.maxLvl/config.stepValue;
		// Same scaling as the ranged weapon: the scalar grows linearly from 1 at level 0 to 1 + pS
		// at maxLvl.
		float scalar = 1f + (config.pS)*(numSteps/maxSteps);

        Debug.Log("Support End ");
		m_enemy.enemyactiveSupportRangedAmmo.Fire(m_support, scalar, Random.insideUnitSphere * m_precision, m_pool);
		m_enemy.enemyactiveSupportRangedAmmo = null;
	}
}
