/*
 * Drives one row of the arrow list: it shows that arrow's lock or upgrade requirements, resizes
 * the row to fit, and turns clicks into detail display, compare selection, upgrade checks and
 * equipping through its ArrowManager. Its state comes from the manager, which assigns the data,
 * progress and manager fields before calling SetValue.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class ArrowSchematicsUI : SchematicUI
{
    [HideInInspector]
    public ArrowSchematics arrowSchematics;
    [HideInInspector]
    public ArrowProgress arrowProgress;
    [HideInInspector]
    public ArrowManager arrowManager;
    public Image elementalDamageImage;
    public Sprite[] elementalDamageSprites;

    /// <summary>
    /// The inherited SetValue gets the row index first; UpdateValue then reads the flags that call
    /// leaves.
    /// </summary>
    public void SetValue(int arrowIndex)
    {
        SetValue(arrowProgress, arrowSchematics, arrowIndex);
        UpdateValue();              
    }

    public void UpdateValue()
    {
        // The base call comes first so the inherited isLocked and canUpgrade flags are current
        // before the branches below read them.
        base.UpdateValue(arrowProgress, arrowSchematics);

        int progLevel = arrowProgress.currentLevel - 1;
        int maxLevel = arrowSchematics.maxLevel;

        // Locked shows the current level's needs with the upgrade block hidden; upgradable shows
        // the next level's needs with both blocks, so it needs an entry at progLevel + 1.
        // Otherwise the requirement block is hidden and the row shrinks from 175 to 87 high.
        if (isLocked)
        {
            SetUpgradeRequiriment(arrowSchematics.schematicsLevelDatas[progLevel]);
            requirementObject.SetActive(true);
            upgraderRequirementObject.SetActive(false);
            requirementText.text = "unlock requirement";
            infoRectransform.sizeDelta = new Vector2(740, 175);
        }
        else if (canUpgrade)
        {
            requirementText.text = "upgrade requirement";
            upgraderRequirementObject.SetActive(true);
            requirementObject.SetActive(true);
            SetUpgradeRequiriment(arrowSchematics.schematicsLevelDatas[progLevel + 1]);
            infoRectransform.sizeDelta = new Vector2(740, 175);
        }
        else
        {
            requirementObject.SetActive(false);
            infoRectransform.sizeDelta = new Vector2(740, 87);
        }
    }

    public void OnClick()
    {       
        // Clicking the row that started a compare cancels it and falls through to an ordinary
        // click.
        if (isCompareClicked)
        {
            isCompareClicked = false;
            arrowManager.canShowCompare = false;
        }

        // A compare armed by another row finishes here instead of toggling info.
        if (arrowManager.canShowCompare)
        {
            arrowManager.OnClickSchematicsUI(arrowSchematics, arrowProgress);
            return;
        }

        // The manager call hides every row's info, so the toggle is worked from this row's state
        // before that call, whatever the call does to it.
        bool wasShowingInfo = isShowingInfo;
        arrowManager.HideInfoObject();
        isShowingInfo = wasShowingInfo;
        isShowingInfo = !isShowingInfo;

        infoObject.SetActive(isShowingInfo);

        MarkSelected(true);

        // modelIndex doubles as the scroll position index, so it has to match the row's place in
        // the list.
        arrowManager.LerpPanel(arrowSchematics.modelIndex, isShowingInfo);
        arrowManager.arrowUI.arrowProgress = arrowProgress;
        arrowManager.arrowUI.arrowSchematics = arrowSchematics;
        arrowManager.arrowUI.SetValue();
    }

    public void OnUpgradeClick()
    {
        // Because levels are 1-based, currentLevel is already the next level's index: level 2
        // reads entry 2, the data for level 3. That entry must exist.
        int nextLevelIndex = arrowProgress.currentLevel;
        bool attributeCheck = arrowSchematics.schematicsLevelDatas[nextLevelIndex].attributeValue <= GameData.Instance.GetAttributePoint(arrowSchematics.attributeType);
        bool playerLevelCheck = arrowSchematics.schematicsLevelDatas[nextLevelIndex].playerLevelReq <= GameData.Instance.GetPlayerLvl();

        // Both the attribute points and the player level must meet the next level's values;
        // otherwise the requirement pop-up shows those values.
        if ((attributeCheck && playerLevelCheck))
            arrowManager.ShowUpgradePopUp(this, arrowSchematics, arrowProgress);
        else
            arrowManager.ShowReqUpgradePopUp(arrowSchematics.attributeType, arrowSchematics.schematicsLevelDatas[nextLevelIndex].attributeValue, arrowSchematics.schematicsLevelDatas[nextLevelIndex].playerLevelReq);
    }

    public void OnCompareClick()
    {
        // Only the row that starts this compare keeps the flag; one left by an earlier compare
        // would cancel this one.
        foreach (ArrowSchematicsUI row in arrowManager.arrowSchematicsUI)
            row.isCompareClicked = false;
        isCompareClicked = true;
        // Closes this row's own info before the manager is armed for the next click.
        HideInfoObject();
        arrowManager.Compare(arrowSchematics, arrowProgress);
    }

    public override void EquipItem()
    {
        // The snapshot records sword, bow, armour and attributes, and is built before Equip runs.
        string playerAnalyticsData = JsonUtility.ToJson(new PlayerAnalytics()
        {
            levelNo = GameData.Instance.plrLvlUpData.levelNo,

            sword = GameData.Instance.inventorySystem.currentSwordProgress.modalIndex,
            swordLvl = GameData.Instance.inventorySystem.currentSwordProgress.currentLevel,

            bow = GameData.Instance.inventorySystem.currentBowProgress.modalIndex,
            bowLvl = GameData.Instance.inventorySystem.currentBowProgress.currentLevel,

            armour = GameData.Instance.inventorySystem.currentArmourProgress.modalIndex,
            armourLvl = GameData.Instance.inventorySystem.currentArmourProgress.currentLevel,

            str = GameData.Instance.GetAttributePoint(AttributeType.STR),
            def = GameData.Instance.GetAttributePoint(AttributeType.DEF),
            agi = GameData.Instance.GetAttributePoint(AttributeType.AGI),

        }); 
        // After equipping, every row is redrawn so selection and equipped states follow the
        // change.
        inventorySystem.Equip(arrowSchematics.equipmentType, itemIndex);
        arrowManager.UpdateValue();
        // The event is sent only outside the editor, while the snapshot is built in both.
        if(!Application.isEditor)
        Analytics.CustomEvent("ArrowEquipped", new System.Collections.Generic.Dictionary<string, object>
          {
              { "PlyrData", playerAnalyticsData },
              {"LvlNo", GameData.Instance.missionsData.currentMissionData.levelNo},
              { "Arrow", arrowSchematics.modelIndex },
              { "ArrwLvl", arrowProgress.currentLevel },
              {"MisNo",GameData.Instance.missionsData.currentMissionData.missionNo}
          }); //event status data
    }
}
