/*
 * Support enemy whose target depends on its type: healers take the most hurt other enemy from the
 * registry, and others take a random skeleton spawn point, with null when none exists.
 */
using UnityEngine;

public class EnemySupport : Enemy {
	public EnemyWeaponSupportRanged m_supportWeapon;
	public float supportHealth;
	public SupportType supportType;

	public Transform GetDamagedEnemy()
	{
		if(supportType == SupportType.HEAL)
		{
			Transform enemy = EnemyRegistry.Instance.GetDamagedEnemy(this);
			if(enemy != null)
			{
				return enemy;
			}
		}		
		else
		{
			SkeletonSpawn skeletonSpawn = EnemyRegistry.Instance.GetSkeltonSpawnpoint();
			if(skeletonSpawn != null)
			{
				return skeletonSpawn.transform;
			}
		}
		return null;
	}

}
