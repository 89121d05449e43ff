/*
 * Shows a side-by-side comparison of a bow's current and next level and carries out the upgrade.
 * Show stores the row, schematics and progress, then fills the texts. UpgradeItem sends analytics,
 * upgrades the bow through the inventory system, refreshes the manager and replays the row's
 * click.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class BowUpgradePopUp : UpgradePopUp {

    public Text fireRate1;

	public Text fireRate2;

    public Text quiverSize1;

    public Text quiverSize2;

	public Text durability1;

	public Text durability2;

	[HideInInspector] public BowSchematics bowSchematics;

	[HideInInspector] public BowProgress bowProgress;

	private BowSchematicsUI bowSchematicsUI;

	/// <summary>
	/// The three references are stored before SetValue runs, because SetValue reads them.
	/// </summary>
	public void Show(BowSchematicsUI bowSchematicsUI, BowSchematics bowSchematics, BowProgress bowProgress)
	{
		gameObject.SetActive(true);

		this.bowSchematics = bowSchematics;

		this.bowProgress = bowProgress;

		this.bowSchematicsUI = bowSchematicsUI;

		SetValue();
	}

	public void SetValue()
	{
		// Column 1 shows the current level's entry and column 2 the next one: at currentLevel 2
		// the indices are 1 and 2. The popup therefore needs an entry beyond the current level.
		int currentBowLevelIndex = bowProgress.currentLevel - 1;

		int nextBowLevelIndex = currentBowLevelIndex + 1;

		SetValue(bowSchematics, bowProgress, bowSchematics.schematicsLevelDatas[nextBowLevelIndex]);

		fireRate1.text = Utility.ConvertFloatToString(bowSchematics.schematicsLevelDatas[bowProgress.currentLevel - 1].fireRate) + string.Empty;

		// bowProgress.currentLevel used as an index is the same as nextBowLevelIndex.
		fireRate2.text = Utility.ConvertFloatToString(bowSchematics.schematicsLevelDatas[bowProgress.currentLevel].fireRate) + string.Empty;

		quiverSize1.text = Utility.ConvertIntToString(bowSchematics.schematicsLevelDatas[currentBowLevelIndex].quiverSize) + string.Empty;

		quiverSize2.text = Utility.ConvertIntToString(bowSchematics.schematicsLevelDatas[nextBowLevelIndex].quiverSize) + string.Empty;

		durability1.text = Utility.ConvertIntToString(bowSchematics.schematicsLevelDatas[currentBowLevelIndex].durability) + string.Empty;

		durability2.text = Utility.ConvertIntToString(bowSchematics.schematicsLevelDatas[nextBowLevelIndex].durability) + string.Empty;
	}

	public override void UpgradeItem()
	{
		// The snapshot and the event are built before UpgradeBow, so the bow fields and BowLvl
		// report the level before the upgrade.
		string playerData = JsonUtility.ToJson(new PlayerAnalytics {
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

		if (!Application.isEditor) {
            Analytics.CustomEvent("BowUpgraded",new System.Collections.Generic.Dictionary<string, object>
            {
				{"PlyrData", playerData},
				{"LvlNo", GameData.Instance.missionsData.currentMissionData.levelNo},
				{"BowUpgr", this.bowSchematics.modelIndex},
				{"BowLvl",  this.bowProgress.currentLevel},
                {"MisNo",GameData.Instance.missionsData.currentMissionData.missionNo}
            });
		}

		GameData.Instance.inventorySystem.UpgradeBow(bowSchematics.modelIndex);

		// Refreshes the manager, then runs the row's click path again. Unless compare mode is
		// active, that toggles the row's info panel and sends its progress to bowUI again.
		bowSchematicsUI.bowManager.UpdateValue();
		bowSchematicsUI.OnClick();
	}

}
