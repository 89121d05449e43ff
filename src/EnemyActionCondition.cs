/*
 * Picks and fires at most one scripted enemy action per call. Check counts down an optional global
 * cooldown and gathers the enemy's own health ratio, the player's health ratio and the distance to
 * the nearest target. It then asks each Situation, in array order, whether all of its Conditions
 * hold. The first Situation that passes fires its UnityEvent only if EnemyRegistry still has
 * attack room for the enemy's engagement target, and firing restarts both that Situation's own gap
 * and the global gap. Situation gap timers and Count conditions are per-instance state changed by
 * Check and CallEvent.
 */
using UnityEngine;
using UnityEngine.Events;

public class EnemyActionCondition : MonoBehaviour {	
	public Situation[] m_situations;
	private Abhimanyu m_abhimanyu;
	private Enemy m_ai;
	private Transform m_transform;	
	public bool m_useGlobalGap;
	public Vector2 m_globalGap= new Vector2(3f,3f);
	private float m_globalGapTimer;

	void Start () {
		m_transform = transform;
		m_ai = GetComponent<Enemy>();
		m_abhimanyu = Abhimanyu.Instance;
	}
	
	public void PrintLog(string message){
		Debug.Log(message);
	}
	
	/// <summary>
	/// Must be called once per frame by the owner, because both cooldowns subtract Time.deltaTime
	/// here. The global timer starts at zero, so the first call can fire at once.
	/// </summary>
	public void Check(){
		if(m_useGlobalGap){
			m_globalGapTimer -= Time.deltaTime;
			if(m_globalGapTimer > 0)
				return;
		}
		float distance = (m_transform.position - m_ai.GetNearestTarget().position).magnitude;
		float healthRatio =  m_ai.m_healthRatio;
		float playerHealthRatio = m_abhimanyu.m_healthRatio;
		// The loop stops at the first passing Situation even when the registry denies the attack.
		// Later Situations are then not checked that frame, and their gap timers do not tick.
		for(int i=0; i< m_situations.Length;i++){
			if(m_situations[i].Check(healthRatio, playerHealthRatio, distance, Time.deltaTime, m_ai)){

				bool engPermitted = false;

				if(m_ai.engagement == Engagement.Player && EnemyRegistry.Instance.CanAttackOnPlayer()){
					engPermitted = true;
				}
				if(m_ai.engagement == Engagement.Hodor && EnemyRegistry.Instance.CanAttackOnHodor()){
					engPermitted = true;
				}
			

				if(engPermitted){
					m_situations[i].CallEvent();
					// Float Random.Range includes both ends, so with the default (3,3) the next
					// action waits exactly 3 seconds.
					m_globalGapTimer = Random.Range(m_globalGap.x, m_globalGap.y);
				}
				break;
			}
		}
	}
}

[System.Serializable]
public class Condition{
	public enum Type{Distance, HealthPlayer, Health, ReviveOther, Trigger, Count, OtherEnemyDamage}
	public Type m_type;
	public int m_count;
	public Vector2 m_distance;
	public Vector2 m_healthRatio;
	public Vector2 m_playerHealthRatio;
	public ConditionTrigger m_conditionTrigger;

	public Condition(){
		if(m_count < 0){
			m_count = 0;
		}
		if(m_distance.x <0){
			m_distance.x = 0;
		}
		if(m_healthRatio.x <0){
			 m_healthRatio.x = 0;
		}
		if(m_healthRatio.y >1){
			m_healthRatio.y = 1;
		}
		if(m_playerHealthRatio.x <0){
			m_playerHealthRatio.x = 0;
		}
		if(m_playerHealthRatio.y >1){
			m_playerHealthRatio.y = 1;
		}
		if(m_type == Type.Trigger && m_conditionTrigger == null){
			Debug.LogError("condition trigger is not assigned.");
		}
	}

	public bool Check(float healthRatio, float playerHealthRatio, float distance, Enemy enemy){
		switch(m_type){
		case Type.Count:
			// Stays true while the count is positive, and CallEvent decrements it. A count of 2
			// therefore lets the situation fire twice.
			return m_count > 0;
		case Type.Distance:
			// Lower bounds are exclusive and upper bounds inclusive: with m_distance (2,5), a
			// distance of 2 fails and 5 passes.
			return distance > m_distance.x && distance <= m_distance.y;
		case Type.Health:
			return healthRatio >  m_healthRatio.x && healthRatio <= m_healthRatio.y;
		case Type.HealthPlayer:
			return playerHealthRatio >  m_playerHealthRatio.x && playerHealthRatio <= m_playerHealthRatio.y;
		case Type.ReviveOther:
			return EnemyRegistry.Instance.CanSpawnSkelton();
		case Type.Trigger:
			return m_conditionTrigger.m_isPlayerIn;
		case Type.OtherEnemyDamage:
			if(EnemyRegistry.Instance.IsOtherEnemyDamage(enemy)){
				return true;
			}
			break;
		}
		return false;
	}	
}

[System.Serializable]
public class Situation{
	public string m_name;	
	public Vector2 m_gap;
	private float m_gapTimer;
	public Condition[] m_conditions;
	
	public UnityEvent m_actions;

	public bool Check(float healthRatio, float playerHealthRatio, float distance, float deltaTime, Enemy enemy){
		bool check = true;
		// While the gap runs, this call only counts it down and fails. The conditions are
		// evaluated from the next call after the gap reaches zero or below, and an empty condition
		// array passes.
		if(m_gapTimer > 0){
			m_gapTimer -= deltaTime;
			return false;
		}
		for(int i=0; i < m_conditions.Length; i++){
			if(!m_conditions[i].Check(healthRatio, playerHealthRatio, distance, enemy)){
				check = false;
				break;
			}
		}		
		return check;
	}

	public void CallEvent(){
		m_actions.Invoke();
		m_gapTimer = Random.Range(m_gap.x, m_gap.y);
		for(int i=0; i < m_conditions.Length; i++){
			if(m_conditions[i].m_type == Condition.Type.Count){
				m_conditions[i].m_count --;
			}
		}
	}
}
