/*
 * Base for enemy states in the state machine. Awake casts the owning machine to Enemy. OnEnter
 * optionally sets the animator's "State" integer and, when m_enableShadow is off, moves renderers
 * and weapons to layer 21; OnExit moves them back to layers 10 and 12. AnimatorMove applies
 * root-motion deltas to the transform.
 */
using UnityEngine;
using BrileRex;

public class EnemyState : State {
	
	public int m_onEnterAnimatorState = -1;
	public string m_onExitState = "Idle";
	protected Enemy m_Enemy;
	public bool m_enableShadow = true;
	[HideInInspector]
	public EnemyStateType stateType;
	
	protected override void Awake(){
		base.Awake();
		// The cast throws if the owning state machine is not an Enemy.
		m_Enemy = (Enemy)m_stateMachine;
	}

	public virtual void StartAttack(float damage, int hurtID, float precision){}
	public virtual void EndAttack(){}

	public virtual void AnimatorMove(Vector3 deltaPosition, Quaternion deltaRotation){		
		m_transform.position += deltaPosition;
		// Multiplying on the right applies the delta rotation in the object's local frame.
		m_transform.rotation = m_transform.rotation * deltaRotation;
	}

	
	public override void OnEnter(){
		base.OnEnter();
		if(m_enableShadow == false)
		{
			for(int i=0; i<m_Enemy.m_skinnedRenderers.Count; i++)
			{
				m_Enemy.m_skinnedRenderers[i].gameObject.layer = 21;
			}
			
			for(int i=0; i<m_Enemy.m_renderers.Count; i++)
			{
				m_Enemy.m_renderers[i].gameObject.layer = 21;
			}
			
			for(int i=0; i<m_Enemy.m_enemyWeapon.Count; i++)
			{
				m_Enemy.m_enemyWeapon[i].gameObject.layer = 21;
			}
		}
		// The default -1 leaves the animator parameter unchanged.
		if(m_onEnterAnimatorState != -1){
			m_Enemy.m_animator.SetInteger("State", m_onEnterAnimatorState);
		}
	}
	
	public override void OnExit(){
		base.OnExit();
		if(m_enableShadow == false)
		{
			for(int i=0; i<m_Enemy.m_skinnedRenderers.Count; i++)
			{
				m_Enemy.m_skinnedRenderers[i].gameObject.layer = 10;
			}
			
			for(int i=0; i<m_Enemy.m_renderers.Count; i++)
			{
				m_Enemy.m_renderers[i].gameObject.layer = 10;
			}
			
			for(int i=0; i<m_Enemy.m_enemyWeapon.Count; i++)
			{
				m_Enemy.m_enemyWeapon[i].gameObject.layer = 12;
			}
		}
	}
	
	protected void SetRigidbodyKinematic(bool enable){
		m_Enemy.m_rigidbody.isKinematic = enable;
	}
}
