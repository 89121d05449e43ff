/*
 * Raises a trap mesh above its resting spot, lets it sink back each frame, and arms its two
 * colliders 1.5 s later. A layer 9 object entering the trigger hides and disarms the trap, plays
 * the explosion, tells the parent DronaFireArea if there is one, fires m_onPlayerHitTrigger and
 * freezes Abhimanyu for m_trapAbhimanyuFor seconds. ComeUp re-arms a trap that GoDown has hidden.
 */
using UnityEngine;
using UnityEngine.Events;

public class DronaFireTrap : MonoBehaviour
{
    public Transform m_trap;
    public Collider m_collider;
    public Collider m_arrowCollider;
    public UnityEvent m_onPlayerHitTrigger;
    public float m_trapAbhimanyuFor = 2f;
    /// <summary>
    /// Per-axis bound in degrees: ComeUp adds a random turn within [-x,x], [-y,y] and [-z,z], so a
    /// zero component leaves that axis alone.
    /// </summary>
    public Vector3 m_randomRotation;

    public ParticleSystem m_trapEffect;
    public ParticleSystem m_explosionEffect;

    private DronaFireArea m_fireArea;

    /// <summary>
    /// ComeUp adds this to the resting position and Update eases the trap back, so with the default
    /// the trap starts one unit high and sinks.
    /// </summary>
    public Vector3 m_moveAxis = Vector3.up;
    private Vector3 m_originalLocalPos;

    private void Awake()
    {
        // Captured in Awake so that the ComeUp call in Start offsets from the position set in the
        // scene.
        m_originalLocalPos = m_trap.localPosition;
    }

    // Start is called before the first frame update
    void Start()
    {
        m_fireArea = GetComponentInParent<DronaFireArea>();

        // Both colliders stay off until EnableTrigger runs, so the trap catches nothing while it
        // is still rising.
        m_arrowCollider.enabled = false;
        m_collider.enabled = false;

        ComeUp();
    }


    public void ComeUp()
    {
        m_trap.GetComponent<MeshRenderer>().enabled = true;
        // Rotate is relative, so each ComeUp adds another random turn on top of the previous ones.
        m_trap.Rotate(new Vector3(Random.Range(-m_randomRotation.x, m_randomRotation.x),
                             Random.Range(-m_randomRotation.y, m_randomRotation.y),
                                Random.Range(-m_randomRotation.z, m_randomRotation.z)));

        if (m_trapEffect != null)
        {
            var emission = m_trapEffect.emission;
            emission.enabled = true;
        }

        m_trap.localPosition = m_originalLocalPos + m_moveAxis;

        Invoke("EnableTrigger", 1.5f);
    }

    void EnableTrigger()
    {
        m_arrowCollider.enabled = true;
        m_collider.enabled = true;
    }

    void Update()
    {
        // The lerp factor is deltaTime, so at 60 fps each frame closes about 1.7% of the remaining
        // gap and the trap approaches rest without landing exactly.
        m_trap.localPosition = Vector3.Lerp(m_trap.localPosition, m_originalLocalPos, Time.deltaTime);

    }


    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 9)
        {
            // Disabling the colliders first keeps the trap from firing again until ComeUp re-arms
            // it.
            GoDown();
            if(m_fireArea != null)
            {
                m_fireArea.OnAbhimanyuTraped(this);
            }

            m_onPlayerHitTrigger.Invoke();

            Abhimanyu.Instance.FreezeFor(m_trapAbhimanyuFor);
        }
    }

    public void GoDown()
    {
        m_trap.GetComponent<MeshRenderer>().enabled = false;
        m_collider.enabled = false;
        m_arrowCollider.enabled = false;
        if (m_trapEffect != null)
        {
            var emission = m_trapEffect.emission;
            emission.enabled = false;
        }

        if (m_explosionEffect != null)
        {
            m_explosionEffect.Play();
        }
    }
}
