/*
 * Shows two arrows side by side for comparison: Show stores the pair and calls SetValue, which
 * runs the shared ComparePopUp setup first and then fills each column from the level table entry
 * matching that arrow's current level. Damage and elemental damage are table multipliers scaled by
 * the player's arrow base damage, while duration is shown as stored. The requirement and cost
 * texts take one of two paths per column, chosen by the inherited lock and upgrade flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArrowComparePopUp : ComparePopUp
{
    public Text damage1;
    public Text damage2;
    public Text duration1;
    public Text duration2;
    public Text elementalDamage1;
    public Text elementalDamage2;
    public Image elementalAffinityImage1;
    public Image elementalAffinityImage2;
    public Sprite[] elementalAffinitySprites;
    /// <summary>
    /// These four hidden fields hold the pair being compared; Show sets them and SetValue reads
    /// them, so calling SetValue alone redraws the last pair shown.
    /// </summary>
    [HideInInspector]
    public ArrowSchematics arrowSchematics;
    [HideInInspector]
    public ArrowProgress arrowProgress;
    [HideInInspector]
    public ArrowSchematics arrowSchematics2;
    [HideInInspector]
    public ArrowProgress arrowProgress2;
    /// <summary>
    /// The first arrow fills the "1" texts and the second the "2" texts; passing them in the other
    /// order swaps the columns.
    /// </summary>
    public void Show(ArrowSchematics arrowSchematics, ArrowProgress arrowProgress, ArrowSchematics arrowSchematics2, ArrowProgress arrowProgress2)
    {
        gameObject.SetActive(true);
        this.arrowSchematics = arrowSchematics;
        this.arrowProgress = arrowProgress;
        this.arrowSchematics2 = arrowSchematics2;
        this.arrowProgress2 = arrowProgress2;
        SetValue();
    }

    public void SetValue()
    {
        // The base call comes first; the isLocked and canUpgrade flags read further down are
        // inherited and are not set in this class.
        base.SetValue(arrowProgress, arrowSchematics, arrowProgress2, arrowSchematics2);

        // Levels are 1-based, so level 1 reads entry 0; currentLevel must be at least 1 and no
        // greater than the table size.
        int index = arrowProgress.currentLevel - 1;
        int index2 = arrowProgress2.currentLevel - 1;

        // Example: damageValue 1.5 with arrowBaseDamage 20 gives 30 after Mathf.RoundToInt;
        // elemental damage below is scaled the same way.
        damage1.text = Utility.ConvertIntToString(Mathf.RoundToInt(arrowSchematics.schematicsLevelDatas[index].damageValue * GameData.Instance.plrLvlUpData.arrowBaseDamage)) + string.Empty;
        damage2.text = Utility.ConvertIntToString(Mathf.RoundToInt(arrowSchematics2.schematicsLevelDatas[index2].damageValue * GameData.Instance.plrLvlUpData.arrowBaseDamage)) + string.Empty;
        // Duration is the table value as stored, with no base-damage scaling.
        duration1.text = Utility.ConvertIntToString(arrowSchematics.schematicsLevelDatas[index].elementalDamageDur) + string.Empty;
        duration2.text = Utility.ConvertIntToString(arrowSchematics2.schematicsLevelDatas[index2].elementalDamageDur) + string.Empty;
        elementalDamage1.text = Utility.ConvertIntToString(Mathf.RoundToInt(arrowSchematics.schematicsLevelDatas[index].elementalDamageMul * GameData.Instance.plrLvlUpData.arrowBaseDamage)) + string.Empty;
        elementalDamage2.text = Utility.ConvertIntToString(Mathf.RoundToInt(arrowSchematics2.schematicsLevelDatas[index2].elementalDamageMul * GameData.Instance.plrLvlUpData.arrowBaseDamage)) + string.Empty;

        // Sprite 0 is fire and sprite 1 is frost, so elementalAffinitySprites needs at least two
        // entries. Each icon is shown again here and hidden only when its own arrow has no element.
        elementalAffinityImage1.gameObject.SetActive(true);
        if (arrowSchematics.elementalEffectType == ElementalEffectType.Fire)
        {
            elementalAffinityImage1.sprite = elementalAffinitySprites[0];
        }
        else if (arrowSchematics.elementalEffectType == ElementalEffectType.Frost)
        {
            elementalAffinityImage1.sprite = elementalAffinitySprites[1];
        }
        else
        {
            elementalAffinityImage1.gameObject.SetActive(false);
        }

        elementalAffinityImage2.gameObject.SetActive(true);
        if (arrowSchematics2.elementalEffectType == ElementalEffectType.Fire)
        {
            elementalAffinityImage2.sprite = elementalAffinitySprites[0];
        }
        else if (arrowSchematics2.elementalEffectType == ElementalEffectType.Frost)
        {
            elementalAffinityImage2.sprite = elementalAffinitySprites[1];
        }
        else
        {
            elementalAffinityImage2.gameObject.SetActive(false);
        }

        // A locked arrow shows what its current level needs to unlock; an unlockable one shows the
        // next level's requirements and cost, so that branch needs an entry at index + 1. When
        // neither flag is set, these texts keep their old content.
        if (isLocked1)
        {
            reqAttributeValue1.text = Utility.ConvertIntToString(arrowSchematics.schematicsLevelDatas[index].attributeValue) + string.Empty;
            reqPlayerLevel1.text = Utility.ConvertIntToString(arrowSchematics.schematicsLevelDatas[index].playerLevelReq) + string.Empty;
        }
        else if (canUpgrade1)
        {
            reqAttributeValue1.text = Utility.ConvertIntToString(arrowSchematics.schematicsLevelDatas[index + 1].attributeValue) + string.Empty;
            reqPlayerLevel1.text = Utility.ConvertIntToString(arrowSchematics.schematicsLevelDatas[index + 1].playerLevelReq) + string.Empty;
            goldRequired1.text = Utility.ConvertIntToString(arrowSchematics.schematicsLevelDatas[index + 1].upgradingCost.gold) + string.Empty;
            resourceValue1.text = Utility.ConvertIntToString(arrowSchematics.schematicsLevelDatas[index + 1].upgradingCost.resourceValue) + string.Empty;
        }

        // Same choice for the second column, using its own level index and flags.
        if (isLocked2)
        {
            reqAttributeValue2.text = Utility.ConvertIntToString(arrowSchematics2.schematicsLevelDatas[index2].attributeValue) + string.Empty;
            reqPlayerLevel2.text = Utility.ConvertIntToString(arrowSchematics2.schematicsLevelDatas[index2].playerLevelReq) + string.Empty;
        }
        else if (canUpgrade2)
        {
            reqAttributeValue2.text = Utility.ConvertIntToString(arrowSchematics2.schematicsLevelDatas[index2 + 1].attributeValue) + string.Empty;
            reqPlayerLevel2.text = Utility.ConvertIntToString(arrowSchematics2.schematicsLevelDatas[index2 + 1].playerLevelReq) + string.Empty;
            goldRequired2.text = Utility.ConvertIntToString(arrowSchematics2.schematicsLevelDatas[index2 + 1].upgradingCost.gold) + string.Empty;
            resourceValue2.text = Utility.ConvertIntToString(arrowSchematics2.schematicsLevelDatas[index2 + 1].upgradingCost.resourceValue) + string.Empty;
        }
    }

    /// <summary>
    /// Only forwards to the base close handling.
    /// </summary>
    public void OnBackClick()
    {
        base.OnBackClick();
    }
}
