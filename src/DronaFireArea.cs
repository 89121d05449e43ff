using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Rotates a set of child fire traps. A reported catch pauses the rotation, then the caught trap is
/// raised again.
/// </summary>
public class DronaFireArea : MonoBehaviour
{
	//trap components
	private DronaFireTrap [] m_traps;
	public MagicalFX.FX_Rotation m_rotation;
	public bool m_reenableTrap = true;
	private DronaFireTrap m_trap = null;
	public MeshRenderer m_groundPlane;
	private Material m_planeMaterial;
	public UnityEvent m_onTrapHitEvents;
	
	//timing
	public float m_trapAbhimanyuFor = 2f;
	public float m_pauseTrapFor = 3f;
	private float m_rotationSpeed;
	private float m_stopRotationFor;
	//rotation axis
	public Vector3 m_rotationAxis = new Vector3(0f, 0f, 1f);
	private Quaternion m_originalRotation;
	private float m_planeColorAlphaTarget;
	
	
	
	private bool m_set = false;
	
	void Start ()
	{
		Reset();
	}
	
	public void Reset ()
	{
		// Runs once: later Resets restore the rotation captured on the first call.
		// Renderer.material gives this renderer its own material instance.
		if(m_traps == null)
		{
			//save initial rotation for reseting rotation
			m_originalRotation = transform.localRotation;
			
			//get material of the plane to set fade color
            if(m_groundPlane != null)
            {
                m_planeMaterial = m_groundPlane.material;
            }
			
			//get traps
            m_traps = gameObject.GetComponentsInChildren<DronaFireTrap>();
		}
		
		//set the area
		m_set = true;
		m_planeColorAlphaTarget = 1f;
		
		//reset original rotation
		transform.localRotation = m_originalRotation;
		
		//set the plane material
		if(m_groundPlane != null)
		{
			Color col = m_planeMaterial.GetColor("_TintColor");
			// The plane starts invisible; Update fades alpha toward m_planeColorAlphaTarget.
			col.a = 0;
			m_planeMaterial.SetColor("_TintColor", col);
		}

        // we are setting up traps, so lets stop rotation for sometime to show trap animations
        m_stopRotationFor = m_pauseTrapFor;
		//make all traps come up
		for(int i = 0; i < m_traps.Length; ++i)
		{
			// The duration is pushed to each trap before it rises.
			m_traps[i].m_trapAbhimanyuFor = m_trapAbhimanyuFor;
			m_traps[i].ComeUp();
		}
	}


	public void Unset ()
	{
		m_set = false;
		// Update fades the plane out from here.
		m_planeColorAlphaTarget = 0;

		//make all traps go down
		for(int i = 0; i < m_traps.Length; ++i)
		{
			m_traps[i].GoDown();
		}

		//remove model after it is used
		Invoke("DelayedDisable", 4);

	}

	void DelayedDisable()
	{
		gameObject.SetActive(false);
	}


	public void SetRotationSpeed (float speed)
	{
		m_rotationSpeed = speed;
	}

	public void OnAbhimanyuTraped (DronaFireTrap trap)
	{
        // Catches after Unset are ignored.
        if (!m_set)
        {
            return;
        }
		// Only one caught trap is tracked; a new catch replaces it and restarts the full pause.
		m_trap = trap;
		
		//pause rotation for some time
		m_stopRotationFor = m_pauseTrapFor;
		
		//do events
		m_onTrapHitEvents.Invoke();
	}
	
	void Update ()
	{
		//fade plane; track so we can disable plane when turning off
		if(m_planeMaterial != null)
		{
			Color col = m_planeMaterial.GetColor("_TintColor");
			// Approaches the target without reaching it: at 60 fps each frame closes about 0.8% of
			// the remaining gap.
			col.a = Mathf.Lerp(col.a, m_planeColorAlphaTarget, 0.5f * Time.deltaTime);
			m_planeMaterial.SetColor("_TintColor", col);
		}
		
		
		//stop rotation
		m_stopRotationFor -= Time.deltaTime;
		if(m_stopRotationFor > 0)
		{
			// Forced to zero every frame so nothing else can restart the rotation during the
			// pause.
			m_rotation.SetSpeed(Vector3.zero);
		}
		else
		{
			//reset trap back
			if(m_trap != null)
			{
				// A trap is raised again only while the area is still set.
				if(m_reenableTrap && m_set)
					m_trap.ComeUp();
				m_trap = null;
			}
			
			//set rotation speed
			m_rotation.SetSpeed(Vector3.Lerp(m_rotation.Speed, m_rotationAxis * m_rotationSpeed, Time.deltaTime));
		}
	}


}
