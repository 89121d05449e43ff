using UnityEngine;

/// <summary>
/// Holds the game's pools: the SmartPools on this object and its children, found by name, so a
/// pool added under it later is found too. The last PoolsManager to wake becomes m_instance.
/// </summary>
public class PoolsManager : MonoBehaviour
{
    public static PoolsManager m_instance;

    void Awake()
    {
        m_instance = this;
    }

    /// <summary>
    /// The first pool with this name, or null when there is none.
    /// </summary>
    public SmartPool GetPool(string name)
    {
        SmartPool[] pools = GetComponentsInChildren<SmartPool>(true);
        for(int i = 0; i < pools.Length; i++)
        {
            if(pools[i].m_poolName == name)
                return pools[i];
        }
        return null;
    }
}
