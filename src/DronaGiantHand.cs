/*
 * Drives a giant hand through its Animator. Spawn and Desapwn switch the Spawn bool and the two
 * trigger objects, AboutToAttack sets AboutToHit and starts the hit timer, and Idle clears
 * AboutToHit. Each frame Update turns the hand's forward axis toward the flat direction from
 * Abhimanyu to the hand, and it ticks the timer while AboutToHit is set. Hit picks one of three
 * hit triggers by distance. HandHitGround and DisableAttack switch the damage colliders on and
 * off.
 */
using UnityEngine;
using UnityEngine.Events;

public class DronaGiantHand : MonoBehaviour
{
    public Collider[] m_colliders;
    public ParticleSystem m_hitEffect;

    public ParticleSystem m_spawnEffect;
    public Animator m_animator;

    public GameObject m_shieldDeactivateTrigger;

    [Space]
    public GameObject m_proximityTrigger;
    [Space]
    public UnityEvent m_onHitGroundEvents;


    [Space]
    public float m_lookAtSpeed = 3f;
    [Space]
    public Vector2 m_hitDistanceRange = new Vector2(5f, 15f);
    public float m_hitAfterAbhimanyuEnterTrigger = 10f;
    public float m_repeatAttackTimeReducer = 0.3f;
    private float m_hitTimer;

    /// <summary>
    /// AboutToAttack puts these renderers' GameObjects on layer 10, and Start, Desapwn and Idle put
    /// them back on layer 21.
    /// </summary>
    SkinnedMeshRenderer[] m_renderers;

    Transform m_transform;
    Transform m_abhimanyu;

    /// <summary>
    /// Ticked by Update each frame between AboutToAttack and Idle. The first hit comes
    /// m_hitAfterAbhimanyuEnterTrigger after AboutToAttack, and later hits come every 10 * 0.3 = 3
    /// s with the defaults.
    /// </summary>
    public void UpdateTimer()
    {
        m_hitTimer -= Time.deltaTime;
        if(m_hitTimer <= 0f)
        {
            m_hitTimer = m_hitAfterAbhimanyuEnterTrigger*m_repeatAttackTimeReducer;
            Hit();
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Damage colliders stay off until HandHitGround turns them on.
        for (int i = 0; i < m_colliders.Length; i++)
        {
            m_colliders[i].enabled = false;
        }

        // Reparented so the trigger no longer follows the hand's rotation or its active state.
        // A Spawn that ran before Start (see Spawn) keeps the triggers it turned on.
        m_shieldDeactivateTrigger.transform.parent = this.transform.parent;
        m_shieldDeactivateTrigger.SetActive(m_animator.GetBool("Spawn"));

        m_proximityTrigger.SetActive(m_animator.GetBool("Spawn"));

        m_transform = transform;
        m_abhimanyu = Abhimanyu.Instance.m_transform;

        m_renderers = GetComponentsInChildren<SkinnedMeshRenderer>();
        for (int i = 0; i < m_renderers.Length; i++)
        {
            m_renderers[i].gameObject.layer = 21;
        }
    }

    [ContextMenu("Spawn")]
    public void Spawn()
    {
        // Cached here as well as in Start, because Spawn can run before Start and Update needs
        // both transforms.
        m_transform = transform;
        m_abhimanyu = Abhimanyu.Instance.m_transform;

        m_proximityTrigger.SetActive(true);

        // Activating the object lets Start and Update run if the hand was disabled.
        gameObject.SetActive(true);

        for (int i = 0; i < m_colliders.Length; i++)
        {
            m_colliders[i].enabled = false;
        }

        m_spawnEffect.Play();
        m_animator.SetBool("Spawn", true);

        m_shieldDeactivateTrigger.SetActive(true);
    }

    [ContextMenu("Despawn")]
    public void Desapwn()
    {
        m_proximityTrigger.SetActive(false);

        for (int i = 0; i < m_colliders.Length; i++)
        {
            m_colliders[i].enabled = false;
        }

        for (int i = 0; i < m_renderers.Length; i++)
        {
            m_renderers[i].gameObject.layer = 21;
        }

        m_spawnEffect.Play();
        m_animator.SetBool("Spawn", false);

        m_shieldDeactivateTrigger.SetActive(false);

    }

    [ContextMenu("AboutToAttack")]
    public void AboutToAttack()
    {
        for (int i = 0; i < m_renderers.Length; i++)
        {
            m_renderers[i].gameObject.layer = 10;
        }

        m_animator.SetBool("AboutToHit", true);

        m_hitTimer = m_hitAfterAbhimanyuEnterTrigger;
    }

    [ContextMenu("Idle")]
    public void Idle()
    {
        for (int i = 0; i < m_renderers.Length; i++)
        {
            m_renderers[i].gameObject.layer = 21;
        }
        m_animator.SetBool("AboutToHit", false);

    }

    [ContextMenu("Hit")]
    public void Hit()
    {
        float dist = (m_transform.position - m_abhimanyu.position).magnitude;
        // Worked example with defaults: at 12 units the first test fails (12 < 5 is false), the
        // second passes (12 < 15), and HitClose is triggered.
        if (dist < m_hitDistanceRange.x)
        {
            m_animator.SetTrigger("HitVeryClose");
        }
        else if (dist >= m_hitDistanceRange.x && dist < m_hitDistanceRange.y)
        {
            m_animator.SetTrigger("HitClose");
        }
        else
        {
            m_animator.SetTrigger("HitFar");
        }
    }

    private void Update()
    {
        Vector3 fromAbhimanyu = m_transform.position - m_abhimanyu.position;
        // Height is dropped so the hand turns only about the vertical axis.
        fromAbhimanyu.y = 0;
        Quaternion desiredQ = Quaternion.LookRotation(fromAbhimanyu, Vector3.up);
        // Lerp by deltaTime times 3 closes about 5% of the remaining angle per frame at 60 fps.
        desiredQ = Quaternion.Lerp(m_transform.rotation, desiredQ, Time.deltaTime*m_lookAtSpeed);
        m_transform.rotation = desiredQ;

        // The Animator bool doubles as the attack state, so Idle stops the timer by clearing it.
        if (m_animator.GetBool("AboutToHit"))
        {
            UpdateTimer();
        }
    }

    /// <summary>
    /// Turns on every damage collider before firing the ground-hit events and the effect.
    /// DisableAttack turns the colliders back off.
    /// </summary>
    public void HandHitGround()
    {
        for (int i = 0; i < m_colliders.Length; i++)
        {
            m_colliders[i].enabled = true;
        }

        m_onHitGroundEvents.Invoke();

        m_hitEffect.Play();
    }

    public void DisableAttack()
    {
        for (int i = 0; i < m_colliders.Length; i++)
        {
            m_colliders[i].enabled = false;
        }
    }
}
