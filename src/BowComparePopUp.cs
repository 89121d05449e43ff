/*
 * Shows two bows side by side for comparison: Show stores the pair and calls SetValue, which runs
 * the shared ComparePopUp setup first and then fills each column from the level table entry for
 * that bow's current level. Fire rate, quiver size and durability come straight from the table,
 * with large durability values shown as an infinity sign. The requirement and cost texts follow
 * the inherited lock and upgrade flags, the same way as in the arrow compare pop-up.
 */
using UnityEngine;
using UnityEngine.UI;

public class BowComparePopUp : ComparePopUp
{
    public Text fireRate1;
    public Text fireRate2;
    public Text quiverSize1;
    public Text quiverSize2;
    public Text durability1;
    public Text durability2;

    /// <summary>
    /// These hidden fields hold the pair being compared; Show sets them and SetValue reads them.
    /// </summary>
    [HideInInspector]
    public BowSchematics bowSchematics;
    [HideInInspector]
    public BowProgress bowProgress;
    [HideInInspector]
    public BowSchematics bowSchematics2;
    [HideInInspector]
    public BowProgress bowProgress2;

    public void Show(BowSchematics bowSchematics, BowProgress bowProgress, BowSchematics bowSchematics2, BowProgress bowProgress2)
    {
        gameObject.SetActive(true);
        this.bowSchematics = bowSchematics;
        this.bowProgress = bowProgress;
        this.bowSchematics2 = bowSchematics2;
        this.bowProgress2 = bowProgress2;
        SetValue();
    }

    public void SetValue()
    {
        // Runs first; the isLocked and canUpgrade flags read below are inherited and not set in
        // this class.
        base.SetValue(bowProgress, bowSchematics, bowProgress2, bowSchematics2);

        // Levels are 1-based, so level 1 reads entry 0; currentLevel must be between 1 and the
        // table size.
        int index = bowProgress.currentLevel - 1;
        int index2 = bowProgress2.currentLevel - 1;

        // Fire rate is a float and goes through the float converter; quiver size and durability
        // are whole numbers.
        fireRate1.text = Utility.ConvertFloatToString(bowSchematics.schematicsLevelDatas[index].fireRate) + string.Empty;
        fireRate2.text = Utility.ConvertFloatToString(bowSchematics2.schematicsLevelDatas[index2].fireRate) + string.Empty;
        quiverSize1.text = Utility.ConvertIntToString(bowSchematics.schematicsLevelDatas[index].quiverSize) + string.Empty;
        quiverSize2.text = Utility.ConvertIntToString(bowSchematics2.schematicsLevelDatas[index2].quiverSize) + string.Empty;
        durability1.text = Utility.ConvertIntToString(bowSchematics.schematicsLevelDatas[index].durability) + string.Empty;
        durability2.text = Utility.ConvertIntToString(bowSchematics2.schematicsLevelDatas[index2].durability) + string.Empty;

        // Durability above 20 is shown as "∞": 25 shows the sign, while 20 shows "20".
        if (bowSchematics.schematicsLevelDatas[index].durability > 20)
        {
            durability1.text = "∞";
        }
        else
        {
            durability1.text = Utility.ConvertIntToString(bowSchematics.schematicsLevelDatas[index].durability) + string.Empty;
        }

        if (bowSchematics2.schematicsLevelDatas[index2].durability > 20)
        {
            durability2.text = "∞";
        }
        else
        {
            durability2.text = Utility.ConvertIntToString(bowSchematics2.schematicsLevelDatas[index2].durability) + string.Empty;
        }

        // A locked bow shows what its current level needs; an upgradable one shows the next
        // level's requirements and cost, so it needs an entry at index + 1. With neither flag set,
        // these texts keep their old content.
        if (isLocked1)
        {
            reqAttributeValue1.text = Utility.ConvertIntToString(bowSchematics.schematicsLevelDatas[index].attributeValue) + string.Empty;
            reqPlayerLevel1.text = Utility.ConvertIntToString(bowSchematics.schematicsLevelDatas[index].playerLevelReq) + string.Empty;
        }
        else if (canUpgrade1)
        {
            reqAttributeValue1.text = Utility.ConvertIntToString(bowSchematics.schematicsLevelDatas[index + 1].attributeValue) + string.Empty;
            reqPlayerLevel1.text = Utility.ConvertIntToString(bowSchematics.schematicsLevelDatas[index + 1].playerLevelReq) + string.Empty;
            goldRequired1.text = Utility.ConvertIntToString(bowSchematics.schematicsLevelDatas[index + 1].upgradingCost.gold) + string.Empty;
            resourceValue1.text = Utility.ConvertIntToString(bowSchematics.schematicsLevelDatas[index + 1].upgradingCost.resourceValue) + string.Empty;
        }


        // Same choice for the second column, using its own index and flags.
        if (isLocked2)
        {
            reqAttributeValue2.text = Utility.ConvertIntToString(bowSchematics2.schematicsLevelDatas[index2].attributeValue) + string.Empty;
            reqPlayerLevel2.text = Utility.ConvertIntToString(bowSchematics2.schematicsLevelDatas[index2].playerLevelReq) + string.Empty;
        }
        else if (canUpgrade2)
        {
            reqAttributeValue2.text = Utility.ConvertIntToString(bowSchematics2.schematicsLevelDatas[index2 + 1].attributeValue) + string.Empty;
            reqPlayerLevel2.text = Utility.ConvertIntToString(bowSchematics2.schematicsLevelDatas[index2 + 1].playerLevelReq) + string.Empty;
            goldRequired2.text = Utility.ConvertIntToString(bowSchematics2.schematicsLevelDatas[index2 + 1].upgradingCost.gold) + string.Empty;
            resourceValue2.text = Utility.ConvertIntToString(bowSchematics2.schematicsLevelDatas[index2 + 1].upgradingCost.resourceValue) + string.Empty;
        }
    }
}
