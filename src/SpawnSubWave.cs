/*
 * Runs one wave as a state machine that DoUpdate steps; it does nothing until Spawn sets
 * canSpawnNow. The first active step raises beforeSpawning, optionally moves the player, and arms
 * the first delay. The Spawn state then walks m_spawnPoints in order, one attempt per timer
 * expiry, while fewer than maxActiveEnemyPerWave of its enemies are alive. Finally it marks
 * m_allSpawned and raises afterSpawning. Nested subWaves are ticked first, and onWaveEnd fires
 * once when this wave and all of them are complete.
 */
using UnityEngine;
using UnityEngine.Events;

using System.Collections.Generic;

public class SpawnSubWave : MonoBehaviour
{
    public bool m_forceMoveAbhimanyu;

    [HideInInspector]
    public bool m_allSpawned;

    public Transform m_moveAbhimanyuTo;

    public UnityEvent beforeSpawning;
    private eSpawnState m_spawningState;
    private float m_timer;

    public float m_spawnDelay;
    /// <summary>
    /// Seconds between later spawn attempts; the first attempt waits m_spawnDelay instead.
    /// </summary>
    public float m_spawnDelta = 1f;
    public SpawnPoint[] m_spawnPoints;
    private int m_spawnedCount;

    public int maxActiveEnemyPerWave = 2;
    public UnityEvent afterSpawning;
    public UnityEvent onWaveEnd;

    private bool canSpawnNow;
    public List<SpawnSubWave> subWaves;

    [HideInInspector]
    public List<Enemy> m_enemySpawned = new List<Enemy>();
    private bool isAllEnemyDied;

    void Start()
    {
        isAllEnemyDied = false;
        m_allSpawned = false;
        m_spawningState = eSpawnState.SpawnBeforeEvents;
    }

    public void Spawn()
    {
        canSpawnNow = true;
    }

    /// <summary>
    /// A wave whose Spawn was never called stays incomplete, because m_allSpawned is only set from
    /// DoUpdate after canSpawnNow.
    /// </summary>
    public bool IsComplete()
    {
        if (this.m_enemySpawned.Count > 0)
        {
            return false;
        }

        if (!m_allSpawned)
        {
            return false;
        }

        for (var i = 0; i < this.subWaves.Count; i++)
        {
            if (!this.subWaves[i].IsComplete())
            {
                return false;
            }
        }
        return true;
    }
    public void EnemyDied(Enemy diedEnemy)
    {
        m_enemySpawned.Remove(diedEnemy);
    }
    public void AddEnemy(Enemy enemy)
    {
        enemy.linkedEvent = this;
        m_enemySpawned.Add(enemy);
    }

    //DOUPDATE IS USED TO SPAWN ENEMIES
    public void DoUpdate()
    {
        if (!canSpawnNow)
        {
            return;
        }

        for (var i = 0; i < this.subWaves.Count; i++)
        {
            this.subWaves[i].DoUpdate();
        }

        if (!isAllEnemyDied && IsComplete())
        {
            isAllEnemyDied = true;
            onWaveEnd.Invoke();
        }

        if (m_allSpawned)
        {
            return;
        }
        switch (m_spawningState)
        {
            case eSpawnState.SpawnBeforeEvents:
            case eSpawnState.SpawnWait:
            default:
                beforeSpawning.Invoke();
                m_timer = m_spawnDelay;
                m_spawningState = eSpawnState.Spawn;
                m_spawnedCount = 0;

                if (m_forceMoveAbhimanyu && m_moveAbhimanyuTo != null)
                {
                    Abhimanyu.Instance.MoveAbhimanyuTo(m_moveAbhimanyuTo);
                }

                break;

            case eSpawnState.Spawn:
                m_timer -= Time.deltaTime;
                if (m_timer <= 0f)
                {
                    m_timer = m_spawnDelta;
                    if (m_spawnedCount < m_spawnPoints.Length)
                    {
                        // At the cap the timer has still been reset, so the same point is retried
                        // one m_spawnDelta later. For example, with a cap of 2 and two enemies
                        // alive, the index waits until one of them dies.
                        if (m_enemySpawned.Count < maxActiveEnemyPerWave)
                        {
                            Enemy enemy = m_spawnPoints[m_spawnedCount].Spawn();

                            if (enemy != null)
                            {
                                enemy.linkedEvent = this;
                                m_enemySpawned.Add(enemy);

                                SpawnManager.Instance.RegisterEnemyEx(enemy);
                            }
                            // The index advances even when the pool returned nothing, so that
                            // point is skipped rather than retried.
                            m_spawnedCount++;
                        }

                        if (m_spawnedCount >= m_spawnPoints.Length)
                        {
                            m_spawningState = eSpawnState.SpawnAfterEvents;
                        }
                    }
                    else
                    {
                        m_spawningState = eSpawnState.SpawnAfterEvents;
                    }
                }
                break;

            case eSpawnState.SpawnAfterEvents:
                m_allSpawned = true;
                afterSpawning.Invoke();
                break;
        }



    }
}
