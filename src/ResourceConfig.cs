using System;

/// <summary>
/// Mission rewards of one resource for one mission level: the reward for each star count at
/// mission 0, raised by missionIncrement for each later mission.
/// </summary>
[Serializable]
public class ResourceConfig {
    public int[] starReward;
    public int missionIncrement;

    /// <summary>
    /// With starReward {10, 20, 30} and missionIncrement 5, mission 2 gives {20, 30, 40}.
    /// </summary>
    public int[] CalculateResource (int missionNo) {
        int[] reward = new int[starReward.Length];
        for (int i = 0; i < starReward.Length; i++) {
            reward[i] = starReward[i] + missionIncrement * missionNo;
        }
        return reward;
    }
}
