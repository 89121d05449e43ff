/*
 * Runs the bow weapon state. OnEnter aims at a fresh target, shows the bow, spawns an arrow from
 * the named pool onto m_arrowPivot and queues a first shot after a short delay scaled by agility.
 * Each LateUpdate blends the IK weights, reads the Melee and Ranged buttons, counts down the shot
 * and rearm timers, respawns an arrow once the hand has been empty long enough, and fires when a
 * shot is queued. Update fades the IK out after exit and re-picks the target every
 * m_reselectTargetEvery seconds. OnExit hides the bow and despawns any unfired arrow.
 */
using UnityEngine;
using DG.Tweening;
using RootMotion.FinalIK;
using Prime31;
using UnityEngine.UI;
using BrileRex;
using CnControls;

/// <summary>
/// Bow state of the weapon state machine. It aims with AimIK at an arrow-hittable enemy and keeps
/// one pooled arrow on m_arrowPivot. It fires when m_shoot is set, the shot cooldown has run
/// out and that arrow is in hand.
/// </summary>
public class AwBow : AwState
{
	/// <summary>
	/// Divides both shot cooldowns and drives the animator's agility floats. At 2.0 the 0.2 s
	/// cooldown becomes 0.1 s. The range keeps the divisor from being zero.
	/// </summary>
	[Range(1.0f, 6.0f)]
	public float m_agilityMultiplier = 1.0f;

	public Transform m_weapon;

	public AimIK m_aimIK;

	public LookAtIK m_lookAtIK;

	public Transform m_defaultRangedTarget;

	/// <summary>
	/// Units per second by which AimIK weight rises toward 1 and LookAtIK weight falls toward 0
	/// while the state is active. At 1.0, a blend from 0 to full takes one second.
	/// </summary>
	public float m_ikWeightLerp = 1.0f;

	/// <summary>
	/// Rate at which both IK weights fall to 0 in Update after OnExit.
	/// </summary>
	public float m_ikWeightLerpOut = 1.0f;

	public float m_allowShootTimerOnEnter = 0.1f;

	public float m_allowShootTimer = 0.2f;

	public string m_arrowPool;

	public Transform m_arrowPivot;

	public Transform m_target;

	public BowPivot m_bowPivot;
	public AudioClip[] m_arrowShootSounds;

	public Animator m_bowAnimator;

	public float m_rotationLerpFactor = 3.0f;

	public float m_bowAgilityMultiplier = 1.0f;

	public float m_reselectTargetEvery = 1.0f;

	/// <summary>
	/// Seconds after a shot before a new arrow is spawned into the hand.
	/// </summary>
	public float m_recreateArrowTime = 0.2f;

	private float m_shootTimer;

	/// <summary>
	/// Queued shot request. It is set on enter and by the Ranged button, and cleared when an arrow
	/// actually fires.
	/// </summary>
	private bool m_shoot;

	private float m_recreateArrow;

	/// <summary>
	/// Null between a shot and the respawn, and whenever a pool spawn fails.
	/// </summary>
	private Arrow m_arrowInHand;

	private float m_reselectTargetTimer;
	/// <summary>
	/// True from Awake and OnExit until OnEnter; it gates the IK fade-out in Update.
	/// </summary>
	private bool m_exiting = true;

	public AudioClip m_rangedLowManaFailSound;

   private AwBow m_bowState;

	/// <summary>
	/// Copied from the chosen enemy and false for the default target; it is handed to Arrow.Shoot.
	/// </summary>
	private bool canArrowFollow;

	/// <summary>
	/// Starts with both IK weights at 0 and the bow hidden, so the state looks exited until first
	/// entered.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		m_aimIK.solver.IKPositionWeight = 0.0f;
		m_lookAtIK.solver.IKPositionWeight = 0.0f;
		m_exiting = true;
		m_weapon.gameObject.SetActive(false);
	}

	public override void OnEnter()
	{
		base.OnEnter();

		canArrowFollow = false;

		m_exiting = false;

		// SelectTarget reads the current target's position first to measure the aim jump, so a
		// target must be set before the call.
		m_target = m_defaultRangedTarget;
		SelectTarget();

		m_weaponManager.m_animator.SetBool("Aiming", true);
		m_weapon.gameObject.SetActive(true);

		CreateArrow();

		m_shoot = true;
		// With the defaults, at agility 2 the first arrow may fly after 0.1 / 2 = 0.05 s, provided
		// an arrow is in hand.
		m_shootTimer = m_allowShootTimerOnEnter / m_agilityMultiplier;

		m_bowAnimator.SetBool("Charge", true);
		m_bowPivot.m_attackTo = m_arrowPivot;
		m_bowAnimator.SetFloat("AgilityMultiplier", m_agilityMultiplier * m_bowAgilityMultiplier);
	}

	/// <summary>
	/// Without a spawn manager or an arrow-hittable enemy, parks the default target 70 units ahead
	/// at its own height and aims there with following off. Otherwise it aims at a random entry of
	/// the enemy's arrow targets, or at the enemy transform when it has none.
	/// </summary>
	private void SelectTarget()
	{
		Vector3 oldTargetPos = m_target.position;

		if (SpawnManager.Instance == null)
		{
			float y = m_defaultRangedTarget.position.y;
			Vector3 aheadPos = this.m_transform.position + this.m_transform.forward * 70f;
			aheadPos.y = y;
			m_defaultRangedTarget.position = aheadPos;

			canArrowFollow = false;
			m_target = m_defaultRangedTarget;
			m_aimIK.solver.target = m_target;
			m_lookAtIK.solver.target = m_target;
			return;
		}

		// Pick target from our target list (hit points actually) from the Spawn Manager.
		Enemy enemy = SpawnManager.Instance.GetClosestEnemy(SpawnPoint.HittableType.OnlyArrow, Abhimanyu.Instance.transform);

		// Default target that is set in Unity Editor if no enemies found.
		if (enemy == null)
		{
			float y = m_defaultRangedTarget.position.y;
			Vector3 aheadPos = this.m_transform.position + this.m_transform.forward * 70f;
			aheadPos.y = y;
			m_defaultRangedTarget.position = aheadPos;

			canArrowFollow = false;
			m_target = m_defaultRangedTarget;
			m_aimIK.solver.target = m_target;
			m_lookAtIK.solver.target = m_target;
			return;
		}

		if (enemy.m_arrowTargets.Length < 1)
		{
			m_target = enemy.m_transform;
		}
		else
		{
			// The integer Random.Range excludes the upper bound, so any index from 0 to Length - 1
			// can be picked.
			m_target = enemy.m_arrowTargets[Random.Range(0, enemy.m_arrowTargets.Length)];
		}

		canArrowFollow = enemy.canPlayerArrowFollow;

		m_reselectTargetTimer = m_reselectTargetEvery;

		m_aimIK.solver.target = m_target;
		m_lookAtIK.solver.target = m_target;

		// A jump of more than 4 units (squared 16) drops AimIK weight to 0.3 so LateUpdate blends
		// the aim back in instead of snapping; at m_ikWeightLerp 1.0 the climb back takes 0.7 s.
		if ((oldTargetPos - m_target.position).sqrMagnitude > 4.0f * 4.0f)
		{
			m_aimIK.solver.IKPositionWeight = 0.3f;
		}
	}

	public override void DoLateUpdate()
	{
		base.DoLateUpdate();

		m_aimIK.solver.IKPositionWeight = Mathf.MoveTowards(m_aimIK.solver.IKPositionWeight, 1.0f, Time.deltaTime * m_ikWeightLerp);
		m_lookAtIK.solver.IKPositionWeight = Mathf.MoveTowards(m_lookAtIK.solver.IKPositionWeight, 0.0f, Time.deltaTime * m_ikWeightLerp);

		m_weaponManager.m_animator.SetLayerWeight(3, m_aimIK.solver.IKPositionWeight);

		m_weaponManager.m_animator.SetFloat("AimingAgility", m_agilityMultiplier);

		// Input is read only while the player is not frozen and the freeze countdown is below
		// zero.
		if (!m_weaponManager.m_abhimanyu.m_freeze && m_weaponManager.m_abhimanyu.m_freezeFor < 0)
		{
			if (CnInputManager.GetButtonDown("Melee"))
			{
				m_stateMachine.RequestState("Melee");
			}

			if (CnInputManager.GetButtonDown("Ranged"))
			{
				if (m_bowState == null)
				{
					m_bowState = (AwBow)m_stateMachine.GetState("Ranged");
				}

				// Without usable arrows, a Ranged press plays the fail sound and switches to
				// melee; otherwise it only queues a shot, which fires further down once the timers
				// allow.
				if (!Abhimanyu.Instance.m_arrows.canUse)
				{
					if (m_rangedLowManaFailSound != null)
					{
						MundoSound.Play(m_rangedLowManaFailSound);
					}
					m_stateMachine.RequestState("Melee");
				}
				else
				{
					m_shoot = true;
				}
			}
		}

		m_shootTimer -= Time.deltaTime;
		m_recreateArrow -= Time.deltaTime;

		// After a shot this waits m_recreateArrowTime, e.g. 0.2 s. A failed spawn leaves the hand
		// empty, so the spawn is tried again each frame.
		if (m_arrowInHand == null && m_recreateArrow <= 0)
		{
			m_bowAnimator.SetBool("Charge", true);
			m_bowPivot.m_attackTo = m_arrowPivot;
			m_bowAnimator.SetFloat("AgilityMultiplier", m_agilityMultiplier * m_bowAgilityMultiplier);
			CreateArrow();
		}

		// The height difference is removed so the character turns only about the vertical axis.
		Vector3 targetDir = m_target.position - m_transform.position;
		targetDir.y = 0;
		targetDir.Normalize();

		// A shot waits for the arrow in hand, which can be later than the cooldown at agility
		// above 1.
		if (m_shoot && m_shootTimer <= 0 && m_arrowInHand != null)
		{
			{
				// A lerp factor of 1 snaps the character to face the target fully before the arrow
				// leaves.
				m_transform.rotation = Quaternion.Lerp(m_transform.rotation, Quaternion.LookRotation(targetDir), 1);
				m_bowAnimator.SetBool("Charge", false);
				m_bowPivot.m_attackTo = null;
				m_bowAnimator.SetFloat("AgilityMultiplier", m_agilityMultiplier * m_bowAgilityMultiplier);
				ShootArrow();

				Abhimanyu.Instance.m_arrows.Consume();

				m_shoot = false;
				m_shootTimer = m_allowShootTimer / m_agilityMultiplier;
				m_recreateArrow = m_recreateArrowTime;
			}
		}

		// Smooth per-frame turn toward the target that runs whether or not a shot fired.
		m_transform.rotation = Quaternion.Lerp(m_transform.rotation, Quaternion.LookRotation(targetDir), Time.deltaTime * m_rotationLerpFactor);
	}

	protected override void Update()
	{
		base.Update();
		if (m_exiting)
		{
			// The layer weight follows the AimIK weight here as in LateUpdate, so the aiming layer
			// and the IK fade out together.
			m_aimIK.solver.IKPositionWeight = Mathf.MoveTowards(m_aimIK.solver.IKPositionWeight, 0.0f, Time.deltaTime * m_ikWeightLerpOut);
			m_lookAtIK.solver.IKPositionWeight = Mathf.MoveTowards(m_lookAtIK.solver.IKPositionWeight, 0.0f, Time.deltaTime * m_ikWeightLerpOut);
			m_weaponManager.m_animator.SetLayerWeight(3, m_aimIK.solver.IKPositionWeight);
		}

		m_reselectTargetTimer -= Time.deltaTime;
		if (m_reselectTargetTimer <= 0)
		{
			m_reselectTargetTimer = m_reselectTargetEvery;
			SelectTarget();
		}
	}

	public override void OnExit()
	{
		base.OnExit();
		m_exiting = true;
		m_weapon.gameObject.SetActive(false);
		m_weaponManager.m_animator.SetBool("Aiming", false);
		if (m_arrowInHand != null)
		{
			// An unfired arrow is despawned at once so the next entry starts with a freshly
			// spawned one.
			m_arrowInHand.Despawn(0f);
			m_arrowInHand = null;
		}
	}

	/// <summary>
	/// Looks up the pool by m_arrowPool. If the pool or the spawn is missing, it logs an error and
	/// leaves m_arrowInHand unchanged. Otherwise it resets the arrow and seats it at the pivot's
	/// origin with no local rotation.
	/// </summary>
	private void CreateArrow()
	{
		SmartPool spawner = PoolsManager.m_instance.GetPool(m_arrowPool);
		if (spawner == null)
		{
			Debug.LogError("abhimanyu arrow pool not found.");
			return;
		}

		GameObject arrowGClone = spawner.SpawnItem();
		if (arrowGClone == null)
		{
			Debug.LogError("Kya re arrow nai bana re");
			return;
		}

		m_arrowInHand = arrowGClone.GetComponent<Arrow>();
		m_arrowInHand.Reset();
		m_arrowInHand.transform.parent = m_arrowPivot;
		m_arrowInHand.transform.localPosition = Vector3.zero;
		m_arrowInHand.transform.localRotation = Quaternion.identity;
	}

	/// <summary>
	/// m_arrowShootSounds must hold at least one clip. The target and follow flag go to the arrow,
	/// then ownership is dropped so LateUpdate later respawns one.
	/// </summary>
	private void ShootArrow()
	{
		if (m_arrowInHand == null)
		{
			return;
		}

		m_weaponManager.m_abhimanyu.m_arrowsShot++;
		MundoSound.Play(m_arrowShootSounds[Random.Range(0, m_arrowShootSounds.Length)], 1, m_transform);
		m_weaponManager.m_animator.SetTrigger("ShootArrow");
		m_arrowInHand.Shoot(m_target, canArrowFollow);
		m_arrowInHand = null;
	}
}
