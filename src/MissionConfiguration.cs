/*
 * Runs one mission as a list of sub-waves. Spawn moves the player and, in Hodor missions, the
 * Hodor object, then raises OnMissionStart. DoUpdate ticks every wave each frame and raises
 * OnMissionEnd the first time all of them report complete. An empty missionWaves list counts as
 * complete.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class MissionConfiguration : MonoBehaviour
{
    public string m_name;

    /// <summary>
    /// Set by SpawnManager.Awake to this component's index in its missionsWave array.
    /// </summary>
    public int m_id { get; set; }

    public Transform m_moveAbhimanyuTo;

    public Transform hodorPosition;

    public UnityEvent OnMissionStart;

    public UnityEvent OnMissionEnd;

    public List<SpawnSubWave> missionWaves;

    public bool m_showDebug;

    /// <summary>
    /// Latches after OnMissionEnd fires, so later frames do not raise it again.
    /// </summary>
    private bool isAllEnemyDied;

    private void Start()
    {
        isAllEnemyDied = false;
    }

    public void Spawn()
    {
        if (m_moveAbhimanyuTo != null)
        {
            Abhimanyu.Instance.MoveAbhimanyuTo(m_moveAbhimanyuTo);
        }

        if (GameData.Instance.missionsData.currentMissionData.missionType == MissionType.Hodor && Hodor.Instance != null && hodorPosition != null)
        {
            Hodor.Instance.transform.position = hodorPosition.position;
        }

        if (OnMissionStart != null)
        {
            OnMissionStart.Invoke();
        }
    }

    public bool IsComplete()
    {
        for (var i = 0; i < this.missionWaves.Count; i++)
        {
            if (!this.missionWaves[i].IsComplete())
            {
                return false;
            }
        }

        return true;
    }

    public void DoUpdate()
    {
        for (var i = 0; i < this.missionWaves.Count; i++)
        {
            this.missionWaves[i].DoUpdate();
        }

        if (!isAllEnemyDied && IsComplete())
        {
            isAllEnemyDied = true;
            OnMissionEnd.Invoke();
        }
    }
}
