/*
 * Popup comparing an armour's current level with the next one before an upgrade. Show stores the
 * row, schematics and progress, then fills the labels. UpgradeItem logs analytics, upgrades the
 * armour in the inventory, has the row's manager redraw every row and then replays the row's
 * OnClick.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class ArmourUpgradePopUp : UpgradePopUp
{
	public Text armourValue1;
	public Text armourValue2;
	public Text damageReduction1;
	public Text damageReduction2;
	public Text elementalDamageReduction1;
	public Text elementalDamageReduction2;
	public Text durability1;
	public Text durability2;
	public Image elementalAffinityImage;

	[HideInInspector]
	public ArmourSchematics armourSchematics;
	[HideInInspector]
	public ArmourProgress armourProgress;

	ArmourSchematicUI armourSchematicsUI;

	public void Show(ArmourSchematicUI armourSchematicsUI,ArmourSchematics armourSchematics,ArmourProgress armourProgress)
    {
		gameObject.SetActive(true);
		this.armourSchematics = armourSchematics;
		this.armourProgress = armourProgress;
		this.armourSchematicsUI = armourSchematicsUI;
		SetValue();
	}

	public void SetValue()
    {
		// Level 3 gives indexes 2 and 3, so the schematic must hold a level beyond the current
		// one; the next level's data also goes to the base SetValue.
		int currentLevel = armourProgress.currentLevel - 1;
		int nextLevel = currentLevel + 1;
		SetValue(armourSchematics,armourProgress, armourSchematics.schematicsLevelDatas[nextLevel]);
		// Armour values are appended to an empty string directly, not passed through
		// ConvertIntToString like the other labels.
		armourValue1.text =   armourSchematics.schematicsLevelDatas[currentLevel].armour+string.Empty;
		armourValue2.text =   armourSchematics.schematicsLevelDatas[nextLevel].armour+string.Empty;

		damageReduction1.text = Utility.ConvertFloatToString(armourSchematics.schematicsLevelDatas[currentLevel].damageReduction * 100)+"%";
		damageReduction2.text = Utility.ConvertFloatToString(armourSchematics.schematicsLevelDatas[nextLevel].damageReduction * 100)+"%";

		elementalDamageReduction1.text = Utility.ConvertFloatToString(armourSchematics.schematicsLevelDatas[currentLevel].elementalDamageReduction * 100)+"%";
		elementalDamageReduction2.text = Utility.ConvertFloatToString(armourSchematics.schematicsLevelDatas[nextLevel].elementalDamageReduction * 100)+"%";

		// Durability shows the raw number here, without the over-20 infinity display used by the
		// compare popup and ArmourUI.
		durability1.text =    Utility.ConvertIntToString(armourSchematics.schematicsLevelDatas[currentLevel].durability)+string.Empty;
		durability2.text =    Utility.ConvertIntToString(armourSchematics.schematicsLevelDatas[nextLevel].durability) + string.Empty;
	}

	public override void UpgradeItem()
    {
		// The snapshot and event values are read before UpgradeArmour, so the sent ArmrLvl is the
		// level before the upgrade.
		string json = JsonUtility.ToJson(new PlayerAnalytics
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
			agi = GameData.Instance.GetAttributePoint(AttributeType.AGI)
		});
		if (Application.isEditor == false)
		{
			Analytics.CustomEvent("ArmourUpgraded", new System.Collections.Generic.Dictionary<string, object> { { "PlyrData", json }, { "LvlNo", GameData.Instance.missionsData.currentMissionData.levelNo }, { "ArmrUpgr", armourSchematics.modelIndex }, { "ArmrLvl", armourProgress.currentLevel }, { "MisNo", GameData.Instance.missionsData.currentMissionData.missionNo } });
		}
		// The upgrade changes the inventory first, then UpdateValue redraws all rows from it, and
		// OnClick pushes this armour into armourUI. As a normal tap, OnClick also flips the row's
		// info panel; with a compare pending, it opens the compare popup instead.
		GameData.Instance.inventorySystem.UpgradeArmour(armourSchematics.modelIndex);
		armourSchematicsUI.armourManager.UpdateValue();
		armourSchematicsUI.OnClick();
    }
}
