using UnityEngine;

/// <summary>
/// Fires attack events at normalized-time thresholds of the animator state. The flags are reset in
/// OnStateEnter, so each event fires once per entry.
/// </summary>
public class EnemyAttackAnimation : StateMachineBehaviour {	
	[Range(0, 1f)]
	public float m_attackStart;
	[Range(0, 1f)]
	public float m_attackEnd = 1;
	[Range(0, 1f)]
	public float m_playSoundAt = 0.1f;
	public int m_attackSoundID;

	[Range(0, 1f)]
	public float m_affectAnimSpeedStart;
	[Range(0, 1f)]
	public float m_affectAnimSpeedEnd;
	[Range(0.01f, 4f)]
	public float m_affectAnimSpeedBy = 1;

	public bool m_debug = false;
	public int m_hurtID; 
	private bool m_audioPlayed;
	private bool m_started;
	private bool m_ended;
	private bool m_speedAffected;
	private float m_speedBackup;
	private Enemy m_Enemy;
	
	// OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		if(m_Enemy == null){
			m_Enemy = animator.gameObject.GetComponent<Enemy>();
			if(m_Enemy == null){
				Debug.LogError("no landoo found");
			}
		}
		m_speedAffected = false;
		m_audioPlayed = false;
		m_started = false;
		m_ended = false;
	}

	// OnStateExit is called when a transition ends and the state machine finishes evaluating this state
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		// On exit, EndAttack fires if the attack started or m_attackEnd was reached, and it has not
		// already fired; a scaled speed is restored.
		if(!m_ended && (m_started || stateInfo.normalizedTime >= m_attackEnd)){
			m_ended = true;
			m_Enemy.EndAttack();
		}
		if(m_speedAffected && (m_Enemy.isElementalDamage && m_Enemy.elementalEffectType == ElementalEffectType.Frost) == false)
		{
			animator.speed = m_speedBackup;
		}
	}
	
	// OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		if(!m_audioPlayed && stateInfo.normalizedTime >= m_playSoundAt){
			m_audioPlayed = true;
			m_Enemy.PlayAttackSounds(m_attackSoundID);
		}
		
		// Scales animator speed between m_affectAnimSpeedStart and m_affectAnimSpeedEnd. For
		// example, 0.5 at speed 1 gives 0.5, and the backed-up speed is restored afterwards.
		if(!m_speedAffected && stateInfo.normalizedTime >= m_affectAnimSpeedStart){
			m_speedAffected = true;
			// The speed is left alone while frost elemental damage is active, so the speed set by
			// frost is not overwritten.
			if((m_Enemy.isElementalDamage && m_Enemy.elementalEffectType == ElementalEffectType.Frost) == false)
			{
				m_speedBackup = animator.speed;
				animator.speed = m_affectAnimSpeedBy * m_speedBackup;
			}
		}
		if(m_speedAffected && stateInfo.normalizedTime >= m_affectAnimSpeedEnd){
			if((m_Enemy.isElementalDamage && m_Enemy.elementalEffectType == ElementalEffectType.Frost) == false)
			{
				animator.speed = m_speedBackup;
			}
		}
		
		if(!m_started && stateInfo.normalizedTime >= m_attackStart){
			m_started = true;
			m_Enemy.StartAttack(m_hurtID);
		}
		if(!m_ended && stateInfo.normalizedTime >= m_attackEnd){
			m_ended = true;
			m_Enemy.EndAttack();
		}
	}	
}
