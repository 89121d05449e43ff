using System;

/// <summary>
/// The player's saved progress: level, XP, resources, diamond chances and attribute points. GameData
/// stores it as JSON under "PlayerProData".
/// </summary>
[Serializable]
public class PlayerData {
    public int levelNo;
    public int currrentXp;

    public int gold;
    public int diamond;
    public int wood;
    public int alloy;
    public int cloth;

    public float curr_DiaAchivProb;
    public float curr_DiaBossProb;
    public float curr_DiaChallenge;
    public float curr_DiaStarProb;

    public int attributePoints;
    public int cur_Agi;
    public int cur_Def;
    public int cur_Str;
}
