/// <summary>
/// The player's level, loadout and attribute points, sent as one JSON string with the analytics
/// events. Items are model indices with their levels.
/// </summary>
[System.Serializable]
public class PlayerAnalytics
{
    public int levelNo;
    public int sword;
    public int swordLvl;
    public int bow;
    public int bowLvl;
    public int armour;
    public int armourLvl;
    public int arrow;
    public int arrowLvl;
    public int str;
    public int def;
    public int agi;
}
