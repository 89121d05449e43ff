/*
 * Spawns one enemy at this location. Spawn takes an object from the named pool and resets it with
 * this point's instance ID, hittable type, and either its config IDs or its config names. It then
 * places the enemy here and turns it to face the player. SpawnAndAdd also registers the enemy with
 * SpawnManager; SpawnSubWave calls Spawn directly and registers the enemy itself.
 */
using UnityEngine;

public class SpawnPoint : MonoBehaviour
{
    public string m_enemyPool;

    [Space]
    public HittableType m_hittableType;

    [Space]
    public string m_angleConfigName;
    public string m_followConfigName;
    public string m_tauntConfigName;

    [HideInInspector]
    public int m_angleConfigID;
    [HideInInspector]
    public int m_followConfigID;
    [HideInInspector]
    public int m_tauntConfigID;

    public SpawnPoint()
    {
        m_angleConfigName = string.Empty;
        m_followConfigName = string.Empty;
        m_tauntConfigName = string.Empty;
    }

    public enum HittableType : int
    {
        AnyWeapon,
        OnlySword,
        OnlyArrow,
        DontHit
    }

    public void SpawnAndAdd()
    {
        Enemy enemy = Spawn();
        if (enemy != null)
        {
            SpawnManager.Instance.RegisterEnemyEx(enemy);
        }
    }

    public Enemy Spawn()
    {
        SmartPool pool = PoolsManager.m_instance.GetPool(m_enemyPool);
        if (pool == null)
        {
            Debug.LogError(base.name + " SpawnPoint pool assigned is not there " + m_enemyPool);
            return null;
        }
        GameObject spawnedObject = pool.SpawnItem();
        if (spawnedObject == null)
        {
            Debug.LogError(name + " SpawnPoint could not spawn landoo from pool " + m_enemyPool);
            return null;
        }
        Enemy enemy = spawnedObject.GetComponent<Enemy>();
        // If any one of the three names is empty, the numeric IDs are used for all three; the
        // names are used only when all three are set.
        if (m_angleConfigName == string.Empty || m_followConfigName == string.Empty || m_tauntConfigName == string.Empty)
        {
            enemy.Reset(this.gameObject.GetInstanceID(), m_angleConfigID, m_followConfigID, m_hittableType, m_tauntConfigID);
        }
        else
        {
            enemy.Reset(this.gameObject.GetInstanceID(), m_angleConfigName, m_followConfigName, m_hittableType, m_tauntConfigName);
        }
        enemy.SetPool(m_enemyPool);
        enemy.m_transform.position = base.transform.position;
        Vector3 position = Abhimanyu.Instance.m_transform.position;
        // Giving the target this point's height keeps LookAt to a turn about the vertical axis.
        position.y = base.transform.position.y;
        enemy.m_transform.LookAt(position);
        return enemy;
    }
}
