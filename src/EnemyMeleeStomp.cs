/*
 * Stomp hit volume whose collider is on only between EnableAttack and EndAttack. A trigger contact
 * on layer 9 during that window damages Abhimanyu and requests his "PushBack" state.
 */
using UnityEngine;

public class EnemyMeleeStomp : EnemyWeapon {
	public Collider m_collider;
	private bool m_attacking;
	private Enemy m_enemy;
	public static int m_swordsHitAbhimanyu = 0;
	private void Awake(){
		
		m_enemy = GetComponentInParent<Enemy>();
	}
	
	public override void EnableAttack(float damage, int hurtID, float precision){
		base.EnableAttack(damage, hurtID, precision);
		m_attacking = true;
		m_collider.enabled = true;
	}

	public override void EndAttack(){
		m_attacking = false;
		m_collider.enabled = false;
	}	

	private void OnTriggerEnter(Collider other){
		if(!m_attacking || m_enemy.IsDead()){
			return;
		}

		// The collider stays enabled after a hit, so each new entry within one attack window deals
		// damage again.
		if(other.gameObject.layer == 9){	
			Abhimanyu.Instance.TakeDamage(m_damage, m_hurtID, WeaponType.Melee);
			Abhimanyu.Instance.RequestState("PushBack");
		}
	}
}
