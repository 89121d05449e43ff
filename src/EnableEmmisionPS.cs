/*
 * Turns emission on or off for every particle system in m_effects together, without changing their
 * play state, so particles already emitted live out their lifetime.
 */
using UnityEngine;

public class EnableEmmisionPS : MonoBehaviour
{
    public ParticleSystem[] m_effects;

    void Start()
    {
        
    }
    

    public void EnableEmmision(bool enable)
    {
        for (int i = 0; i < m_effects.Length; i++)
        {
            var emission = m_effects[i].emission;
            emission.enabled = enable;
        }
    }
}
