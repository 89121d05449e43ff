/*
 * Tracks whether a foot touches ground-layer colliders. On each landing it emits dust and plays a
 * footstep, both scaled by the player's rigidbody speed. Start registers the foot with the
 * Abhimanyu above it.
 */
using UnityEngine;

public class Foot : MonoBehaviour
{
	public FootSide m_side;

	public ParticleSystem m_dust;

	public float m_dustEmitFactor = 1.0f;

	public AudioClip m_footClip;

	public float m_footSoundVolumeFactor = 1.0f;

	private float m_lastTimeSoundPlayed;

	private Transform m_transform;

	private Abhimanyu m_player;

	public bool OnFloor { get; private set; }

	public enum FootSide
	{
		Left,
		Right
	}

	// Use this for initialization
	void Start()
	{
		m_transform = transform;
		m_player = gameObject.GetComponentInParent<Abhimanyu>();
		if (m_player == null)
		{
			Debug.LogError(name + " player missing as parent for foot");
		}

		m_player.RegisterFoot(this);
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.layer == 8)	// Ground Layer
		{
			OnFloor = true;

			float speed = m_player.m_rigidbody.velocity.magnitude;

			if (m_dust != null)
				m_dust.Emit((int)(speed * m_dustEmitFactor));

			if (m_footClip != null)
            {
				// Limits each foot to one footstep sound per 0.5 s.
				if (Time.time - m_lastTimeSoundPlayed > 0.5f)
				{
					m_lastTimeSoundPlayed = Time.time;
					MundoSound.Play(m_footClip, speed * m_footSoundVolumeFactor, m_transform);
				}
            }
        }

		
	}

	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.layer == 8)	// Ground Layer
		{
			OnFloor = false;
		}
        
    }
}
