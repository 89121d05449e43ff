/*
 * A rotating puzzle totem. Each hit adds a quarter turn of m_rotateDirection to its target yaw and
 * passes the hit on to linked totems, and Update turns the totem toward that target at 45 degrees
 * a second. When its rotation matches the rotation it had in Awake, the obelisk rises back to its
 * start, its effect emits, and m_onAlignEvent fires on each change into alignment. Otherwise the
 * obelisk sinks by m_moveObeliskMoveBy. Play shows the m_enableOnPlay objects and registers with
 * SpawnManager, while PuzzleSolved ignores further hits, hides them, unregisters, and freezes
 * updates three seconds later.
 */
using UnityEngine;
using UnityEngine.Events;

public class EnemyTotem : Enemy
{
	public UnityEvent m_onAlignEvent;
	public Transform m_obelisk;
	public ParticleSystem m_obeliskEffect;
	[Range (0, 3)]
	public int m_rotateByOnStart;
	public EnemyTotem[] m_rotateTheseTotemsToo;
	public GameObject[] m_enableOnPlay;
    public AudioClip m_rotationSound;

    public Vector3 m_moveObeliskMoveBy = Vector3.up;
	private Vector3 m_obeliskOriginalPos;
	private Quaternion m_originalRotation;
	private Quaternion m_targetRotation;
	public float m_rotateDirection = 1f;
	private bool m_solved;
	private bool m_aligned = true;
	private bool m_stopUpdate;
    
	protected override void Awake()
	{
		base.Awake ();
		for(int i = 0; i < m_enableOnPlay.Length; i++)
		{
			m_enableOnPlay[i].SetActive(false);
		}
		// Detached so the obelisk keeps its own world position instead of turning with the totem.
		m_obelisk.parent = null;
		m_originalRotation = transform.rotation;
		m_obeliskOriginalPos = m_obelisk.position;
		// The totem starts m_rotateByOnStart quarter turns away from the saved aligned pose. With
		// 1 and direction 1 it needs three hits to come back to it, and with 0 it starts aligned.
		m_transform.rotation *= Quaternion.Euler(0f, 90f * m_rotateByOnStart, 0f);
		m_targetRotation = transform.rotation;
	}
	public bool EqualApproximately(Quaternion val, Quaternion about, float range)
	{
		// Unit quaternions q and -q are the same rotation, hence the absolute dot product. A range
		// of 0.01 accepts angles up to about 16 degrees, since cos(8.1°) ≈ 0.99.
		return Mathf.Abs(Quaternion.Dot(val, about))
			> 1f - range;
	}
	public override void TakeDamage(AbhimanyuWeaponBase weapon, Vector3 position, Vector3 direction)
	{
		if (m_solved)
			return;
		// A hit only counts once the last turn is nearly finished, so hits during a turn do not
		// stack extra quarter turns.
		if(EqualApproximately(m_transform.rotation, m_targetRotation, 0.01f))
		{
			m_targetRotation *= Quaternion.Euler(0f, 90f * m_rotateDirection, 0f);
            // play sound
            if (m_rotationSound != null)
            {
                MundoSound.Play(m_rotationSound, m_transform);
            }
			for(int i=0; i < m_rotateTheseTotemsToo.Length; i++)
			{
				// Linked totems apply the same rule, so a linked totem that is still turning
				// ignores the passed hit.
				m_rotateTheseTotemsToo[i].TakeDamage(weapon, Vector3.zero, Vector3.zero);
			}
		}
	}
	public void Play()
	{
		for(int i = 0; i < m_enableOnPlay.Length; i++)
		{
			m_enableOnPlay[i].SetActive(true);
		}
		SpawnManager.Instance.RegisterEnemyEx(this);
	}
	public bool IsPointingAtTheObelisk()
	{
		return EqualApproximately(m_transform.rotation, m_originalRotation, 0.01f);
	}
	public void PuzzleSolved()
	{
		m_solved = true;
		for(int i = 0; i < m_enableOnPlay.Length; i++)
		{
			m_enableOnPlay[i].SetActive(false);
		}
		SpawnManager.Instance.UnregisterEnemyEx(this);
		// Update keeps turning the totem and moving the obelisk for three more seconds before
		// StopUpdate freezes it.
		Invoke("StopUpdate", 3f);
	}
	void StopUpdate()
	{
		m_stopUpdate = true;
	}
	protected override void Update ()
	{
		if (m_stopUpdate)
			return;
		base.Update ();
		// gradually rotate
		m_transform.rotation = Quaternion.RotateTowards(m_transform.rotation, m_targetRotation, Time.deltaTime * 45f);

		if(IsPointingAtTheObelisk())
		{
			// m_aligned starts true, so the event fires only on a change from not aligned to
			// aligned.
			if(!m_aligned)
			{
				print ("totem is aligned");
				m_onAlignEvent.Invoke();
			}
			m_aligned = true;
			m_obelisk.position = Vector3.MoveTowards(m_obelisk.position, m_obeliskOriginalPos, Time.deltaTime*3f);
			ParticleSystem.EmissionModule emission = m_obeliskEffect.emission;
			emission.enabled = true;
		}
		else
		{
			m_aligned = false;
			m_obelisk.position = Vector3.MoveTowards(m_obelisk.position, m_obeliskOriginalPos-m_moveObeliskMoveBy, Time.deltaTime*3f);
			ParticleSystem.EmissionModule emission = m_obeliskEffect.emission;
			emission.enabled = false;
		}
	}
	/// <summary>
	/// Empty override so root motion does not move the totem.
	/// </summary>
	public override void OnAnimatorMove ()
	{

	}
}
