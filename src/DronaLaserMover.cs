/*
 * Moves its object toward Abhimanyu in every LateUpdate. While the component is enabled, it plays
 * m_audioEffect through MundoSound, attached to this transform at the set pitch, and stops it on
 * disable.
 */
using UnityEngine;

public class DronaLaserMover : MonoBehaviour
{
    public float m_moveSpeed = 1f;
    public AudioClip m_audioEffect;
    public float m_pitch = 1f;
    private AudioSource m_audioSource;

    Transform m_transform, m_abhimanyu;

    private void Start()
    {
        m_transform = transform;
        m_abhimanyu = Abhimanyu.Instance.transform;
    }

    void OnEnable()
    {
        // With no clip, no source is created, and OnDisable skips the Stop call.
        if (m_audioEffect != null)
        {
            m_audioSource = MundoSound.Play(m_audioEffect, 1f, Vector3.zero, true, 0, transform);
            m_audioSource.pitch = m_pitch;

        }
    }

    void OnDisable()
    {
        if (m_audioSource != null)
        {
            m_audioSource.Stop();
        }
    }

    void LateUpdate()
    {
        // Each frame closes deltaTime times m_moveSpeed of the gap, so the default closes about
        // 1.7% at 60 fps and the object trails behind.
        m_transform.position = Vector3.Lerp(m_transform.position, m_abhimanyu.position, Time.deltaTime * m_moveSpeed);
    }
} 
