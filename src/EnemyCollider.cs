/*
 * Links a hit collider to its Enemy. On Awake it disables its own GameObject when no Enemy is set;
 * otherwise it enables the collider and registers it as the Enemy's m_hitCollider.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class EnemyCollider : MonoBehaviour {	
	[FormerlySerializedAs("m_landoo")]
	public Enemy m_enemy;

	private void Awake(){
		if(m_enemy== null){
			Debug.LogError(name + " landoo not assigned to lando hit collider. Disabling collider.");
			gameObject.SetActive(false);
		}else{			
			EnableEnemyCollider();
		}
	}


	public void DisableEnemyCollider(){
		var col = GetComponent<Collider>();
		if(col != null){
			col.enabled = false;
			if(m_enemy != null){
				// Clears the reference only if it still points to this collider, so another
				// collider registered later stays in place.
				if(m_enemy.m_hitCollider == col){
					m_enemy.m_hitCollider = null;
				}
			}
		}
	}

	public void EnableEnemyCollider(){
		var col = GetComponent<Collider>();
		if(col != null){
			col.enabled = true;
			if(m_enemy != null){
				m_enemy.m_hitCollider = col;
			}
		}
	}
}
