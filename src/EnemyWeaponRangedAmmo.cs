/*
 * Pooled enemy projectile with two phases. Arm activates it as kinematic with its collider off,
 * resets its mesh and particles, hides the trail and records the target, and LateUpdate pins a
 * non-follower to its parent until fired. Fire detaches it, scales damage by the level config and
 * damageScaler, turns on physics without gravity, and pushes it toward the target point plus
 * aimOffset, while followers keep steering. A collision that passes the layer filter stops it,
 * damages by layer, swaps to the blast and despawns after m_blastDelayDespawn; otherwise it
 * despawns after m_timeToDie.
 */
using UnityEngine;
using UnityEngine.Events;

public class EnemyWeaponRangedAmmo : MonoBehaviour {

	
	public bool m_follow;
	public float damageScaler = 1f;
	public float m_followLerp = 0.1f;
	public float m_velocity = 600f;
	public float m_timeToDie = 10f;
	public string m_pool;
	public float targetHeight = 2.5f;

	protected float m_damage; // gets overwritten anyway

	public Rigidbody m_rigidbody;
	public Collider m_collider;
	private Transform ammoTarget;
	public TrailRenderer m_effect;
	public ParticleSystem m_particle;

	[HideInInspector]
	public ParticleSystem[] m_particleKeBache;
	[HideInInspector]
	public MeshRenderer[] m_particleMeshes;

	public ParticleSystem m_effectBlast;
	public GameObject m_mesh;

	public UnityEvent m_onArm;
	public UnityEvent m_onFire;
	public UnityEvent m_onCollide;
	public UnityEvent m_onDistroy;

	public float m_blastDelayDespawn;

	private float speedModifier = 1f;


	private Transform m_transform;
	private float m_timer;
	private bool m_fired;

	public void Arm(string pool, Transform targetTransform)
	{
		gameObject.SetActive(true);
		ammoTarget = targetTransform;
		m_onArm.Invoke();
		m_pool = pool;
		// Kinematic with the collider off, so the held projectile follows its spawn point and
		// cannot hit anything before Fire.
		m_rigidbody.isKinematic = true;
		m_collider.enabled = false;
        m_fired = false;
        if (m_mesh != null)
        {
            m_mesh.SetActive(true);
        }
        if (m_particle != null)
        {
			m_particle.gameObject.SetActive(true);
			ParticleSystem.EmissionModule emx = m_particle.emission;
			emx.enabled = true;
			m_particle.Play(true);
			for(int i = 0; i < m_particleKeBache.Length; i++)
			{
				ParticleSystem.EmissionModule emission = m_particleKeBache[i].emission;
				emission.enabled = true;
			}
			for(int i = 0; i < m_particleMeshes.Length; i++)
			{
				m_particleMeshes[i].enabled = true;
			}
        }
		if (m_effect != null)
		{
			m_effect.gameObject.SetActive(false);
			m_effect.Clear();
		}

        if (m_follow)
        {
			// Followers face a point targetHeight above the target's pivot, 2.5 units by default.
			Vector3 targetPos = targetTransform.position + Vector3.up*targetHeight;
			targetPos -= m_transform.position;
			targetPos.Normalize();
			m_transform.rotation = Quaternion.LookRotation(targetPos);
        }

	}
	void Awake()
	{
		m_transform = transform;
		if (m_particle != null)
		{
			m_particleKeBache = m_particle.gameObject.GetComponentsInChildren<ParticleSystem>();
		}
		if (m_particle != null)
		{
			m_particleMeshes = m_particle.gameObject.GetComponentsInChildren<MeshRenderer>();
		}
	}
	public void Fire(float damage, float speedModifier,Vector3 aimOffset,string pool)
	{
		this.speedModifier = speedModifier;
		m_onFire.Invoke();
        m_fired = true;
		m_timer = m_timeToDie;
		// Example: damage 20, rangeDamageScaler 1.5 and damageScaler 1 give 30.
		m_damage = damage*GameData.Instance.enemyLvlConfig.rangeDamageScaler*damageScaler;
		m_pool = pool;
		m_transform.parent = null;
		if (m_effect != null)
		{
			m_effect.Clear();
			m_effect.gameObject.SetActive(true);
		}
		m_rigidbody.isKinematic = false;
		// With no gravity and a single push, a non-follower flies in a straight line.
		m_rigidbody.useGravity = false;
		m_collider.enabled = true;
		Vector3 targetPos = ammoTarget.position + aimOffset + Vector3.up*targetHeight;
		targetPos -= m_transform.position;
		targetPos.Normalize();
		m_transform.rotation = Quaternion.LookRotation(targetPos);
		// Default force mode applies this over one fixed step, so the resulting speed depends on
		// mass. For example, 600 with mass 1 and a 0.02 s step gives 12 units per second.
		m_rigidbody.AddForce(targetPos * m_velocity*speedModifier);
	}
	void LateUpdate()
	{
		// Runs after animation has moved the spawn point, pinning the unfired projectile to its
		// parent's origin.
		if (m_fired || m_follow)
			return;
		m_transform.localPosition = Vector3.zero;
	}

	void Update()
	{
		if (!m_fired)
			return;
		// Kinematic again after a hit, so steering and the lifetime countdown stop and the delayed
		// Despawn from the collision takes over.
		if (m_rigidbody.isKinematic)
			return;

		if (m_follow)
		{
			Vector3 targetPos = ammoTarget.position + Vector3.up*targetHeight;
			m_transform.LookAt(targetPos);
			targetPos -= m_transform.position;
			targetPos.Normalize();
			m_transform.rotation = Quaternion.LookRotation(targetPos);
			// This sets velocity directly toward the full speed m_velocity*speedModifier. At 0.1
			// and 60 fps it closes about 0.17% of the difference each frame, so turns are gradual.
			m_rigidbody.velocity = Vector3.Lerp(m_rigidbody.velocity, targetPos * m_velocity *speedModifier, m_followLerp*Time.deltaTime);
		}
		m_timer -= Time.deltaTime;
		if (m_timer <= 0f)
		{
			m_fired = false;
			// despawn the sucker!
			Despawn();
		}
	}
	public void Despawn()
	{
		// The pool name saved by Arm or Fire decides where the object returns; if that pool is
		// missing, the object stays active.
		SmartPool pool = PoolsManager.m_instance.GetPool(m_pool);
		if(pool == null)
		{
			Debug.LogError(name + " ammo can not despawn to pool");
			return;
		}
		m_onDistroy.Invoke();
		pool.DespawnItem(gameObject);
	}

    public virtual void OnCollisionEnter(Collision collision)
    {
        
        if (collision.gameObject.layer == 12 || collision.gameObject.layer == 10 || collision.gameObject.layer == 14)
        {
            // ignoring enemy layer for karna ammo
            return;
        }
        if (m_rigidbody.isKinematic)
        {
            // already collided
            return;
        }


        // Going kinematic here is also what the check above and Update read as having already hit.
        m_rigidbody.velocity = Vector3.zero;
        m_rigidbody.isKinematic = true;
        m_collider.enabled = false;

        // Layer 9 damages Abhimanyu and layer 26 damages Hodor using the first contact's point and
        // normal; other layers only get the blast.
        if (collision.gameObject.layer == 9)
        {
            Abhimanyu.Instance.TakeDamage(m_damage, 0, WeaponType.Ranged);
        }
        if (collision.gameObject.layer == 26)
		{
			Hodor.Instance.TakeDamage(m_damage, 0, WeaponType.Ranged, collision.contacts[0].point, collision.contacts[0].normal);
		}
        if (m_particle != null)
        {
			ParticleSystem.EmissionModule emx = m_particle.emission;
			emx.enabled = false;
			for(int i = 0; i < m_particleKeBache.Length; i++)
			{
				ParticleSystem.EmissionModule emission = m_particleKeBache[i].emission;
				emission.enabled = false;
			}
			for(int i = 0; i < m_particleMeshes.Length; i++)
			{
				m_particleMeshes[i].enabled = false;
			}
        }
        if (m_mesh != null)
        {
            m_mesh.SetActive(false);
        }
        if (m_effectBlast != null)
        {
			m_effectBlast.Play(true);
        }
		m_onCollide.Invoke();
        // The blast plays for m_blastDelayDespawn seconds before the object returns to its pool.
        Invoke("Despawn", m_blastDelayDespawn);
    }
}
