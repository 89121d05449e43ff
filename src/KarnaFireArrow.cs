/*
 * Pooled fire arrow whose phases are driven by Update. Fire resets the visuals and places the
 * projectile child above this object, higher for larger ids. When the projectile's local height
 * drops to m_projectileRadius, it is hidden, the impact particle and sound play, and the despawn
 * timer is set. After fireActiveTime more seconds the fire particle turns on with double damage on
 * its AoeMelee, and after m_despawnAfter more the object returns to its pool.
 */
using UnityEngine;

public class KarnaFireArrow : MonoBehaviour {

    public GameObject collideParticle;
    public GameObject fireParticle;
    public Transform m_projectile;
    public string m_pool;
    public AudioClip m_soundOnHit;
    private float currentFireActiveTime;

    public float m_baseHeight = 8f;
    public float m_heightDelta = 3f;
    public float m_despawnAfter = 3f;
    public float m_projectileRadius = 0.5f;
    private float m_despawnTimer;
    private bool m_hitGround;

    public bool isFireOn = true;
    public float fireActiveTime = 1.2f;
    [HideInInspector]
    public float damage;

    private bool isCollide = false;

    private void Start()
    {
    }

    public void Fire(int id, float damage)
    {
        collideParticle.SetActive(false);
        // Reset to false so the delayed fire phase runs again after each landing.
        isFireOn = false;
        fireParticle.SetActive(false);
        currentFireActiveTime = fireActiveTime;
        isCollide = false;
        this.damage = damage;
        m_hitGround = false;

        m_projectile.gameObject.SetActive(true);
        KarnaFireArrowProjectile projectile = m_projectile.GetComponent<KarnaFireArrowProjectile>();
        projectile.isCollide = false;
        projectile.damage = damage;
        // Each id starts m_heightDelta higher. With the defaults, id 0 starts at 8 and id 2 at 14.
        m_projectile.localPosition = Vector3.up * m_baseHeight + Vector3.up * m_heightDelta * id;
    }

    void Update()
    {
        if (!m_hitGround)
        {
            // still in air
            if (m_projectile.localPosition.y <= m_projectileRadius)
            {
                m_projectile.gameObject.SetActive(false);
                m_hitGround = true;
                // This timer only counts down once the fire is on, so with the defaults the object
                // lives 1.2 + 3 = 4.2 s after landing.
                m_despawnTimer = m_despawnAfter;
                if(collideParticle != null)
                {
                    collideParticle.SetActive(true);
                }
                if (m_soundOnHit != null)
                {
                    MundoSound.Play(m_soundOnHit, transform);
                }
            }
        }
        else if (!isFireOn)
        {
            currentFireActiveTime -= Time.deltaTime;
            if (currentFireActiveTime <= 0f)
            {
                fireParticle.SetActive(true);
                AoeMelee aoeMelee = fireParticle.GetComponent<AoeMelee>();
                if(aoeMelee != null)
                {
                    // 2 times the attack damage
                    aoeMelee.damage = damage * 2;
                }
                isFireOn = true;
            }
        }
        else
        {
            m_despawnTimer -= Time.deltaTime;
            if (m_despawnTimer <= 0f)
            {
                SmartPool pool = PoolsManager.m_instance.GetPool(m_pool);
                if(pool == null)
                {
                    Debug.LogError(name + " no pool with name " + m_pool);
                    // Without its pool the object is only deactivated.
                    gameObject.SetActive(false);
                    return;
                }
                pool.DespawnItem(gameObject);
                return;
            }
        }
    }
}
