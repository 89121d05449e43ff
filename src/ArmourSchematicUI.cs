/*
 * One armour row in the shop list. ArmourManager assigns its schematics, progress and manager;
 * then SetValue(int) runs the base setup and UpdateValue picks the unlock block, the upgrade block
 * or a collapsed row. Taps route through the manager: OnClick either completes a pending compare
 * or toggles this row's info and shows the armour in armourUI. The upgrade, compare and equip
 * buttons open popups or change the inventory.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class ArmourSchematicUI : SchematicUI
{
	[HideInInspector]
	public ArmourSchematics armourSchematics;
	[HideInInspector]
	public ArmourProgress armourProgress;
	[HideInInspector]
	public ArmourManager armourManager;
	public Image elementalDamageImage;
	public Sprite[] elementalImageSprites;

	public void SetValue(int armourIndex)
	{
		SetValue(armourProgress, armourSchematics, armourIndex);
		UpdateValue();
	}

	public void UpdateValue()
	{
		base.UpdateValue(armourProgress,armourSchematics);
		// currentLevel here is the 0-based index of the current level, so the upgrade branch reads
		// the next level at currentLevel + 1.
		int currentLevel = armourProgress.currentLevel - 1;
		int maxLevel = armourSchematics.maxLevel;
		if (isLocked)
		{
			SetUpgradeRequiriment(armourSchematics.schematicsLevelDatas[currentLevel]);
			requirementObject.SetActive(true);
			upgraderRequirementObject.SetActive(false);
			requirementText.text = Localization.Instance.Translate("unlock requirement");
			requirementText.font = Localization.Instance.defaultFont;
			// Rows with a requirement block are 175 high; the collapsed row below is 87.
			infoRectransform.sizeDelta = new Vector2(740, 175);
		}
		else if(canUpgrade)
        {
			requirementText.text = Localization.Instance.Translate("upgrade requirement");
			requirementText.font = Localization.Instance.defaultFont;
			upgraderRequirementObject.SetActive(true);
			requirementObject.SetActive(true);
			SetUpgradeRequiriment(armourSchematics.schematicsLevelDatas[currentLevel + 1]);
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
		// Tapping the row that started a compare cancels it, so the check below falls through to
		// the normal info toggle.
		if(isCompareClicked)
        {
			isCompareClicked = false;
			armourManager.canShowCompare = false;
		}
		if (armourManager.canShowCompare)
		{
			armourManager.OnClickSchematicsUI(armourSchematics, armourProgress);
			return;
		}

		// The manager's HideInfoObject also reaches this row, so its earlier state is saved and
		// restored. That lets the toggle flip it: an open row closes and a closed one opens.
		bool wasShowingInfo = isShowingInfo;
		armourManager.HideInfoObject();
		isShowingInfo = wasShowingInfo;
		isShowingInfo = !isShowingInfo;
		infoObject.SetActive(isShowingInfo);
		MarkSelected(true);
		// The scroll target comes from modelIndex, not from the slot's list index.
		armourManager.LerpPanel(armourSchematics.modelIndex,isShowingInfo);
		armourManager.armourUI.armourProgress = armourProgress;
		armourManager.armourUI.armourSchematics = armourSchematics;
		armourManager.armourUI.SetValue();
	}

	public void OnUpgradeClick()
	{
		// currentLevel is 1-based, so using it as an index reads the next level: level 2 reads
		// schematicsLevelDatas[2], the data for level 3.
		int newLevel = armourProgress.currentLevel;
		bool meetsAttributeReq = armourSchematics.schematicsLevelDatas[newLevel].attributeValue <= GameData.Instance.GetAttributePoint(armourSchematics.attributeType);
		bool meetsPlayerLevelReq = armourSchematics.schematicsLevelDatas[newLevel].playerLevelReq <= GameData.Instance.GetPlayerLvl();
		// The player's points in this armour's attribute and the player level must both reach the
		// next level's values; otherwise the requirement popup shows those values.
		if(meetsAttributeReq && meetsPlayerLevelReq)
        {
			armourManager.ShowUpgradePopUp(this,armourSchematics, armourProgress);
		}
		else
        {
			armourManager.ShowReqUpgradePopUp(armourSchematics.attributeType,armourSchematics.schematicsLevelDatas[newLevel].attributeValue, armourSchematics.schematicsLevelDatas[newLevel].playerLevelReq);
		}
	}

	public void OnCompareClick()
	{
		// Only the slot that starts this compare keeps the flag; one left by an earlier compare
		// would cancel this one.
		foreach (ArmourSchematicUI slot in armourManager.armourSchematicUI)
			slot.isCompareClicked = false;
		isCompareClicked = true;
		HideInfoObject();
		armourManager.Compare(armourSchematics,armourProgress);
	}

	public override void EquipItem()
	{
		// The player snapshot is built before equipping and sent only outside the editor, after a
		// successful equip.
		string json = JsonUtility.ToJson(new PlayerAnalytics
		{
			levelNo = GameData.Instance.plrLvlUpData.levelNo,
			sword = GameData.Instance.inventorySystem.currentSwordProgress.modalIndex,
			swordLvl = GameData.Instance.inventorySystem.currentSwordProgress.currentLevel,
			bow = GameData.Instance.inventorySystem.currentBowProgress.modalIndex,
			bowLvl = GameData.Instance.inventorySystem.currentBowProgress.currentLevel,
			arrow = GameData.Instance.inventorySystem.currentArrowProgress.modalIndex,
			arrowLvl = GameData.Instance.inventorySystem.currentArrowProgress.currentLevel,	
			str = GameData.Instance.GetAttributePoint(AttributeType.STR),
			def = GameData.Instance.GetAttributePoint(AttributeType.DEF),
			agi = GameData.Instance.GetAttributePoint(AttributeType.AGI)
		});
		if (CanEquip(armourProgress))
		{
			inventorySystem.Equip(armourSchematics.equipmentType, itemIndex);
			armourManager.UpdateValue();
			armourManager.armourUI.SetValue();
			if (Application.isEditor == false)
			{
				Analytics.CustomEvent("ArmourEquipped", new System.Collections.Generic.Dictionary<string, object> { { "PlyrData", json }, { "LvlNo", GameData.Instance.missionsData.currentMissionData.levelNo }, { "Armour", armourSchematics.modelIndex }, { "ArmLvl", armourProgress.currentLevel }, { "MisNo", GameData.Instance.missionsData.currentMissionData.missionNo } });
			}
		}
		else
		{
			// When CanEquip fails, the repair popup is passed EquipItem itself as its callback,
			// along with the current level's repair cost.
			armourManager.ShowrepairPopUp(EquipItem, armourSchematics.schematicsLevelDatas[armourProgress.currentLevel-1].repairCost, armourSchematics.modelIndex, armourSchematics.equipmentType);
		}
	}
}
