/*
 * Drives one bow row in the schematics list. SetValue binds the row and refreshes its requirement
 * panel, and the click handlers go through the shared bowManager to toggle the info panel, start a
 * compare, open the upgrade or requirement popup, or equip the bow. The row shares state with
 * bowManager: OnCompareClick sets isCompareClicked, and the next OnClick turns it into
 * bowManager.canShowCompare = false before deciding whether that click picks the second bow of a
 * compare. Selecting a row also writes its progress and schematics into bowManager.bowUI and
 * refreshes it, so the detail panel follows the last row acted on.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class BowSchematicsUI : SchematicUI {

	public GameObject cannotEquipGO;

	[HideInInspector] public BowSchematics bowSchematics;
	[HideInInspector] public BowProgress bowProgress;
	[HideInInspector] public BowManager bowManager;

    public void SetValue(int bowIndex)
    {
		SetValue(bowProgress, bowSchematics, bowIndex);

		UpdateValue();
    }

	public void UpdateValue()
	{
		// currentLevel is 1-based and schematicsLevelDatas is 0-based, so level is the index of
		// the current level's entry; currentLevel 1 gives index 0.
		int level = bowProgress.currentLevel - 1;
		int arrayLength = bowSchematics.schematicsLevelDatas.Length;

		base.UpdateValue(bowProgress, bowSchematics);

		// isLocked and canUpgrade are read after the base UpdateValue call. A locked bow shows the
		// requirements of its current level's entry, and an upgradable one shows those of the next
		// level.
		if(isLocked)
		{      
			SetUpgradeRequiriment(bowSchematics.schematicsLevelDatas[level]);

			requirementObject.SetActive(true);

			upgraderRequirementObject.SetActive(false);

            requirementText.text = Singleton<Localization>.Instance.Translate("unlock requirement");
            requirementText.font = Singleton<Localization>.Instance.defaultFont;

            infoRectransform.sizeDelta = new Vector2(740, 175);
		}
		else if(canUpgrade)
		{
            requirementText.text = Singleton<Localization>.Instance.Translate("upgrade requirement");
            requirementText.font = Singleton<Localization>.Instance.defaultFont;

			upgraderRequirementObject.SetActive(true);

			requirementObject.SetActive(true);

			// level + 1 equals currentLevel, which is the next level's entry. At currentLevel 2
			// this reads index 2, the third entry, so the array must hold one more entry than the
			// current level.
			SetUpgradeRequiriment(bowSchematics.schematicsLevelDatas[level + 1]);

            infoRectransform.sizeDelta = new Vector2(740, 175);
		}
		else
		{
			requirementObject.SetActive(false);

            // With no requirement panel, the info box shrinks in height from 175 to 87.
            infoRectransform.sizeDelta = new Vector2(740, 87);
		}
    }

	public void OnClick()
	{
		// A flag left by OnCompareClick ends compare mode on the manager, so this click is handled
		// below as a plain selection.
		if (isCompareClicked == true)
		{
			isCompareClicked = false;

			bowManager.canShowCompare = false;
		}

		if (bowManager.canShowCompare == true)
		{
			bowManager.OnClickSchematicsUI(bowSchematics, bowProgress);
		}
		else
		{
			// bowManager.HideInfoObject may change this row's isShowingInfo, so the value is saved
			// and put back first. The toggle then flips this row's own earlier state, so a second
			// click on the same row closes its panel.
			bool isShowingInfo = this.isShowingInfo;

			bowManager.HideInfoObject();

			this.isShowingInfo = isShowingInfo;
		
			this.isShowingInfo = !this.isShowingInfo;

			infoObject.SetActive(this.isShowingInfo);	
	
			bowManager.LerpPanel(bowSchematics.modelIndex, this.isShowingInfo);

			MarkSelected(true);

			// The detail panel is pointed at this row's bow and then refreshed.
			bowManager.bowUI.bowProgress = bowProgress;
			bowManager.bowUI.bowSchematics = bowSchematics;

			bowManager.bowUI.SetValue();
		}
	}

	public void OnUpgradeClick()
	{
		// Same index shift as in UpdateValue: currentLevel used as an index reads the next level's
		// entry. For example, currentLevel 3 reads index 3, the data for level 4.
		int nextLevel = bowProgress.currentLevel;
		bool attributeCheck = bowSchematics.schematicsLevelDatas[nextLevel].attributeValue <= GameData.Instance.GetAttributePoint(bowSchematics.attributeType);
		bool playerLevelCheck = bowSchematics.schematicsLevelDatas[nextLevel].playerLevelReq <= GameData.Instance.GetPlayerLvl();

		// The attribute points of the bow's attribute type and the player level must both reach
		// the next level's values. Otherwise the requirement popup lists what is needed.
		if( attributeCheck && playerLevelCheck )
			bowManager.ShowUpgradePopUp(this, bowSchematics, bowProgress);
		else
			bowManager.ShowReqUpgradePopUp(bowSchematics.attributeType, bowSchematics.schematicsLevelDatas[nextLevel].attributeValue, bowSchematics.schematicsLevelDatas[nextLevel].playerLevelReq);
	}

	public void OnCompareClick()
	{
		// The next OnClick uses this flag to leave compare mode. Only the row that starts this compare
		// keeps it, so a flag left by an earlier compare cancels nothing.
		foreach (BowSchematicsUI row in bowManager.bowSchematicsUI)
			row.isCompareClicked = false;
		isCompareClicked = true;

		HideInfoObject();

		bowManager.Compare(bowSchematics, bowProgress);
	}

	public override void EquipItem()
	{
		// The snapshot is serialized before Equip runs, so its sword, armour and arrow fields
		// describe the loadout at the moment of the click.
		string playerAnalyticsData = JsonUtility.ToJson(new PlayerAnalytics {
			levelNo = GameData.Instance.plrLvlUpData.levelNo,
			sword = GameData.Instance.inventorySystem.currentSwordProgress.modalIndex,
			swordLvl = GameData.Instance.inventorySystem.currentSwordProgress.currentLevel,
			armour = GameData.Instance.inventorySystem.currentArmourProgress.modalIndex,
			armourLvl = GameData.Instance.inventorySystem.currentArmourProgress.currentLevel,
			arrow = GameData.Instance.inventorySystem.currentArrowProgress.modalIndex,
			arrowLvl = GameData.Instance.inventorySystem.currentArrowProgress.currentLevel,
			str = GameData.Instance.GetAttributePoint(AttributeType.STR),
			def = GameData.Instance.GetAttributePoint(AttributeType.DEF),
			agi = GameData.Instance.GetAttributePoint(AttributeType.AGI)
		});

		bowManager.bowUI.SetValue();

		if(CanEquip(bowProgress))
		{
			inventorySystem.Equip(bowSchematics.equipmentType, itemIndex);

			bowManager.UpdateValue();

			bowManager.bowUI.SetValue();

			// The analytics event is only sent from built players, never from the editor.
			if (!Application.isEditor) {
                Analytics.CustomEvent("BowEquipped",new System.Collections.Generic.Dictionary<string, object>
                {
					{"PlyrData", playerAnalyticsData},
					{"LvlNo", GameData.Instance.missionsData.currentMissionData.levelNo},
                    {"Bow", this.bowSchematics.modelIndex},
                    {"BowLvl", this.bowProgress.currentLevel},
                    {"MisNo",GameData.Instance.missionsData.currentMissionData.missionNo}
                });
			}
		}
		else
		{
			// When CanEquip fails, the repair popup gets EquipItem itself as a delegate, together
			// with the repair cost of the current level's entry (index currentLevel - 1).
			bowManager.ShowRepairPopUp(EquipItem, bowSchematics.schematicsLevelDatas[bowProgress.currentLevel - 1].repairCost, bowSchematics.modelIndex, bowSchematics.equipmentType);
		}
	}

}
