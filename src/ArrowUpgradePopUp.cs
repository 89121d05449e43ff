/*
 * Shows an arrow's current level next to its next level before an upgrade and performs it on
 * confirmation. Show keeps the calling row so that, after UpgradeItem has reported the event and
 * upgraded the arrow, it can redraw every row through that row's manager and re-run the row's
 * click.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class ArrowUpgradePopUp : UpgradePopUp
{
    public Text damage1;
    public Text damage2;
    public Text elementalDamage1;
    public Text elementalDamage2;
    public Text elementalDamageDuration1;
    public Text elementalDamageDuration2;
    public Image elementalAffinityImage;

    [HideInInspector]
    public ArrowSchematics arrowSchematics;
    [HideInInspector]
    public ArrowProgress arrowProgress;
    ArrowSchematicsUI arrowSchematicsUI;

    /// <summary>
    /// The row is kept because UpgradeItem reaches the manager and the click handler through it.
    /// </summary>
    public void Show(ArrowSchematicsUI arrowSchematicsUI, ArrowSchematics arrowSchematics, ArrowProgress arrowProgress)
    {
        gameObject.SetActive(true);
        this.arrowSchematics = arrowSchematics;
        this.arrowProgress = arrowProgress;
        this.arrowSchematicsUI = arrowSchematicsUI;
        SetValue();
    }

    public void SetValue()
    {
        // Levels are 1-based, so level 3 compares entry 2 with entry 3; a next-level entry must
        // exist. The base SetValue receives that next entry.
        int index = arrowProgress.currentLevel - 1;
        int nextIndex = index + 1;
        SetValue(arrowSchematics, arrowProgress, arrowSchematics.schematicsLevelDatas[nextIndex]);

        // Damage values are shown unrounded through the float converter, while the compare pop-up
        // rounds to whole numbers.
        damage1.text = Utility.ConvertFloatToString(arrowSchematics.schematicsLevelDatas[index].damageValue * GameData.Instance.plrLvlUpData.arrowBaseDamage) + string.Empty;
        damage2.text = Utility.ConvertFloatToString(arrowSchematics.schematicsLevelDatas[nextIndex].damageValue * GameData.Instance.plrLvlUpData.arrowBaseDamage) + string.Empty;
        elementalDamage1.text = Utility.ConvertFloatToString(arrowSchematics.schematicsLevelDatas[index].elementalDamageMul * GameData.Instance.plrLvlUpData.arrowBaseDamage) + string.Empty;
        elementalDamage2.text = Utility.ConvertFloatToString(arrowSchematics.schematicsLevelDatas[nextIndex].elementalDamageMul * GameData.Instance.plrLvlUpData.arrowBaseDamage) + string.Empty;
        elementalDamageDuration1.text = Utility.ConvertIntToString(arrowSchematics.schematicsLevelDatas[index].elementalDamageDur) + string.Empty;
        elementalDamageDuration2.text = Utility.ConvertIntToString(arrowSchematics.schematicsLevelDatas[nextIndex].elementalDamageDur) + string.Empty;
    }

    public override void UpgradeItem()
    {
        // This snapshot also includes the equipped arrow and its level.
        string playerAnalyticsData = JsonUtility.ToJson(new PlayerAnalytics()
        {
            levelNo = GameData.Instance.plrLvlUpData.levelNo,

            sword = GameData.Instance.inventorySystem.currentSwordProgress.modalIndex,
            swordLvl = GameData.Instance.inventorySystem.currentSwordProgress.currentLevel,

            bow = GameData.Instance.inventorySystem.currentBowProgress.modalIndex,
            bowLvl = GameData.Instance.inventorySystem.currentBowProgress.currentLevel,

            armour = GameData.Instance.inventorySystem.currentArmourProgress.modalIndex,
            armourLvl = GameData.Instance.inventorySystem.currentArmourProgress.currentLevel,

            arrow = GameData.Instance.inventorySystem.currentArrowProgress.modalIndex,
            arrowLvl = GameData.Instance.inventorySystem.currentArrowProgress.currentLevel,

            str = GameData.Instance.GetAttributePoint(AttributeType.STR),
            def = GameData.Instance.GetAttributePoint(AttributeType.DEF),
            agi = GameData.Instance.GetAttributePoint(AttributeType.AGI),

        }); //player data
        // The event is sent before UpgradeArrow runs, so its level and snapshot values are read
        // before the upgrade.
        if(!Application.isEditor)
        Analytics.CustomEvent("ArrowUpgraded", new System.Collections.Generic.Dictionary<string, object>
          {
              { "PlyrData", playerAnalyticsData },
              {"LvlNo", GameData.Instance.missionsData.currentMissionData.levelNo},
              {"ArwUpgraded", arrowSchematics.modelIndex},
              { "ArwLvl", arrowProgress.currentLevel },
              {"MisNo",GameData.Instance.missionsData.currentMissionData.missionNo }
          });//event status data
        GameData.Instance.inventorySystem.UpgradeArrow(arrowSchematics.modelIndex);
        // Rows are redrawn before the click re-run, so the row's click shows the new level in the
        // detail panel; the click also toggles that row's info.
        arrowSchematicsUI.arrowManager.UpdateValue();
        arrowSchematicsUI.OnClick();
    }
}
