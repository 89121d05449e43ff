using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pool of copies of m_prefab. SpawnItem hands out an active copy, reusing a despawned one when
/// there is one and making a new one otherwise; DespawnItem deactivates a copy and keeps it for
/// reuse.
/// </summary>
public class SmartPool : MonoBehaviour
{
    public string m_poolName;
    public GameObject m_prefab;

    private List<GameObject> m_despawned = new List<GameObject>();

    public GameObject SpawnItem()
    {
        GameObject item;
        if(m_despawned.Count > 0)
        {
            // The last one despawned is reused first.
            item = m_despawned[m_despawned.Count - 1];
            m_despawned.RemoveAt(m_despawned.Count - 1);
        }
        else
        {
            item = Instantiate(m_prefab);
        }

        item.SetActive(true);
        return item;
    }

    public void DespawnItem(GameObject item)
    {
        item.SetActive(false);
        m_despawned.Add(item);
    }
}
