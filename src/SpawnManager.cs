/*
 * Drives the current mission. Awake collects every MissionConfiguration under this object, numbers
 * them and indexes them by name. Start spawns the mission named in the current mission data, and
 * Update ticks that mission each frame until OnGameOver stops it. The manager also keeps the list
 * of live enemies in step with EnemyRegistry, and GetClosestEnemy picks targets from that list.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnManager : MonoBehaviour
{
    public bool m_showDebug;

    /// <summary>
    /// Adds Time.deltaTime in Update while the game is not completed and is never reset here.
    /// </summary>
    public float m_gameTime { get; private set; }

    [HideInInspector]
    public MissionConfiguration[] missionsWave;

    public static SpawnManager Instance { get; private set; }

    /// <summary>
    /// Holds every enemy added through RegisterEnemyEx; used for targeting and for hiding enemies
    /// at game over.
    /// </summary>
    private List<Enemy> m_spawnedEnemys = new List<Enemy>();

    /// <summary>
    /// Built in Awake, keyed by m_name; a duplicate name makes Dictionary.Add throw.
    /// </summary>
    private Dictionary<string, MissionConfiguration> m_eventsDictionary;

    private int m_currentSpawnEvent;
    public int m_currentWave { get; private set; }

    public GameObject hodorPrefab;
    /// <summary>
    /// Index into missionsWave of the mission that Update ticks; it stays 0 if the requested name
    /// is not found.
    /// </summary>
    private int currentWaveId;
    private bool isGameCompleted;



    public void EnemyDied(Enemy diedEnemy)
    {
        // Reads linkedEvent first so the owning sub-wave can drop the enemy from its own list,
        // which its completion check depends on.
        SpawnSubWave linkedEvent = diedEnemy.linkedEvent;
        UnregisterEnemyEx(diedEnemy);
        if (linkedEvent != null)
        {
            linkedEvent.EnemyDied(diedEnemy);
        }
    }

    /// <summary>
    /// Hides the enemies but leaves them in the list, disables the player component, and sets
    /// isGameCompleted so Update stops ticking.
    /// </summary>
    public void OnGameOver()
    {
        for (int i = 0; i < m_spawnedEnemys.Count; i++)
        {
            m_spawnedEnemys[i].gameObject.SetActive(false);
        }
        Abhimanyu.Instance.enabled = false;
        isGameCompleted = true;

        if(Hodor.Instance !=  null)
        {
            Hodor.Instance.gameObject.SetActive(false);
        }
    }

    public void RegisterEnemyEx(Enemy enemy)
    {
        m_spawnedEnemys.Add(enemy);
        EnemyRegistry.Instance.Register(enemy);
    }

    public void UnregisterEnemyEx(Enemy enemy)
    {
        m_spawnedEnemys.Remove(enemy);
        EnemyRegistry.Instance.Unregister(enemy);
    }

    /// <summary>
    /// Returns the nearest enemy, by squared distance, that the given weapon type may hit.
    /// AnyWeapon or an exact type match accepts any enemy. Otherwise DontHit enemies are skipped,
    /// and so are enemies of the other weapon type: an OnlyArrow query skips OnlySword enemies.
    /// Enemies flagged m_dontShootIfBelowGround are skipped while their y is below -0.8. Returns
    /// null when no enemy qualifies.
    /// </summary>
    public Enemy GetClosestEnemy(SpawnPoint.HittableType hittableType, Transform abhiPosition)
    {
        if (m_spawnedEnemys.Count < 1)
        {
            return null;
        }
        Vector3 position = abhiPosition.position;
        Enemy result = null;
        float closestSqrDistance = float.PositiveInfinity;

        for (int i = 0; i < m_spawnedEnemys.Count; i++)
        {
            Enemy enemy = m_spawnedEnemys[i];

            if(hittableType == SpawnPoint.HittableType.AnyWeapon)
            {
            }
            else if(hittableType == enemy.m_hittableType)
            {
            }
            else if (enemy.m_hittableType == SpawnPoint.HittableType.DontHit)
            {
                continue;
            }
            else 
            if (hittableType == SpawnPoint.HittableType.OnlyArrow && enemy.m_hittableType == SpawnPoint.HittableType.OnlySword)
            {
                continue;
            }
            else if (hittableType == SpawnPoint.HittableType.OnlySword && enemy.m_hittableType == SpawnPoint.HittableType.OnlyArrow)
            {
                continue;
            }


            if (enemy.m_dontShootIfBelowGround)
            {
                if(enemy.m_transform.position.y < -0.8f)
                {
                    continue;
                }
            }


            // Squared distance keeps the same ordering as distance without a square root.
            float sqrMagnitude = (position - enemy.m_transform.position).sqrMagnitude;
            if (sqrMagnitude < closestSqrDistance)
            {
                closestSqrDistance = sqrMagnitude;
                result = enemy;
            }
        }
        if (result != null)
        {
            if (result.m_dontShootIfBelowGround)
            {
                if (result.m_transform.position.y < -0.8f)
                {
                    return null;
                }
            }
        }
        return result;
    }

    private void Awake()
    {
        Instance = this;
        m_eventsDictionary = new Dictionary<string, MissionConfiguration>();

        // The order of this array fixes each mission's m_id, so m_id always matches its index
        // here.
        missionsWave = gameObject.GetComponentsInChildren<MissionConfiguration>();

        for (int i = 0; i < missionsWave.Length; ++i)
        {
            missionsWave[i].m_id = i;

            m_eventsDictionary.Add(missionsWave[i].m_name, missionsWave[i]);
        }
    }

    private void Start()
    {
        if (GameData.Instance.missionsData.currentMissionData.missionType == MissionType.Hodor)
        {
            Instantiate(hodorPrefab);
        }
        string spawnWaveId = GameData.Instance.missionsData.currentMissionData.m_waveName;
        HudGame.Instance.m_showTutorial = false;
        SpawnWave(spawnWaveId);
        isGameCompleted = false;
    }

    public void SpawnWave(string key)
    {
        SpawnWaveDelayed(key);
    }

    void SpawnWaveDelayed(string key)
    {
        if (m_eventsDictionary == null)
        {
            Debug.LogWarning("Spawn dictionary is null");
            return;
        }

        if (!m_eventsDictionary.ContainsKey(key))
        {
            Debug.LogError(key + " not present in spawn event dictionary");
            return;
        }

        currentWaveId = m_eventsDictionary[key].m_id;
        missionsWave[currentWaveId].Spawn();

        if (GameData.Instance.missionsData.currentMissionData.missionType == MissionType.Hodor && Hodor.Instance != null && missionsWave[currentWaveId].hodorPosition != null)
        {
            Hodor.Instance.transform.position = missionsWave[currentWaveId].hodorPosition.position;
        }
    }

    private void Update()
    {
        if (!isGameCompleted)
        {
            m_gameTime += Time.deltaTime;
            missionsWave[currentWaveId].DoUpdate();
        }
    }
}
