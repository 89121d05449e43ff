/*
 * Melee weapon state that shows its weapon while active. When the player is not frozen, Ranged
 * switches to the bow if arrows can be used and plays a fail sound otherwise, and Melee starts an
 * attack when the character's current state allows it.
 */
using UnityEngine;
using Prime31;
using UnityEngine.UI;
using BrileRex;
using CnControls;

public class AwMelee : AwState
{
	public Transform m_weapon;
	/// <summary>
	/// The float Random.Range is truncated, so (0, 2) yields AttackID 0 or 1, and 2 only on an
	/// exact upper-bound draw.
	/// </summary>
	public Vector2 m_attackIDs = new Vector2(0f, 2f);

	public int m_hitCombo;
	public AudioClip m_rangedLowManaFailSound;

	private AwBow m_bowState;

	public override void OnEnter()
	{
		base.OnEnter();
		m_weapon.gameObject.SetActive(true);
	}

	public override void DoUpdate()
	{
		base.DoUpdate();

		if (!m_weaponManager.m_abhimanyu.m_freeze && m_weaponManager.m_abhimanyu.m_freezeFor < 0)
		{
			if (CnInputManager.GetButtonDown("Ranged"))
			{
				if (m_bowState == null)
				{
					m_bowState = (AwBow)m_stateMachine.GetState("Ranged");
				}

					if (!Abhimanyu.Instance.m_arrows.canUse)
					{
						if (m_rangedLowManaFailSound != null)
						{
							MundoSound.Play(m_rangedLowManaFailSound);
						}
					}
					else
					{
						m_stateMachine.RequestState("Ranged");
					}
				}

				if (CnInputManager.GetButtonDown("Melee"))
				{
					AsState curState = (AsState)m_weaponManager.m_abhimanyu.m_currentState;
					// An attack starts only when the current character state is not already a
					// melee attack and allows both the melee weapon and a melee attack.
					if (!curState.m_isMeleeAttackState && curState.m_canUseMeleeWeapon && curState.m_canAttackInMelee)
					{
						m_weaponManager.m_abhimanyu.m_animator.SetInteger("AttackID", (int)Random.Range(m_attackIDs.x, m_attackIDs.y));
						m_weaponManager.m_abhimanyu.RequestState("MeleeAttack");
					}
				}
		}
	}

	public override void OnExit()
	{
		base.OnExit();
		m_weapon.gameObject.SetActive(false);
	}
}
