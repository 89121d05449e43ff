/*
 * Waits a random 1–2 s with the default m_waitFor, then requests m_onExitState.
 */
using UnityEngine;

public class PLPain : PLState
{
	private float m_timer;

	public Vector2 m_waitFor = new Vector2(1.0f, 2.0f);

	public override void OnEnter()
	{
		base.OnEnter();
		m_timer = Random.Range(m_waitFor.x, m_waitFor.y);
	}

	public override void DoUpdate()
	{
		base.DoUpdate();
		m_timer -= Time.deltaTime;
		if (m_timer <= 0)
		{
			payload.RequestState(m_onExitState);
		}
	}
}
