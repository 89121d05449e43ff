/*
 * Holds one level's counters for MissionsData, which writes and reads them with JsonUtility;
 * JsonUtility matches fields by name, so renaming a field here leaves its saved value behind and
 * the field reads as its default.
 */
using System.Collections.Generic;

/// <summary>
/// Saved statistics of one level, the element of MissionsData.levelsProData. totalTimePlayed is in
/// seconds. missionsProData is indexed by mission number.
/// </summary>
[System.Serializable]
public class LevelProgressData
{
    public int totalEnemyKill;
    public int totalEnemyKilledByMelee;
    public int totalEnemyKilledByRanged;
    public int totalEnemyKilledByAbility;
    public int maxUnlockMission;
    public float totalTimePlayed;
    public int totalDamage;
    public int totalMissionsPlayed;
    public int maxComboAchieved;
    public int bestMultiKill;
    public int noTimeMultiKill;

    /// <summary>
    /// Kill totals grouped like the EnemyUnitType values, one field for each.
    /// </summary>
    public int totalDPSEnmeyKilled;
    public int totalDEFEnmeyKilled;
    public int totalTANKEnmeyKilled;
    public int totalSUPEnmeyKilled;

    public int totalAriEnmeyKilled;
    public int totalCyclopsEnmeyKilled;
    public int totalDeathEnmeyKilled;
    public int totalDronaEnmeyKilled;
    public int totalNecromancerEnmeyKilled;
    public int totalShamanEnmeyKilled;
    public int totalShieldedKnightEnmeyKilled;
    public int totalSkeletonArcherEnmeyKilled;
    public int totalSkeletonShieldedSoldierEnmeyKilled;
    public int totalSkeletonSwordSoldierEnmeyKilled;
    public int totalSwordKnightEnmeyKilled;

    public int totalMeleeEnemyKilled;
    public int totalMeleeNRangeEnemyKilled;
    public int totalRangeEnemyKilled;

    public int mostDeathInMissionNo;
    public int totalDeath;

    /// <summary>
    /// MissionsData.currentMissionProData indexes this list with missionNo directly, so a level
    /// needs an entry for each mission number or that lookup throws.
    /// </summary>
    public List<ProgressData> missionsProData;
}
