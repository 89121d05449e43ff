/*
 * Counts m_timer down each frame; once it reaches zero, it invokes m_actions a single time and
 * destroys its own game object.
 */
using UnityEngine;
using UnityEngine.Events;

public class DelayedEvent : MonoBehaviour 
{
	public UnityEvent m_actions;
	public float m_timer = 1f;

	void Start () 
	{
	
	}
	
	void Update () 
	{
		m_timer -= Time.deltaTime;
		if(m_timer <= 0)
		{
			m_actions.Invoke();
			// Disabling stops Update, so the actions cannot fire twice before the destruction
			// takes effect.
			this.enabled = false;
            Destroy(gameObject);
		}
	}
}
