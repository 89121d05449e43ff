/*
 * Holds inspector-set tables of angle, follow and taunt settings, and publishes itself through the
 * static m_instance. In Awake it indexes each table into a name-keyed dictionary. Each entry's
 * m_id becomes its array index, and entries with an empty name take the index as their name, so
 * the third unnamed follow entry is found under "2".
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyConfig : MonoBehaviour {
	
	
	[System.Serializable]
	public struct AngleConfig{
		public string m_name;
		public Vector2 m_angleRange;
		public int m_id { get; set;}
	}

	[System.Serializable]
	public struct FollowConfig{
		public string m_name;
		public Vector2 m_followDistance;
		public float m_dontRetargetIfCloseByDis;
		public float m_updateTargetInterval;
		public float m_lookAtSpeed;
		public int m_id { get; set;}
	}

	[System.Serializable]
	public struct TauntConfig{
		public string m_name;
		public int m_taunt;
		public float m_tauntWait;
		public int m_id { get; set;}
	}

	[System.Serializable]
	public struct DamageConfig{
		public float m_damage;
		public float m_ammoPrecision;
	}
	
	public static EnemyConfig m_instance;
	public AngleConfig[] m_angleConfigs;
	public FollowConfig[] m_followConfigs;
	public TauntConfig[] m_tauntConfigs;
	public Dictionary<string, AngleConfig> m_angleConfigsDictionary;
	public Dictionary<string, FollowConfig> m_followConfigsDictionary;
	public Dictionary<string, TauntConfig> m_tauntConfigsDictionary;
	
	void Awake () {
		m_instance = this;
		m_angleConfigsDictionary = new Dictionary<string, AngleConfig>();
		for (var i = 0; i < m_angleConfigs.Length; i++)
		{
			// Structs are values, so the id and name are written into the array slot first and the
			// dictionary then stores that finished copy. Later edits to either copy do not reach
			// the other.
			m_angleConfigs[i].m_id = i;
			if(m_angleConfigs[i].m_name == string.Empty){
				m_angleConfigs[i].m_name = i.ToString();
			}
			// Names must be unique within a table: Dictionary.Add throws on a repeated key,
			// including an explicit name such as "1" meeting an index-generated one, and the
			// tables after it are then left unbuilt.
			m_angleConfigsDictionary.Add(m_angleConfigs[i].m_name, m_angleConfigs[i]);
		}
		m_followConfigsDictionary = new Dictionary<string, FollowConfig>();
		for (var i = 0; i < m_followConfigs.Length; i++)
		{
			m_followConfigs[i].m_id = i;
			if(m_followConfigs[i].m_name == string.Empty){
				m_followConfigs[i].m_name = i.ToString();
			}
			m_followConfigsDictionary.Add(m_followConfigs[i].m_name, m_followConfigs[i]);
		}
		m_tauntConfigsDictionary = new Dictionary<string, TauntConfig>();
		for (var i = 0; i < m_tauntConfigs.Length; i++)
		{
			m_tauntConfigs[i].m_id = i;
			if(m_tauntConfigs[i].m_name == string.Empty){
				m_tauntConfigs[i].m_name = i.ToString();
			}
			m_tauntConfigsDictionary.Add(m_tauntConfigs[i].m_name, m_tauntConfigs[i]);
		}
	}
}
