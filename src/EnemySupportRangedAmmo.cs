/*
 * Handles the first collision of a support projectile. Hits on layers 10, 12 or 14 support the
 * Enemy above the struck object, or else trigger the skeleton spawn point above it. Any collision
 * then freezes the projectile, stops its particles, plays the blast, raises m_onCollide and
 * despawns it after m_blastDelayDespawn.
 */
using UnityEngine;

public class EnemySupportRangedAmmo : EnemyWeaponRangedAmmo {

public override void OnCollisionEnter(Collision collision){
		// A kinematic body marks a projectile that already collided, so later contacts are
		// ignored.
		if(m_rigidbody.isKinematic == true){
			return;
		}
		if(collision.gameObject.layer == 12 || collision.gameObject.layer == 10 || collision.gameObject.layer == 14){
			Enemy targetEnemy = collision.transform.GetComponentInParent<Enemy>();
			if(targetEnemy != null)
			{
				targetEnemy.Support(m_damage);
			}
			else
			{
				SkeletonSpawn skeletonSpawn = collision.transform.GetComponentInParent<SkeletonSpawn>();
				if(skeletonSpawn != null)
				{
					skeletonSpawn.Spawn();
					collision.gameObject.SetActive(false);
					// Removing the point makes CanSpawnSkelton and GetSkeltonSpawnpoint stop
					// offering it.
					EnemyRegistry.Instance.RemoveSkeltonSpawnpoint(skeletonSpawn);
				}
			}
		}
		m_rigidbody.velocity = Vector3.zero;
		m_rigidbody.isKinematic = true;
		m_collider.enabled = false;
		if(m_particle != null){
			ParticleSystem.EmissionModule emission = m_particle.emission;
			emission.enabled = false;
			for(int i=0; i< m_particleKeBache.Length; i++){
				ParticleSystem.EmissionModule emissionKeBache = m_particleKeBache[i].emission;
				emissionKeBache.enabled = false;
			}
			for(int i=0; i< m_particleMeshes.Length; i++){
				m_particleMeshes[i].enabled = false;
			}
		}
		if(m_mesh != null){
			m_mesh.SetActive(false);
		}
		if(m_effectBlast != null){
			m_effectBlast.Play(true);
		}

		m_onCollide.Invoke();
		Invoke("Despawn", m_blastDelayDespawn);
	}
}
