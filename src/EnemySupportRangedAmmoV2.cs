/*
 * Variant of the support projectile that ignores collisions on layers 10, 12 and 14 and instead
 * acts on objects tagged "Respawn". It supports the Enemy above the struck object, or else spawns
 * from and removes the skeleton spawn point above it. Any collision not returned early ends the
 * flight with the same freeze, particle, blast, event and delayed despawn steps.
 */
using UnityEngine;

public class EnemySupportRangedAmmoV2 : EnemySupportRangedAmmo {

public override void OnCollisionEnter(Collision collision){
		if(m_rigidbody.isKinematic == true){
			return;
		}

		if(collision.gameObject.layer == 12 ||
			collision.gameObject.layer == 10 ||
			collision.gameObject.layer == 14)
		{
			// Returning before the rigidbody turns kinematic keeps the projectile flying and able
			// to collide again.
			return;
		}

		if(collision.gameObject.tag == "Respawn")
		{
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
