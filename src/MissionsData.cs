using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The missions and their saved progress. levelsProData is indexed by a mission's levelNo, and each
/// level's missionsProData by its missionNo, so the shipped lists hold an entry for every mission.
/// Only levelsProData is read back from the save; the missions stay as shipped.
/// </summary>
[System.Serializable]
public class MissionsData
{
    public const string missionsDataKey = "MissionsProData";

    public List<MissionData> missions;

    // The mission being played: one of missions (the shipped data starts with the first).
    public MissionData currentMissionData;

    public List<LevelProgressData> levelsProData;

    public ProgressData currentMissionProData
    {
        get
        {
            return levelsProData[currentMissionData.levelNo].missionsProData[currentMissionData.missionNo];
        }
    }

    /// <summary>
    /// With nothing stored the shipped progress is kept.
    /// </summary>
    public void ReadData()
    {
        string proData = SyncClient.Instance.GetData(missionsDataKey);
        if (!string.IsNullOrEmpty(proData))
        {
            levelsProData = JsonUtility.FromJson<MissionsData>(proData).levelsProData;
        }
    }

    public void SaveData()
    {
        SyncClient.Instance.PutData(missionsDataKey, JsonUtility.ToJson(this));
    }
}
