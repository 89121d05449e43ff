/*
 * Base for weapon states. Awake finds the state machine as an AbhimanyuWeaponManager on this
 * object or any StateMachine in a parent, registers the state and keeps the machine as the weapon
 * manager. OnEnter plays the equip sound only when the machine has a last state.
 */
using UnityEngine;

using BrileRex;

public class AwState : State
{
	public AudioClip m_equipSound;

	public AbhimanyuWeaponManager m_weaponManager { get; private set; }

	protected override void Awake()
	{
		StateMachine tempStMachine = GetComponent<AbhimanyuWeaponManager>();
		if (tempStMachine == null)
		{
			tempStMachine = GetComponentInParent<StateMachine>();
		}

		if (tempStMachine == null)
		{
			Debug.LogError(name + " state is not inside a state machine gameobject. Disabling game object.");
			enabled = false;
			return;
		}

		m_stateMachine = tempStMachine;

		m_transform = m_stateMachine.transform;

		m_stateMachine.RegisterState(this);

		// The machine must be an AbhimanyuWeaponManager or this cast throws.
		m_weaponManager = (AbhimanyuWeaponManager)m_stateMachine;
	}

	public override void OnEnter()
	{
		base.OnEnter();
		if (m_stateMachine.m_lastState != null)
		{
			MundoSound.Play(m_equipSound, 1, m_transform);
		}
	}
}
