using UnityEngine;

/// <summary>
/// Level-up tables and attribute formulas. The per-level tables are indexed by level number - 1,
/// so they need maxPlayerLvl entries. Each attribute point adds its step to a modifier of 1.
/// </summary>
public class PlayerLevelUpDataScriptable : ScriptableObject {
    [Header ("New player")]
    public int initGold;
    public int initDiamond;
    public int initWood;
    public int initAlloy;
    public int initCloth;

    [Header ("Diamond chances")]
    public float minDiamond4Achiv;
    public float maxDiamond4Achiv;
    public float minDiamond4Boss;
    public float maxDiamond4Boss;
    public float minDiamond4Challenge;
    public float maxDiamond4Challenge;
    public float minDiamond4Star;
    public float maxDiamond4Star;

    [Header ("Per level")]
    public int maxPlayerLvl;
    public int[] requiredXp;
    public int[] baseHP;
    public float[] arrowBaseDamage;

    [Header ("Per attribute point")]
    public float speedPerAgi;
    public float coolDownPerAgi;
    public float damagePerStr;
    public float healthPointPerDef;

    [Header ("Mission rewards, indexed by mission level")]
    public ResourceConfig[] xpResourceConfig;
    public ResourceConfig[] goldResourceConfig;
    public float[] replayGoldReward;

    public PlayerLevelUpData GetPlayerLevelUpData (PlayerData playerData) {
        PlayerLevelUpData plrLvlUpData = new PlayerLevelUpData ();
        UpdateLevelUpData (plrLvlUpData, playerData);
        return plrLvlUpData;
    }

    /// <summary>
    /// Refreshes the data in place for the player's current level and attributes.
    /// </summary>
    public void UpdateLevelUpData (PlayerLevelUpData plrLvlUpData, PlayerData playerData) {
        int index = playerData.levelNo - 1;
        plrLvlUpData.levelNo = playerData.levelNo;
        plrLvlUpData.requiredXp = requiredXp[index];
        plrLvlUpData.arrowBaseDamage = arrowBaseDamage[index] * GetDamageChange (playerData.cur_Str);
        plrLvlUpData.speedModifier = GetSpeedModifier (playerData.cur_Agi);
        plrLvlUpData.effRechRateModi = GetCoolDown (playerData.cur_Agi);
        plrLvlUpData.effectedHealthPoint = CalculateBaseHP (playerData.levelNo) * GetHealthPointChange (playerData.cur_Def);
    }

    public int CalculateBaseHP (int lvlNo) {
        return baseHP[lvlNo - 1];
    }

    public float GetSpeedModifier (int cur_agl) {
        return 1 + cur_agl * speedPerAgi;
    }

    /// <summary>
    /// The recharge-rate modifier: above 1 recharges faster.
    /// </summary>
    public float GetCoolDown (int cur_agl) {
        return 1 + cur_agl * coolDownPerAgi;
    }

    public float GetDamageChange (int cur_str) {
        return 1 + cur_str * damagePerStr;
    }

    public float GetHealthPointChange (int cur_def) {
        return 1 + cur_def * healthPointPerDef;
    }
}
