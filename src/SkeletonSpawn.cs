using UnityEngine;

/// <summary>
/// Remains of a skeleton that a support enemy can revive. It registers itself with EnemyRegistry,
/// and Spawn brings the skeleton back through m_spawnPoint, registered for targeting but in no
/// sub-wave.
/// </summary>
public class SkeletonSpawn : MonoBehaviour {
	public SpawnPoint m_spawnPoint;

	void Start(){
		EnemyRegistry.Instance.AddSkeltonSpawnpoint(this);
	}

	public void Spawn(){
		m_spawnPoint.SpawnAndAdd();
	}
}
