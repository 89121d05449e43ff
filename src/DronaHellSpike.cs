/*
 * Relays two moments to events set in the inspector: OnStart fires m_onStartEvent, and Explode
 * plays the optional effect before firing m_onExplodeEvent.
 */
using UnityEngine;
using UnityEngine.Events;

public class DronaHellSpike : MonoBehaviour
{
    public UnityEvent m_onStartEvent;
    public UnityEvent m_onExplodeEvent;
    public ParticleSystem m_effect;

    public void OnStart()
    {
        m_onStartEvent.Invoke();
    }

    public void Explode()
    {
        if (m_effect != null)
        {
            m_effect.Play();
        }
        m_onExplodeEvent.Invoke();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

}
