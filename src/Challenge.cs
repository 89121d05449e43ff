using System;
using UnityEngine;

/// <summary>
/// The challenges' targets and the player's progress on each, read from "ChallengeProData".
/// </summary>
[Serializable]
public class Challenge {
    public const string challengeProData = "ChallengeProData";

    public int[] challengeTargets;
    [HideInInspector] public int[] challengeProgress;

    /// <summary>
    /// With no stored progress every challenge starts at 0.
    /// </summary>
    public void ReadData () {
        string proData = SyncClient.Instance.GetData (challengeProData);
        if (string.IsNullOrEmpty (proData)) {
            challengeProgress = new int[challengeTargets.Length];
        } else {
            JsonUtility.FromJsonOverwrite (proData, this);
        }
    }
}
