/*
 * Attack state that rains fire arrows on the nearest target. On enter it draws random waits for
 * before and after the attack and may play a warning sound. Each update turns the enemy toward the
 * target in the horizontal plane; when the first wait ends it sets the animator's State, and after
 * the second it hides the enemy effect and requests exit. StartAttack makes the effect rise and,
 * after two seconds, spawns m_aoeCount arrows at the target, ammoDelay apart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KarnaRainOfFire : LSAttack {
    public string m_aoePrefabPool;
    public float ammoDelay;
    public ParticleSystem m_effectOnEnemy;

    private bool m_attacked;
    [Space]
    public AudioClip m_attackWarningSound;
    public float m_3D;
    public float m_delay;
    public float m_aoeSpawnInRadius = 1f;
    [Range(1, 6)]
    public int m_aoeCount = 1;
    public Vector2 m_waitBeforeAttacking = new Vector2(1f, 2f);
    public Vector2 m_waitAfterAttacking = new Vector2(1f, 2f);
    public int m_attackAnimState = 16;
    public float m_lookAtSpeed = 3f;
    public Vector2 m_volumeRange = new Vector2(1f, 1f);
    [SerializeField]
    private float damageScaler = 1;

    private float m_timerBefore;
    private float m_timerAfter;

    private bool m_moveLocalEffect;

    public override void OnEnter()
    {
        base.OnEnter();
        isStartAttck = false;
        m_attacked = false;
        // Float Random.Range includes both ends, so the defaults give a wait of 1 to 2 seconds.
        m_timerBefore = Random.Range(m_waitBeforeAttacking.x, m_waitBeforeAttacking.y);
        m_timerAfter = Random.Range(m_waitAfterAttacking.x, m_waitAfterAttacking.y);
        if (m_attackWarningSound != null)
        {
            MundoSound.Play(m_attackWarningSound, Random.Range(m_volumeRange.x, m_volumeRange.y), Vector3.zero, false, m_delay, m_transform, m_3D);
        }
        m_moveLocalEffect = false;
    }
    public override void DoUpdate()
    {
        base.DoUpdate();
        Vector3 diff = m_Enemy.GetNearestTarget().position - m_transform.position;
        diff.y = 0f;
        Quaternion targetRotation = Quaternion.LookRotation(diff, Vector3.up);
        targetRotation = Quaternion.Lerp(m_transform.rotation, targetRotation, Time.deltaTime * m_lookAtSpeed);
        m_transform.rotation = targetRotation;
        if (isStartAttck && m_moveLocalEffect && m_effectOnEnemy != null)
        {
            // The effect climbs 16 units a second from the origin set in ActivateCharacterEffect,
            // until the coroutine clears isStartAttck.
            m_effectOnEnemy.transform.localPosition += Vector3.up * Time.deltaTime * 16f;
        }
        if (!m_attacked)
        {
            m_timerBefore -= Time.deltaTime;
            if (m_timerBefore <= 0f)
            {
                m_attacked = true;
                m_Enemy.m_animator.SetInteger("State", m_attackAnimState);
            }
        }
        else
        {
            m_timerAfter -= Time.deltaTime;
            // This wait runs from the animation start, independent of the spawn coroutine, which
            // nothing here stops.
            if (m_timerAfter <= 0f)
            {
                // request with exit state

                if(m_effectOnEnemy != null)
                {
                    m_effectOnEnemy.gameObject.SetActive(false);
                    m_effectOnEnemy.Stop();
                }
                
                m_Enemy.RequestState(m_onExitState);
            }
        }
    }

    public void ActivateCharacterEffect()
    {
        if(m_effectOnEnemy != null)
        {
            m_effectOnEnemy.Play(true);
            m_effectOnEnemy.gameObject.SetActive(true);
            // Resetting to the local origin makes each attack's rise start from the same point.
            m_effectOnEnemy.transform.localPosition = Vector3.zero;
        }
        
    }

    public void ActivateCharacterEffect2()
    {
    }
    public IEnumerator SpawnRainOfFire(float delay)
    {
        yield return new WaitForSeconds(delay);
        isStartAttck = false;
        SmartPool pool = null;
        // An empty pool name skips spawning entirely.
        if (m_aoePrefabPool != string.Empty)
        {
            pool = PoolsManager.m_instance.GetPool(m_aoePrefabPool);
            if (pool == null)
            {
                Debug.LogError(m_name + " could not find pool to spawn AOE effect from");
                yield break;
            }
        }
        else
        {
            yield break;
        }

        for (int i = 0; i < m_aoeCount; i++)
        {
            GameObject go = pool.SpawnItem();
            // Each arrow takes the target's position at its own spawn moment, so a moving target
            // gets arrows spread along its path.
            go.transform.position = m_Enemy.GetNearestTarget().position;
            KarnaFireArrow karnaArrow = go.GetComponent<KarnaFireArrow>();
            if (karnaArrow == null)
            {
                Debug.LogError(name + " ranged aoe thingy has no AoeRanged script on it");
                yield break;
            }
            // The index i sets each arrow's start height in KarnaFireArrow.Fire, and the damage is
            // the enemy's rangedDamage times damageScaler.
            karnaArrow.Fire(i, m_Enemy.rangedDamage * damageScaler);
            yield return new WaitForSeconds(ammoDelay);
        }
    }

    /// <summary>
    /// Cleared by OnEnter and by the coroutine after its delay, so the effect only rises between
    /// StartAttack and the spawn.
    /// </summary>
    bool isStartAttck = false;
    public override void StartAttack(float damage, int hurtID, float precision)
    {
        m_moveLocalEffect = true;
        isStartAttck = true;
        // The damage, hurtID and precision arguments are not used here.
        StartCoroutine(SpawnRainOfFire(2f));
    }

    /// <summary>
    /// Empty override, so the base LSAttack exit request is skipped and the state leaves on the
    /// after-wait timer instead.
    /// </summary>
    public override void EndAttack()
    {
        
    }

    
    
}
