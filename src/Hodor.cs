/*
 * Keeps the health of a single reachable instance, with the maximum taken from the current mission
 * data. TakeDamage plays blood, fires one of three UnityEvents by damage size, notifies OnGetHit,
 * counts hits per weapon type and lowers health, requesting GameOver at zero or below. Update
 * eases the slider toward the health ratio and turns it to face the camera. OnTriggerStay turns
 * enemy hurt triggers into damage at most once per m_noTriggerHurtyBefore seconds.
 */
using DG.Tweening;
using Prime31;
using Prime31.StateKit;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class Hodor : MonoBehaviour
{
	public UnityEvent m_onTakeDamageLow;
	public UnityEvent m_onTakeDamageMedium;
	public UnityEvent m_onTakeDamageHigh;

	public ParticleSystem m_bloodEffect;

	[HideInInspector]
	public Collider m_triggerHit;

	/// <summary>
	/// Set in Awake, so the last instance to wake is the one Instance returns.
	/// </summary>
	private static Hodor m_instance;

	[HideInInspector]
	public int m_arrowsHitCount;

	[HideInInspector]
	public int m_meleeHitCount;

	public string m_defaultState;

	public float m_maxHealth = 100f;

	/// <summary>
	/// Inclusive thresholds: with (5, 10), damage 5 is low, 7 is medium and 12 is high.
	/// </summary>
	public Vector2 m_damageValueRange = new Vector2(5f, 10f);

	public float m_noTriggerHurtyBefore;
	private float m_noTriggerHurtyTimer;

	public System.Action OnGetHit;

	[SerializeField]
	private Slider healthBar;


	public UnityEngine.UI.Image hodorHealthBar;

	public Color m_hpFull = Color.green;

	public Color m_hpEmpty = Color.red;


	/// <summary>
	/// The value the slider eases toward. It is updated only in Awake and TakeDamage.
	/// </summary>
	private float m_HodorHealthBarFillTarget = 1.0f;

	public float m_barLerpSpeed = 5;
	

	public float m_health { get; private set; }

	public float m_healthRatio
	{
		get
		{
			return m_health / m_maxHealth;
		}
	}

	public static Hodor Instance
	{
		get
		{
			return m_instance;
		}
	}

	protected void Awake()
	{
		m_instance = this;
        MissionData md = GameData.Instance.missionsData.currentMissionData;
		m_maxHealth = md.hodorHealth;
		m_health = m_maxHealth;

		m_HodorHealthBarFillTarget = m_healthRatio;
  
	}

	// Use this for initialization
	protected void Start()
	{
		healthBar.gameObject.SetActive(true);
		healthBar.value = m_healthRatio;
	}

	// Update is called once per frame
	protected void Update()
	{
		m_noTriggerHurtyTimer -= Time.deltaTime;

		// Each frame closes deltaTime × m_barLerpSpeed of the remaining gap, about 8% per frame at
		// 60 fps with the default speed.
		healthBar.value = Mathf.Lerp(healthBar.value, m_HodorHealthBarFillTarget, Time.deltaTime * m_barLerpSpeed);

		// Health Bar Billboard effect.
		healthBar.transform.LookAt(healthBar.transform.position + Camera.main.transform.rotation * Vector3.forward, Camera.main.transform.rotation * Vector3.up);
		// Zeroing the roll keeps the bar level whatever the camera's tilt.
		Vector3 eular = healthBar.transform.eulerAngles;
		eular.z = 0;
		healthBar.transform.eulerAngles = eular;
	}

	public bool IsDead()
	{
		return m_health <= 0;
	}

	public void TakeDamage(float damage, int hurtID, WeaponType weaponType,
		Vector3 effectPosition, Vector3 effectDirection)
	{
		if (m_bloodEffect != null)
		{
			m_bloodEffect.transform.position = effectPosition;
			m_bloodEffect.transform.rotation = Quaternion.LookRotation(effectDirection);
			m_bloodEffect.Play();
		}

		if (damage <= m_damageValueRange.x)
		{
			m_onTakeDamageLow.Invoke();
		}
		else if (damage <= m_damageValueRange.y)
		{
			m_onTakeDamageMedium.Invoke();
		}
		else
		{
			m_onTakeDamageHigh.Invoke();
		}

		if (OnGetHit != null)
		{
			OnGetHit();
		}

		if (weaponType == WeaponType.Melee)
		{
			m_meleeHitCount += 1;
		}
		else if (weaponType == WeaponType.Ranged)
		{
			m_arrowsHitCount += 1;
		}

		m_health -= damage;

		if (m_health <= 0)
		{
			HudManager.Instance.RequestState("GameOver");
			healthBar.gameObject.SetActive(false);
		}

		m_HodorHealthBarFillTarget = m_healthRatio;
		// Blends linearly from m_hpEmpty to m_hpFull by the ratio. At 0.25 the color is a quarter
		// of the way from empty to full.
		hodorHealthBar.color = (m_hpFull - m_hpEmpty) * m_HodorHealthBarFillTarget + m_hpEmpty;
	}

	void OnTriggerStay(Collider other)
	{
		if (other.gameObject.layer == 16 && m_noTriggerHurtyTimer <= 0) //Enemy Hurt Trigger
		{
			// The cooldown restarts for any layer-16 trigger, even one that turns out not to deal
			// damage.
			m_noTriggerHurtyTimer = m_noTriggerHurtyBefore;

			if (other.gameObject.tag == "HurtyTrigger")
			{
				// The first component found wins, checked in order: AoeRanged, then AoeMelee, then
				// ApplyDamageToAbhimanyu.
				AoeRanged aoeRanged = other.GetComponentInParent<AoeRanged>();
				if (aoeRanged != null)
				{
					// Trigger hits pass a fixed hurtID 5, the character's position as effect position
					// and Vector3.one as direction.
					TakeDamage(aoeRanged.damage, 5, WeaponType.Ranged, transform.position, Vector3.one);
					return;
				}

				AoeMelee aoeMelee = other.GetComponentInParent<AoeMelee>();
				if (aoeMelee != null)
				{
					TakeDamage(aoeMelee.damage, 5, WeaponType.Melee, transform.position, Vector3.one);
					return;
				}

				ApplyDamageToAbhimanyu applyDamageToAbhimanyu = other.GetComponentInParent<ApplyDamageToAbhimanyu>();
				if (applyDamageToAbhimanyu != null)
				{
					TakeDamage(applyDamageToAbhimanyu.GetDamage(), 5, WeaponType.Melee, transform.position, Vector3.one);
					return;
				}
			}
		}
	}

}
