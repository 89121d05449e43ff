using UnityEngine;

/// <summary>
/// A trigger volume for EnemyActionCondition's Trigger conditions: m_isPlayerIn is true while
/// Abhimanyu (layer 9) is inside.
/// </summary>
public class ConditionTrigger : MonoBehaviour {
	[HideInInspector]
	public bool m_isPlayerIn;

	void OnTriggerEnter(Collider other){
		if(other.gameObject.layer == 9){
			m_isPlayerIn = true;
		}
	}

	void OnTriggerExit(Collider other){
		if(other.gameObject.layer == 9){
			m_isPlayerIn = false;
		}
	}
}
