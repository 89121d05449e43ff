using UnityEngine;
using BrileRex;
using System.Collections.Generic;

/// <summary>
/// An enemy: a state machine with health and armour. Each frame it engages the nearer of Abhimanyu
/// and a living Hodor when EnemyRegistry has room, and checks its EnemyActionCondition. The
/// animator's attack events are handed on to the current EnemyState and the weapons. A hit's damage
/// is added to GameData's totals. On death its hit collider goes off; it leaves its wave, counts the
/// kill and goes back to its pool m_despawnAfter seconds later.
/// </summary>
public class Enemy : StateMachine {
	public string m_defaultState = "Idle";
	public string m_deathState = "Death";
	public float m_despawnAfter = 3f;

	public EnemyName enemyName;
	public EnemyUnitType enemyUnitType;
	public EnemyAttackType enemyAttackType;
	public int currentEnemyLvl = 1;

	public float m_maxHealth = 100f;
	public bool isArmour;
	public float m_maxArmour = 100f;
	public float m_health { get; private set; }

	public float m_healthRatio{
		get{ return m_health / m_maxHealth; }
	}

	public float m_armourRatio{
		get{ return m_armour / m_maxArmour; }
	}

	public EnemyConfig.DamageConfig m_damageConfig;
	public float rangedDamage = 10f;
	public AudioClip[] m_attackSounds = new AudioClip[0];
	public int m_engagementWeight = 1;

	public Transform[] m_arrowTargets = new Transform[0];
	public bool canPlayerArrowFollow = true;
	public bool m_dontShootIfBelowGround;

	public List<SkinnedMeshRenderer> m_skinnedRenderers = new List<SkinnedMeshRenderer>();
	public List<MeshRenderer> m_renderers = new List<MeshRenderer>();
	public List<EnemyWeapon> m_enemyWeapon = new List<EnemyWeapon>();
	public EnemyHealthHUD m_healthHUD;

	[HideInInspector]
	public SpawnPoint.HittableType m_hittableType;
	[HideInInspector]
	public SpawnSubWave linkedEvent;
	[HideInInspector]
	public Vector3 m_goToPoint;
	[HideInInspector]
	public Collider m_hitCollider;
	[HideInInspector]
	public bool isElementalDamage;
	[HideInInspector]
	public ElementalEffectType elementalEffectType;
	[HideInInspector]
	public EnemyWeaponRangedAmmo m_activeRangedAmmo;
	[HideInInspector]
	public EnemySupportRangedAmmo enemyactiveSupportRangedAmmo;
	[HideInInspector]
	public EnemyConfig.AngleConfig m_angleConfig;
	[HideInInspector]
	public EnemyConfig.FollowConfig m_followConfig;
	[HideInInspector]
	public EnemyConfig.TauntConfig m_tauntConfig;

	public Engagement engagement { get; private set; }
	public Animator m_animator { get; private set; }
	public Rigidbody m_rigidbody { get; private set; }

	private float m_armour;
	private EnemyActionCondition m_actionCondition;
	private string m_pool = string.Empty;

	protected override void Awake(){
		base.Awake();
		m_animator = GetComponent<Animator>();
		m_rigidbody = GetComponent<Rigidbody>();
		m_actionCondition = GetComponent<EnemyActionCondition>();
		// Full from the start, so an enemy instantiated this frame is not taken for dead.
		m_health = m_maxHealth;
		m_armour = m_maxArmour;
		engagement = Engagement.None;
	}

	protected override void Start(){
		base.Start();
		Revive();
	}

	/// <summary>
	/// Readies a pooled enemy for its spawn point with the configs at these indices of EnemyConfig.
	/// </summary>
	public void Reset(int spawnerInstanceID, int angleConfigID, int followConfigID, SpawnPoint.HittableType hittableType, int tauntConfigID){
		EnemyConfig config = EnemyConfig.m_instance;
		m_angleConfig = config.m_angleConfigs[angleConfigID];
		m_followConfig = config.m_followConfigs[followConfigID];
		m_tauntConfig = config.m_tauntConfigs[tauntConfigID];
		m_hittableType = hittableType;
		// Unlinked here; the sub-wave that spawned it links it afterwards.
		linkedEvent = null;
		Revive();
	}

	public void Reset(int spawnerInstanceID, string angleConfigName, string followConfigName, SpawnPoint.HittableType hittableType, string tauntConfigName){
		EnemyConfig config = EnemyConfig.m_instance;
		Reset(spawnerInstanceID, config.m_angleConfigsDictionary[angleConfigName].m_id, config.m_followConfigsDictionary[followConfigName].m_id, hittableType, config.m_tauntConfigsDictionary[tauntConfigName].m_id);
	}

	public void SetPool(string poolName){
		m_pool = poolName;
	}

	/// <summary>
	/// Full health and armour, the hit collider on, the health bar shown and the default state
	/// requested. An empty default state (a totem) leaves the machine without a state.
	/// </summary>
	private void Revive(){
		m_health = m_maxHealth;
		m_armour = m_maxArmour;
		isElementalDamage = false;
		if(m_hitCollider != null){
			m_hitCollider.enabled = true;
		}
		if(m_healthHUD != null){
			m_healthHUD.enemy = this;
			m_healthHUD.SetEnemyLvl(currentEnemyLvl);
			m_healthHUD.Show(true);
		}
		if(m_defaultState != string.Empty){
			RequestState(m_defaultState);
		}
	}

	public bool IsDead(){
		return m_health <= 0;
	}

	/// <summary>
	/// Death is terminal: every request is refused until the enemy is reset.
	/// </summary>
	public override void RequestState(string name){
		if(IsDead()){
			return;
		}
		base.RequestState(name);
	}

	protected override void Update(){
		base.Update();
		if(IsDead()){
			return;
		}
		UpdateEngagement();
		if(m_actionCondition != null){
			m_actionCondition.Check();
		}
	}

	/// <summary>
	/// Moves the engagement to the nearer of Abhimanyu and a living Hodor, only if EnemyRegistry has
	/// room on that target; otherwise the current engagement stays, None included.
	/// </summary>
	private void UpdateEngagement(){
		Engagement nearest = Engagement.Player;
		Hodor hodor = Hodor.Instance;
		if(hodor != null && !hodor.IsDead()){
			Vector3 position = m_transform.position;
			if((hodor.transform.position - position).sqrMagnitude < (Abhimanyu.Instance.m_transform.position - position).sqrMagnitude){
				nearest = Engagement.Hodor;
			}
		}
		if(nearest == engagement){
			return;
		}
		if(nearest == Engagement.Player && EnemyRegistry.Instance.CanEngWithPlayer()){
			SetEngagement(Engagement.Player);
		}
		if(nearest == Engagement.Hodor && EnemyRegistry.Instance.CanEngWithHodor()){
			SetEngagement(Engagement.Hodor);
		}
	}

	/// <summary>
	/// Ends the old engagement's weight in EnemyRegistry and starts the new one's, so they stay
	/// paired.
	/// </summary>
	private void SetEngagement(Engagement newEngagement){
		if(engagement != Engagement.None){
			EnemyRegistry.Instance.EndEng(m_engagementWeight, engagement == Engagement.Player);
		}
		engagement = newEngagement;
		if(engagement != Engagement.None){
			EnemyRegistry.Instance.StartEng(m_engagementWeight, engagement == Engagement.Player);
		}
	}

	/// <summary>
	/// The engaged target: Hodor when engaged with Hodor, otherwise Abhimanyu.
	/// </summary>
	public Transform GetNearestTarget(){
		if(engagement == Engagement.Hodor){
			return Hodor.Instance.transform;
		}
		return Abhimanyu.Instance.m_transform;
	}

	/// <summary>
	/// DontHit enemies take no hits, OnlySword ones only melee hits and OnlyArrow ones only ranged
	/// hits. An accepted hit raises the hero's combo. Armour takes the damage first; what it cannot
	/// hold goes to health.
	/// </summary>
	public virtual void TakeDamage(AbhimanyuWeaponBase weapon, Vector3 position, Vector3 direction){
		if(IsDead() || m_hittableType == SpawnPoint.HittableType.DontHit){
			return;
		}
		if(m_hittableType == SpawnPoint.HittableType.OnlySword && weapon.weaponType != WeaponType.Melee){
			return;
		}
		if(m_hittableType == SpawnPoint.HittableType.OnlyArrow && weapon.weaponType != WeaponType.Ranged){
			return;
		}
		float damage = weapon.damage;
		GameData.Instance.AddTotalDamage(GameData.Instance.missionsData.currentMissionData.levelNo, Mathf.RoundToInt(damage));
		Abhimanyu.Instance.IncreaseCombo();
		if(isArmour && m_armour > 0){
			float soaked = Mathf.Min(m_armour, damage);
			m_armour -= soaked;
			damage -= soaked;
		}
		m_health -= damage;
		if(IsDead()){
			Die(weapon);
		}
	}

	/// <summary>
	/// Kills at once. The kill is counted, but with no player weapon.
	/// </summary>
	public void ForceKill(){
		if(IsDead()){
			return;
		}
		m_health = 0;
		Die(null);
	}

	/// <summary>
	/// Heals by amount, capped at full health. The dead are not healed.
	/// </summary>
	public void Support(float amount){
		if(IsDead()){
			return;
		}
		m_health = Mathf.Min(m_health + amount, m_maxHealth);
	}

	private void Die(AbhimanyuWeaponBase weapon){
		SetEngagement(Engagement.None);
		// Off until revived, so the hero's arrows and blade pass the dead.
		if(m_hitCollider != null){
			m_hitCollider.enabled = false;
		}
		if(m_healthHUD != null){
			m_healthHUD.Show(false);
		}
		// Unoverridable, so no request of this frame replaces it; later ones are refused while dead.
		if(m_deathState != string.Empty){
			RequestState(m_deathState, RequestType.Unoverridable);
		}
		SpawnManager.Instance.EnemyDied(this);

		GameData gameData = GameData.Instance;
		int level = gameData.missionsData.currentMissionData.levelNo;
		gameData.AddTotalKill(level, 1);
		if(weapon != null){
			gameData.AddEnemyKilledByPlayerWeapon(level, weapon.weaponType, 1);
		}
		gameData.AddEnemyKilledOfUnitType(level, enemyUnitType, 1);
		gameData.AddEnemyKilledOfName(level, enemyName, 1);
		gameData.AddEnemyKilledOfAttackType(level, enemyAttackType, 1);

		Invoke("Despawn", m_despawnAfter);
	}

	/// <summary>
	/// Back to the pool it was spawned from; an enemy with no pool (placed or instantiated) stays.
	/// </summary>
	private void Despawn(){
		if(m_pool != string.Empty){
			PoolsManager.m_instance.GetPool(m_pool).DespawnItem(gameObject);
		}
	}

	/// <summary>
	/// Called by EnemyAttackAnimation at the attack's start. The damage is m_damageConfig's, scaled
	/// by the enemy's level; the precision is its ammo precision. A support enemy also readies its
	/// support weapon with supportHealth.
	/// </summary>
	public void StartAttack(int hurtID){
		float damage = m_damageConfig.m_damage * GameData.Instance.enemyLvlConfig.GetDamageScalar(currentEnemyLvl);
		float precision = m_damageConfig.m_ammoPrecision;
		if(m_currentState != null){
			((EnemyState)m_currentState).StartAttack(damage, hurtID, precision);
		}
		for(int i=0; i<m_enemyWeapon.Count; i++){
			m_enemyWeapon[i].EnableAttack(damage, hurtID, precision);
		}
		EnemySupport support = this as EnemySupport;
		if(support != null && support.m_supportWeapon != null){
			support.m_supportWeapon.EnableSupport(support.supportHealth, hurtID, precision);
		}
	}

	public void EndAttack(){
		if(m_currentState != null){
			((EnemyState)m_currentState).EndAttack();
		}
		for(int i=0; i<m_enemyWeapon.Count; i++){
			m_enemyWeapon[i].EndAttack();
		}
		EnemySupport support = this as EnemySupport;
		if(support != null && support.m_supportWeapon != null){
			support.m_supportWeapon.EndSupport();
		}
	}

	public void PlayAttackSounds(int id){
		if(id < 0 || id >= m_attackSounds.Length){
			return;
		}
		MundoSound.Play(m_attackSounds[id], 1f, m_transform);
	}

	/// <summary>
	/// Root motion is handed to the current state, which applies it (EnemyState) or ignores it.
	/// </summary>
	public virtual void OnAnimatorMove(){
		if(m_currentState != null){
			((EnemyState)m_currentState).AnimatorMove(m_animator.deltaPosition, m_animator.deltaRotation);
		}
	}
}
