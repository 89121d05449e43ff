/*
 * Keeps the player's saved progress for the whole session and serves it through one static
 * instance: resources, XP and level, attribute points, diamond-reward chances and per-level combat
 * statistics. On startup a coroutine waits until Facebook and SyncClient are ready. It then loads
 * missions, player, inventory and challenge data from SyncClient storage, or starts a Facebook
 * sync instead when the device is online and logged in. Player state lives in one PlayerData
 * object that is written back as JSON under a fixed key, while per-level statistics are written
 * straight into missionsData.levelsProData. Resource and attribute changes invoke two Action
 * fields so listeners can refresh.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine;
using Facebook.Unity;

public class GameData : MonoBehaviour {
    [Header ("For Application Framerate")]
    public int TargetFrameRate;
    /// <summary>
    /// Set by CheckForLevelUp when level 2 is reached and the PlayerPrefs key
    /// IsArmouryTutorialCompleted is unset or 0.
    /// </summary>
    public bool hasAbhimanyuLevelledUp;
    [SerializeField] public bool isPlayFtueCompleted;
    /// <summary>
    /// Set by the first instance to run Awake. Any later copy destroys its own GameObject, so this
    /// keeps pointing at the surviving object across scene loads.
    /// </summary>
    public static GameData Instance { get; private set; }
    public const string BundleVersion = "BundleVer05";
    public MissionsData missionsData;
    public bool isSwordDowngraded;
    public bool isBowDowngraded;
    public bool isArmourDowngraded;

    /// <summary>
    /// Configuration asset for starting resources, diamond probability bounds, level-up data,
    /// mission reward configs and attribute formulas. ReadPlayerData, CheckForLevelUp and the
    /// probability methods all read from it.
    /// </summary>
    [SerializeField] PlayerLevelUpDataScriptable plrLvlUpDataScri;

    /// <summary>
    /// Built from playerData by the asset. It must be rebuilt whenever the level changes, which
    /// CheckForLevelUp does through UpdateLevelUpData.
    /// </summary>
    [HideInInspector] public PlayerLevelUpData plrLvlUpData;
    [SerializeField] PlayerData playerData;

    public Challenge challenges;

    [HideInInspector] public AssetBundle karnaSceneBundle;

    [HideInInspector] public bool canShowCutScene;
    public EnemyLvlConfig enemyLvlConfig;
    public InventorySystem inventorySystem;

    [HideInInspector] public IAPProgress iapProgress;
    [HideInInspector] public string defaultMenuState = string.Empty;

    public bool isTestMode;
    /// <summary>
    /// With isTestMode set, ReadPlayerData writes this over the loaded level, after the
    /// minimum-of-1 rule has already run, so a value below 1 is kept as is.
    /// </summary>
    public int playerTestLevel;

    public float previousXP;

    /// <summary>
    /// Set to true only inside ReadData. On the Facebook sync path it stays false until ReadData is
    /// called.
    /// </summary>
    [HideInInspector] public bool isInit = false;

    /// <summary>
    /// Invoked after every AddResource and ConsumeResource call, including a consume that left the
    /// balance unchanged because it was too small.
    /// </summary>
    public Action OnConsumeResource;
    public Action OnAttributeChanged;

    /// <summary>
    /// Storage keys passed to SyncClient GetData and PutData for the player JSON and the IAP JSON.
    /// </summary>
    public const string playerProData = "PlayerProData";
    public const string iapData = "IAPProgressData";

    /// <summary>
    /// isInit is cleared before the singleton check, so even a duplicate that is about to be
    /// destroyed resets its own flag.
    /// </summary>
    private void Awake () {
        isInit = false;
        // A second GameData, for example one placed in a scene loaded later, is destroyed here,
        // and the first instance's loaded data stays in place.
        if (Instance != null) {
            Destroy (gameObject);
        } else {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            Instance = this;

            // The coroutine is started before DontDestroyOnLoad. It runs on this MonoBehaviour and
            // survives scene changes together with it.
            StartCoroutine (WaitForAllInitializtion ());

            if (TargetFrameRate > 0) {
                Application.targetFrameRate = TargetFrameRate;
            } else {
                Application.targetFrameRate = 60;
            }

            // Keeps this object and all its loaded state alive across scene changes.
            DontDestroyOnLoad (gameObject);
        }
    }

    /// <summary>
    /// Polls once per frame until FB.IsInitialized is true and SyncClient.Instance exists, because
    /// the Facebook login state, the access token and SyncClient storage are all used below.
    /// </summary>
    public IEnumerator WaitForAllInitializtion () {
        while (!FB.IsInitialized) {
            yield return null;
        }

        while (SyncClient.Instance == null) {
            yield return null;
        }

        // Runs before either branch, so the inventory is initialised before ReadData calls
        // inventorySystem.ReadData.
        inventorySystem.Init ();

        // With no network, or without a Facebook login, the data is read from storage at once.
        // Otherwise the current access token is registered with SyncClient and FBSynchronize is
        // started. That branch does not call ReadData here.
        if (Application.internetReachability == NetworkReachability.NotReachable || !FB.IsLoggedIn) {
            ReadData ();
        } else {
            SyncClient.Instance.Credentials.AddLogin ("graph.facebook.com", AccessToken.CurrentAccessToken.TokenString);
            SyncClient.Instance.FBSynchronize ();
        }

    }

    /// <summary>
    /// Loads in a fixed order: missions, then player data (which also rebuilds plrLvlUpData), then
    /// inventory, then challenges. All of them need SyncClient.Instance to exist.
    /// </summary>
    public void ReadData () {
        isInit = true;
        missionsData.ReadData ();
        ReadPlayerData ();
        inventorySystem.ReadData ();
        challenges.ReadData ();
    }

    /// <summary>
    /// An empty or absent entry creates a default IAPProgress and saves it at once, so the next
    /// read finds stored JSON instead of creating a new object again.
    /// </summary>
    public void ReadIAPData () {
        string iapprodata = SyncClient.Instance.GetData (iapData);
        if (string.IsNullOrEmpty (iapprodata)) {
            iapProgress = new IAPProgress ();
            SaveIAPData ();
        } else {
            iapProgress = JsonUtility.FromJson<IAPProgress> (iapprodata);
        }
    }

    public void SaveIAPData () {
        SyncClient.Instance.PutData (iapData, JsonUtility.ToJson (iapProgress));
    }

    /// <summary>
    /// A new player starts at level 1 with the asset's starting resources, and each diamond chance
    /// starts at its minimum. This new state is saved straight away. Stored JSON is parsed instead,
    /// and its level is raised to at least 1.
    /// </summary>
    public void ReadPlayerData () {
        string proData = SyncClient.Instance.GetData (playerProData);
        if (string.IsNullOrEmpty (proData)) {
            playerData = new PlayerData ();
            playerData.levelNo = 1;

            playerData.gold = plrLvlUpDataScri.initGold;
            playerData.diamond = plrLvlUpDataScri.initDiamond;
            playerData.wood = plrLvlUpDataScri.initWood;
            playerData.alloy = plrLvlUpDataScri.initAlloy;
            playerData.cloth = plrLvlUpDataScri.initCloth;

            // Each chance starts at its minimum, the same value the Reset methods restore.
            playerData.curr_DiaAchivProb = plrLvlUpDataScri.minDiamond4Achiv;
            playerData.curr_DiaBossProb = plrLvlUpDataScri.minDiamond4Boss;
            playerData.curr_DiaChallenge = plrLvlUpDataScri.minDiamond4Challenge;
            playerData.curr_DiaStarProb = plrLvlUpDataScri.minDiamond4Star;

            SavePlayerData ();
        } else {
            playerData = JsonUtility.FromJson<PlayerData> (proData);
            if (playerData.levelNo < 1) {
                playerData.levelNo = 1;
            }
        }

        // The override comes after the first-time save, so the stored level changes only when a
        // later SavePlayerData or SaveData runs.
        if (isTestMode) {
            playerData.levelNo = playerTestLevel;
        }

        // Must run last, after the level is final, because the level-up data is derived from the
        // current playerData.
        plrLvlUpData = plrLvlUpDataScri.GetPlayerLevelUpData (playerData);
    }

    public int GetPlayerLvl () {
        return playerData.levelNo;
    }

    /// <summary>
    /// Checks the threshold once and gains at most one level per call. For example, requiredXp 100
    /// and currentXp 250 give one level and leave 150 XP. A caller that wants every earned level
    /// must call again until this returns false.
    /// </summary>
    public bool CheckForLevelUp () {
        if (plrLvlUpData.requiredXp <= playerData.currrentXp) {
            playerData.levelNo++;
            // PlayerPrefs.GetInt returns 0 for a missing key, so a player who never finished the
            // armoury tutorial also sets the flag.
            if (playerData.levelNo == 2 && PlayerPrefs.GetInt ("IsArmouryTutorialCompleted") == 0) {
                hasAbhimanyuLevelledUp = true;
            }
            // Spends the XP through ConsumeResource, which always subtracts XP and invokes
            // OnConsumeResource, so listeners see the new balance.
            ConsumeResource (GameResource.XP, plrLvlUpData.requiredXp);
            playerData.attributePoints++;

            // Refreshes plrLvlUpData for the new level, so the next check compares against the
            // next threshold.
            plrLvlUpDataScri.UpdateLevelUpData (plrLvlUpData, playerData);

            return true;
        }

        return false;
    }

    public float GetCurDiaProbForMission5Star () {
        return playerData.curr_DiaStarProb;
    }

    public float GetCurDiaProbForAchiv () {
        return playerData.curr_DiaAchivProb;
    }

    public float GetCurDiaProbForChallenge () {
        return playerData.curr_DiaChallenge;
    }

    public float GetCurDiaProbForBoss () {
        return playerData.curr_DiaBossProb;
    }

    /// <summary>
    /// Each Incri method doubles its chance and clamps it to the asset's min and max. With min 0.05
    /// and max 0.4 the values run 0.05, 0.1, 0.2, 0.4, 0.4. A value of 0 stays 0 when doubled and
    /// is then raised to the minimum.
    /// </summary>
    public void IncriCurDiaProbForMission5Star () {
        playerData.curr_DiaStarProb *= 2;
        playerData.curr_DiaStarProb = Mathf.Clamp (playerData.curr_DiaStarProb, plrLvlUpDataScri.minDiamond4Star, plrLvlUpDataScri.maxDiamond4Star);
    }

    public void IncriCurDiaProbForAchiv () {
        playerData.curr_DiaAchivProb *= 2;
        playerData.curr_DiaAchivProb = Mathf.Clamp (playerData.curr_DiaAchivProb, plrLvlUpDataScri.minDiamond4Achiv, plrLvlUpDataScri.maxDiamond4Achiv);
    }

    public void IncriCurDiaProbForBoss () {
        playerData.curr_DiaBossProb *= 2;
        playerData.curr_DiaBossProb = Mathf.Clamp (playerData.curr_DiaBossProb, plrLvlUpDataScri.minDiamond4Boss, plrLvlUpDataScri.maxDiamond4Boss);
    }

    public void IncriCurDiaProbForChallenge () {
        playerData.curr_DiaChallenge *= 2;
        playerData.curr_DiaChallenge = Mathf.Clamp (playerData.curr_DiaChallenge, plrLvlUpDataScri.minDiamond4Challenge, plrLvlUpDataScri.maxDiamond4Challenge);
    }

    /// <summary>
    /// The Reset methods restore each chance to its asset minimum, the same starting value
    /// ReadPlayerData gives a new player.
    /// </summary>
    public void ResetCurDiaProbForMission5Star () {
        playerData.curr_DiaStarProb = plrLvlUpDataScri.minDiamond4Star;
    }

    public void ResetCurDiaProbForAchiv () {
        playerData.curr_DiaAchivProb = plrLvlUpDataScri.minDiamond4Achiv;
    }

    public void ResetCurDiaProbForBoss () {
        playerData.curr_DiaBossProb = plrLvlUpDataScri.minDiamond4Boss;
    }

    public void ResetCurDiaProbForChallenge () {
        playerData.curr_DiaChallenge = plrLvlUpDataScri.minDiamond4Challenge;
    }

    /// <summary>
    /// Ratio of the highest player level to the highest enemy level, done in float. For example, 50
    /// and 25 give 2.0.
    /// </summary>
    public float GetEnemyScalarCoefficient () {
        return (float) plrLvlUpDataScri.maxPlayerLvl / (float) enemyLvlConfig.maxLvl;
    }

    /// <summary>
    /// Like every per-level method below, level is used directly as an index into
    /// missionsData.levelsProData.
    /// </summary>
    public void AddTotalKill (int levelNo, int amount) {
        missionsData.levelsProData[levelNo].totalEnemyKill += amount;
    }
    public int GetEnemyKilledByMelee (int level) {
        return missionsData.levelsProData[level].totalEnemyKilledByMelee;
    }
    public int GetEnemyKilledByRanged (int level) {
        return missionsData.levelsProData[level].totalEnemyKilledByRanged;
    }
    public int GetEnemyKilledByAbility (int level) {
        return missionsData.levelsProData[level].totalEnemyKilledByAbility;
    }

    /// <summary>
    /// Derived from the highest unlocked mission, which is counted from zero, and not from the
    /// totalMissionsPlayed counter. maxUnlockMission 3 gives 4.
    /// </summary>
    public int GetTotalMissionsPlayed (int level) {
        return missionsData.levelsProData[level].maxUnlockMission + 1;
    }

    /// <summary>
    /// totalTimePlayed is kept in seconds. It is converted to whole minutes rounded to nearest, so
    /// 89 seconds gives 1 and 29 seconds gives 0, and the result is returned as a float.
    /// </summary>
    public float GetTotalTimePlayed (int level) {
        return Mathf.RoundToInt (missionsData.levelsProData[level].totalTimePlayed / 60);
    }

    public int GetTotalDamage (int level) {
        return missionsData.levelsProData[level].totalDamage;
    }

    /// <summary>
    /// Divides by the rounded minutes, not the exact time. 1200 damage over 200 seconds is 3
    /// minutes, giving 400. Under 30 seconds rounds to 0 minutes, and then 0 is returned.
    /// </summary>
    public int GetAverageDamagePerMinute (int level) {
        float totalTimePlayed = GetTotalTimePlayed (level);
        if (totalTimePlayed <= 0) {
            return 0;
        }
        int averageDamagePerMinute = Mathf.RoundToInt (missionsData.levelsProData[level].totalDamage / totalTimePlayed);
        return averageDamagePerMinute;
    }

    /// <summary>
    /// Uses the totalMissionsPlayed counter, unlike GetTotalMissionsPlayed. 900 seconds over 5
    /// missions is 180 seconds per mission, which gives 3 minutes.
    /// </summary>
    public int GetAverageTimePerMission (int level) {
        if (missionsData.levelsProData[level].totalMissionsPlayed == 0) {
            return 0;
        }
        float averageTimePerMission = (missionsData.levelsProData[level].totalTimePlayed / missionsData.levelsProData[level].totalMissionsPlayed) / 60;
        return Mathf.RoundToInt (averageTimePerMission);
    }

    public int GetMaxComboAchieved (int level) {
        return missionsData.levelsProData[level].maxComboAchieved;
    }

    public int GetHighestMultiKill (int level) {
        return missionsData.levelsProData[level].bestMultiKill;
    }

    public int GetAverageKillsPerMinute (int level) {
        if (missionsData.levelsProData[level].totalTimePlayed <= 0) {
            return 0;
        }
        // The int kill count is divided by the float seconds, so this is float division. 45 kills
        // over 300 seconds is 0.15 per second, times 60 gives 9.
        int averageKillsPerMinute = Mathf.RoundToInt (missionsData.levelsProData[level].totalEnemyKill / missionsData.levelsProData[level].totalTimePlayed * 60);
        return averageKillsPerMinute;
    }

    public int GetAttackEnemyUnitsKilled (int level) {
        return missionsData.levelsProData[level].totalDPSEnmeyKilled;
    }
    public int GetDefenseEnemyUnitsKilled (int level) {
        return missionsData.levelsProData[level].totalDEFEnmeyKilled;
    }
    public int GetMagicalEnemyUnitsKilled (int level) {
        return missionsData.levelsProData[level].totalSUPEnmeyKilled;
    }
    public int GetTankEnemyUnitsKilled (int level) {
        return missionsData.levelsProData[level].totalTANKEnmeyKilled;
    }

    /// <summary>
    /// Counts Durodhar and Drona kills, which AddEnemyKilledOfName stores in totalAriEnmeyKilled
    /// and totalDronaEnmeyKilled.
    /// </summary>
    public int GetBossEncountersWon (int level) {
        int bossEncountersWon = missionsData.levelsProData[level].totalAriEnmeyKilled + missionsData.levelsProData[level].totalDronaEnmeyKilled;
        return bossEncountersWon;
    }

    public int GetTotalEnemyUnitsKilled (int level) {
        return missionsData.levelsProData[level].totalEnemyKill;
    }

    public int GetMostDeathsInMission (int level) {
        return missionsData.levelsProData[level].mostDeathInMissionNo;
    }

    public int GetTotalDeaths (int level) {
        return missionsData.levelsProData[level].totalDeath;
    }

    /// <summary>
    /// maxUnlockMission is counted from zero, as in GetTotalMissionsPlayed. Integer division
    /// truncates, so 7 deaths with maxUnlockMission 3 (four missions) gives 1. A zero divisor
    /// returns 0.
    /// </summary>
    public int GetAverageDeathsPerMission (int level) {
        if (GetTotalMissionsPlayed (level) == 0) {
            return 0;
        }
        else {
            return missionsData.levelsProData[level].totalDeath / GetTotalMissionsPlayed (level);
        }
    }



    /// <summary>
    /// Adds one death to the current mission and to its level's total. It then compares the current
    /// mission's deaths with those of the mission recorded as having the most deaths. The record
    /// moves only when the current count is strictly greater, so a tie keeps the earlier mission.
    /// </summary>
    public void IncrementMissionDeath () {
        missionsData.currentMissionProData.noOfDeaths++;
        missionsData.levelsProData[missionsData.currentMissionData.levelNo].totalDeath++;
        int mostDeathMissionNo = missionsData.levelsProData[missionsData.currentMissionData.levelNo].mostDeathInMissionNo;
        // The stored mission number is used as an index into the level's missionsProData, so it
        // must be a valid index.
        ProgressData mostDeathProData = missionsData.levelsProData[missionsData.currentMissionData.levelNo].missionsProData[mostDeathMissionNo];
        if (mostDeathProData.noOfDeaths < missionsData.currentMissionProData.noOfDeaths) {
            missionsData.levelsProData[missionsData.currentMissionData.levelNo].mostDeathInMissionNo = missionsData.currentMissionData.missionNo;
        }
    }

    public void IncrementMissionPlayed (int level) {
        missionsData.levelsProData[level].totalMissionsPlayed++;
    }

    public void AddTotalDamage (int level, int amount) {
        missionsData.levelsProData[level].totalDamage += amount;
    }

    /// <summary>
    /// SetMaxComboAchieved and SetBestMultiKill keep a running maximum. A smaller or equal value
    /// leaves the record as it is.
    /// </summary>
    public void SetMaxComboAchieved (int level, int maxComboAchieved) {
        if (missionsData.levelsProData[level].maxComboAchieved < maxComboAchieved) {
            missionsData.levelsProData[level].maxComboAchieved = maxComboAchieved;
        }
    }

    public void SetBestMultiKill (int level, int bestMultiKill) {
        if (missionsData.levelsProData[level].bestMultiKill < bestMultiKill) {
            missionsData.levelsProData[level].bestMultiKill = bestMultiKill;
        }
    }

    public void AddNoOfMultiKill (int level, int amount) {
        missionsData.levelsProData[level].noTimeMultiKill += amount;
    }

    public void AddTotalTimePlayed (int level, float amount) {
        missionsData.levelsProData[level].totalTimePlayed += amount;
    }

    /// <summary>
    /// Each kill counter adds amount to the matching field. Enum values not listed in a switch
    /// change nothing.
    /// </summary>
    public void AddEnemyKilledByPlayerWeapon (int level, WeaponType weaponType, int amount) {
        switch (weaponType) {
            case WeaponType.Melee:
                missionsData.levelsProData[level].totalEnemyKilledByMelee += amount;
                break;
            case WeaponType.Ability:
                missionsData.levelsProData[level].totalEnemyKilledByAbility += amount;
                break;
            case WeaponType.Ranged:
                missionsData.levelsProData[level].totalEnemyKilledByRanged += amount;
                break;

        }
    }
    public void AddEnemyKilledOfAttackType (int level, EnemyAttackType enemyAttackType, int amount) {
        switch (enemyAttackType) {
            case EnemyAttackType.Melee:
                missionsData.levelsProData[level].totalMeleeEnemyKilled += amount;
                break;
            case EnemyAttackType.Both:
                missionsData.levelsProData[level].totalMeleeNRangeEnemyKilled += amount;
                break;
            case EnemyAttackType.Range:
                missionsData.levelsProData[level].totalRangeEnemyKilled += amount;
                break;
        }
    }

    public void AddEnemyKilledOfUnitType (int level, EnemyUnitType enemyUnitType, int amount) {
        switch (enemyUnitType) {
            case EnemyUnitType.DPS:
                missionsData.levelsProData[level].totalDPSEnmeyKilled += amount;
                break;
            case EnemyUnitType.DEF:
                missionsData.levelsProData[level].totalDEFEnmeyKilled += amount;
                break;
            case EnemyUnitType.TANK:
                missionsData.levelsProData[level].totalTANKEnmeyKilled += amount;
                break;
            case EnemyUnitType.SUP:
                missionsData.levelsProData[level].totalSUPEnmeyKilled += amount;
                break;
        }
    }

    /// <summary>
    /// Durodhar kills go into the totalAriEnmeyKilled field, the one GetBossEncountersWon reads.
    /// </summary>
    public void AddEnemyKilledOfName (int level, EnemyName enemyName, int amount) {
        switch (enemyName) {
            case EnemyName.Durodhar:
                missionsData.levelsProData[level].totalAriEnmeyKilled += amount;
                break;
            case EnemyName.Cyclops:
                missionsData.levelsProData[level].totalCyclopsEnmeyKilled += amount;
                break;
            case EnemyName.GrimReaper:
                missionsData.levelsProData[level].totalDeathEnmeyKilled += amount;
                break;
            case EnemyName.Drona:
                missionsData.levelsProData[level].totalDronaEnmeyKilled += amount;
                break;
            case EnemyName.Aghori:
                missionsData.levelsProData[level].totalNecromancerEnmeyKilled += amount;
                break;
            case EnemyName.Shaman:
                missionsData.levelsProData[level].totalShamanEnmeyKilled += amount;
                break;
            case EnemyName.ShieldedKnight:
                missionsData.levelsProData[level].totalShieldedKnightEnmeyKilled += amount;
                break;
            case EnemyName.Archer:
                missionsData.levelsProData[level].totalSkeletonArcherEnmeyKilled += amount;
                break;
            case EnemyName.ShieldedSoldier:
                missionsData.levelsProData[level].totalSkeletonShieldedSoldierEnmeyKilled += amount;
                break;
            case EnemyName.SwordSoldier:
                missionsData.levelsProData[level].totalSkeletonSwordSoldierEnmeyKilled += amount;
                break;
            case EnemyName.SwordKnight:
                missionsData.levelsProData[level].totalSwordKnightEnmeyKilled += amount;
                break;
        }
    }

    /// <summary>
    /// Adds amount without any range check, so a negative amount lowers the balance. The event is
    /// then invoked whichever resource was given.
    /// </summary>
    public void AddResource (GameResource resource, int amount) {
        switch (resource) {
            case GameResource.XP:
                playerData.currrentXp += amount;
                break;
            case GameResource.Gold:
                playerData.gold += amount;
                break;
            case GameResource.Diamond:
                playerData.diamond += amount;
                break;
            case GameResource.Alloy:
                playerData.alloy += amount;
                break;
            case GameResource.Wood:
                playerData.wood += amount;
                break;
            case GameResource.Cloth:
                playerData.cloth += amount;
                break;
        }

        if (OnConsumeResource != null) {
            OnConsumeResource ();
        }
    }

    public int GetPlayerHpForLevel (int lvlNo) {
        return plrLvlUpDataScri.CalculateBaseHP (lvlNo);
    }

    /// <summary>
    /// Returns the current AGI, DEF or STR value, and 0 for any other attribute type.
    /// </summary>
    public int GetAttributePoint (AttributeType attributeType) {
        switch (attributeType) {
            case AttributeType.AGI:
                return playerData.cur_Agi;
            case AttributeType.DEF:
                return playerData.cur_Def;
            case AttributeType.STR:
                return playerData.cur_Str;
            default:

                return 0;
        }
    }

    /// <summary>
    /// Only stores the value and invokes OnAttributeChanged. The pool of unspent points is changed
    /// separately through SetTotalAttributePoints.
    /// </summary>
    public void SetAttributes (AttributeType attributeType, int value) {
        switch (attributeType) {
            case AttributeType.AGI:
                playerData.cur_Agi = value;
                break;
            case AttributeType.DEF:
                playerData.cur_Def = value;
                break;
            case AttributeType.STR:
                playerData.cur_Str = value;
                break;
        }

        if (OnAttributeChanged != null) {
            OnAttributeChanged ();
        }
    }

    /// <summary>
    /// XP is always subtracted. Each currency is subtracted only when the balance covers amount;
    /// otherwise it is left unchanged without any signal besides the event, which still fires. For
    /// example, gold 40 with amount 50 stays at 40.
    /// </summary>
    public void ConsumeResource (GameResource resource, int amount) {
        switch (resource) {
            case GameResource.XP:
                playerData.currrentXp -= amount;
                break;
            case GameResource.Gold:
                if (playerData.gold >= amount) {
                    playerData.gold -= amount;
                }
                break;
            case GameResource.Diamond:
                if (playerData.diamond >= amount) {
                    playerData.diamond -= amount;
                }
                break;
            case GameResource.Alloy:
                if (playerData.alloy >= amount) {
                    playerData.alloy -= amount;
                }
                break;
            case GameResource.Wood:
                if (playerData.wood >= amount) {
                    playerData.wood -= amount;
                }
                break;
            case GameResource.Cloth:
                if (playerData.cloth >= amount) {
                    playerData.cloth -= amount;
                }
                break;
        }

        if (OnConsumeResource != null) {
            OnConsumeResource ();
        }
    }

    /// <summary>
    /// Currencies below zero are reported as 0. XP is returned as stored, which can be negative
    /// after ConsumeResource.
    /// </summary>
    public int GetResource (GameResource resource) {
        switch (resource) {
            case GameResource.XP:
                return playerData.currrentXp;
            case GameResource.Gold:
                if (playerData.gold < 0) {
                    return 0;
                }
                return playerData.gold;
            case GameResource.Diamond:
                if (playerData.diamond < 0) {
                    return 0;
                }
                return playerData.diamond;
            case GameResource.Alloy:
                if (playerData.alloy < 0) {
                    return 0;
                }
                return playerData.alloy;
            case GameResource.Wood:
                if (playerData.wood < 0) {
                    return 0;
                }
                return playerData.wood;
            case GameResource.Cloth:
                if (playerData.cloth < 0) {
                    return 0;
                }
                return playerData.cloth;
        }

        return 0;
    }

    /// <summary>
    /// Writes only playerData. SaveData also writes inventory and missions. Neither method writes
    /// IAP progress or challenges, which have their own save path or none here.
    /// </summary>
    public void SavePlayerData () {
        SyncClient.Instance.PutData (playerProData, JsonUtility.ToJson (playerData));
    }

    public void SaveData () {
        SyncClient.Instance.PutData (playerProData, JsonUtility.ToJson (playerData));
        inventorySystem.SaveData ();
        missionsData.SaveData ();
    }

    /// <summary>
    /// levelNo is used as an index into the asset's reward config arrays. The mission reward values
    /// come from that config's CalculateResource.
    /// </summary>
    public int[] GetXpForMission (int levelNo, int missionNo) {
        return plrLvlUpDataScri.xpResourceConfig[levelNo].CalculateResource (missionNo);
    }

    public int[] GetGoldForMission (int levelNo, int missionNo) {
        return plrLvlUpDataScri.goldResourceConfig[levelNo].CalculateResource (missionNo);
    }

    public float[] GetGoldPercentForReplaye () {
        return plrLvlUpDataScri.replayGoldReward;
    }

    public int GetTotalAttributePoints () {
        return playerData.attributePoints;
    }

    public void SetTotalAttributePoints (int totalAttPoints) {
        playerData.attributePoints = totalAttPoints;
    }

    /// <summary>
    /// These four methods pass the given attribute value to the asset's formulas, so the same
    /// attribute value always gives the same result whatever the player's stored attributes are.
    /// </summary>
    public float GetSpeedModifier (int cur_agl) {
        return plrLvlUpDataScri.GetSpeedModifier (cur_agl);
    }
    public float GetCoolDown (int cur_agl) {
        return plrLvlUpDataScri.GetCoolDown (cur_agl);
    }
    public float GetDamageChange (int cur_str) {
        return plrLvlUpDataScri.GetDamageChange (cur_str);
    }
    public float GetHealthPointChange (int cur_def) {
        return plrLvlUpDataScri.GetHealthPointChange (cur_def);
    }

    public void CheckEnemiesKilledByUnitTypeProgress (int level, EnemyName enemyName, int count) {
        int remainedEnemies = 0;
        switch (enemyName) {
            case EnemyName.Durodhar:
                missionsData.levelsProData[level].totalAriEnmeyKilled += remainedEnemies;
                break;
            case EnemyName.Cyclops:
                missionsData.levelsProData[level].totalCyclopsEnmeyKilled += remainedEnemies;
                break;
            case EnemyName.GrimReaper:
                missionsData.levelsProData[level].totalDeathEnmeyKilled += remainedEnemies;
                break;
            case EnemyName.Drona:
                missionsData.levelsProData[level].totalDronaEnmeyKilled += remainedEnemies;
                break;
            case EnemyName.Aghori:
                missionsData.levelsProData[level].totalNecromancerEnmeyKilled += remainedEnemies;
                break;
            case EnemyName.Shaman:
                missionsData.levelsProData[level].totalShamanEnmeyKilled += remainedEnemies;
                break;
            case EnemyName.ShieldedKnight:
                missionsData.levelsProData[level].totalShieldedKnightEnmeyKilled += remainedEnemies;
                break;
            case EnemyName.Archer:
                missionsData.levelsProData[level].totalSkeletonArcherEnmeyKilled += remainedEnemies;
                break;
            case EnemyName.ShieldedSoldier:
                missionsData.levelsProData[level].totalSkeletonShieldedSoldierEnmeyKilled += remainedEnemies;
                break;
            case EnemyName.SwordSoldier:
                missionsData.levelsProData[level].totalSkeletonSwordSoldierEnmeyKilled += remainedEnemies;
                break;
            case EnemyName.SwordKnight:
                missionsData.levelsProData[level].totalSwordKnightEnmeyKilled += remainedEnemies;
                break;

        }

    }

    public void GetUnitTypeEnemyKillProgress () {
    }
}
