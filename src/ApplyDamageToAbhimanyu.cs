using UnityEngine;

/// <summary>
/// A HurtyTrigger source whose damage is read through GetDamage; Abhimanyu and Hodor take it as a
/// melee hit.
/// </summary>
public class ApplyDamageToAbhimanyu : MonoBehaviour
{
    public float m_damage;

    public float GetDamage()
    {
        return m_damage;
    }
}
