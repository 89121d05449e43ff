/*
 * Fire circle that drifts toward Abhimanyu and traps him on contact. On enable it starts a looping
 * sound, arms its collider, and computes damage scaled by the owning enemy's level. The first
 * contact with layer 9 disables the collider, deals that damage and freezes Abhimanyu. The circle
 * deactivates itself after fireCircleLife seconds if nothing was caught, or trapFor seconds after
 * a catch, unfreezing him.
 */
using UnityEngine;

public class FireCircleMover : MonoBehaviour {
    public AudioClip m_audioEffect;
    public float m_moveSpeed = 1f;
    public float m_pitch = 1f;
    public float trapFor = 1.8f;
    public float fireCircleLife = 3f;
    public Collider m_collider;
    public Enemy enemy;
    private AudioSource m_audioSource;
    private Transform m_transform;
    private Transform m_abhimanyu;
    public float damage;
    private float effectiveDamage;
    private bool isTrap;
    private float currentTrapTime;
    public WeaponType weaponType;

    private void Start()
    {
        m_transform = transform;
        m_abhimanyu = Abhimanyu.Instance.transform;
    }

    void OnEnable()
    {
        if(m_audioEffect != null)
        {
            m_audioSource = MundoSound.Play(m_audioEffect, 1f, Vector3.zero, true, 0f,transform, 0f);
            m_audioSource.pitch = m_pitch;
        }

        m_collider.enabled = true;
        // Damage is fixed when the circle is enabled, so a level change only applies on the next
        // enable.
        effectiveDamage = damage * GameData.Instance.enemyLvlConfig.GetDamageScalar(enemy.currentEnemyLvl);
        currentTrapTime = 0;
        isTrap = false;
    }

    void OnDisable()
    {
        if(m_audioSource != null)
            m_audioSource.Stop();
    }

    private void Update()
    {
        if(isTrap)
        {
            currentTrapTime += Time.deltaTime;
            // The timer was reset at the catch, so the trap lasts trapFor seconds from contact
            // regardless of the circle's age.
            if(currentTrapTime >= trapFor)
            {
                gameObject.SetActive(false);
                Abhimanyu.Instance.Freeze(false);
            }
        }
        else
        {
            currentTrapTime += Time.deltaTime;
            if (currentTrapTime >= fireCircleLife)
            {
                gameObject.SetActive(false);
            }
        }
    }

    void LateUpdate()
    {
        // Lerping by deltaTime*m_moveSpeed closes a share of the gap each frame. Speed 1 at 60 fps
        // closes about 1.7%, so the circle trails a moving target.
        m_transform.position = Vector3.Lerp(m_transform.position, m_abhimanyu.position, Time.deltaTime*m_moveSpeed);
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.layer != 9)
        {
            return;
        }

        // Disabling the collider keeps one circle from hitting and freezing more than once.
        m_collider.enabled = false;
        isTrap = true;
        currentTrapTime = 0;
        Abhimanyu.Instance.TakeDamage(effectiveDamage, 1, weaponType);
        Abhimanyu.Instance.Freeze(true);
    }
}
