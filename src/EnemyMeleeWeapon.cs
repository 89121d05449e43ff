/*
 * Melee weapon hit volume. EnableAttack turns on the collider, trail and particle effect, and
 * EndAttack turns the collider and trail off. A trigger entry while attacking damages Abhimanyu on
 * layer 9 or Hodor on layer 26.
 */
using UnityEngine;

public class EnemyMeleeWeapon : EnemyWeapon {
	public PigeonCoopToolkit.Effects.Trails.TrailRenderer_Base m_trail;
	public ParticleSystem m_effect;
	public Collider m_collider;
	private bool m_attacking;
	public static int m_swordsHitAbhimanyu = 0;
	private Enemy m_Enemy;
	private void Awake(){
		
		m_Enemy = GetComponentInParent<Enemy>();
	}
	
	public override void EnableAttack(float damage, int hurtID, float precision){
		base.EnableAttack(damage, hurtID, precision);
		m_attacking = true;
		m_collider.enabled = true;
		if(m_trail != null){
			m_trail.Emit = true;
		}
		if(m_effect != null){
			m_effect.Play(true);
		}
	}

	public override void EndAttack(){
		m_attacking = false;
		m_collider.enabled = false;
		if(m_trail != null){
			m_trail.Emit = false;
		}
	}	

	private void OnTriggerEnter(Collider other){
		if(!m_attacking || m_Enemy.IsDead()){
			return;
		}

		if(other.gameObject.layer == 9){	
			Abhimanyu.Instance.TakeDamage(m_damage, m_hurtID, WeaponType.Melee);
			// Disabling the collider on a hit limits each swing to one hit until the next
			// EnableAttack.
			m_collider.enabled = false;
		}
		if(other.gameObject.layer == 26)
		{

			Vector3 hitPos = other.ClosestPoint(gameObject.transform.position);
			m_collider.enabled = false;
			// The hit point is the closest point on the struck collider to the weapon. The
			// direction runs from the struck object's origin to that point.
			Hodor.Instance.TakeDamage(m_damage, m_hurtID, WeaponType.Melee, hitPos, hitPos - other.transform.position);
		}
	}
}
