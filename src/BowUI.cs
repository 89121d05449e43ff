/*
 * Fills the selected-bow detail panel from bowProgress and bowSchematics, which callers assign
 * before calling SetValue. While the equipment can be repaired, a repeating invoke makes the
 * repair button blink.
 */
using UnityEngine;
using UnityEngine.UI;

public class BowUI : SchematicsSelectedUI {

	public Text durability;
	public Text fireRate;
	public Text quiverCapacity;

	public Button repairButton;

	public BowProgress bowProgress;
	public BowSchematics bowSchematics;

    public override void SetValue()
	{
		// The image is re-enabled first, because a cancelled blink can leave it hidden.
		repairButton.image.enabled = true;

        base.SetValue(bowProgress, bowSchematics);

		if(GameData.Instance.inventorySystem.CanRepairEquipment(bowSchematics.equipmentType, bowProgress.modalIndex))
		{
			// Cancelling first keeps repeated SetValue calls from stacking several ToggleState
			// invokes. The blink starts after 0.7 s and flips every 0.9 s.
			CancelInvoke();

			repairButton.interactable = true;

			repairButton.image.color = Color.red;

			InvokeRepeating("ToggleState", 0.7f, 0.9f);
		}
		else
		{
			repairButton.image.color = Color.white;

			repairButton.interactable = false;

			CancelInvoke();
		}

		quiverCapacity.text = Utility.ConvertIntToString(bowProgress.quiverSize) + string.Empty;

		fireRate.text = Utility.ConvertFloatToString(bowSchematics.schematicsLevelDatas[bowProgress.currentLevel-1].fireRate) + string.Empty;

        // Durability counts above 20 are shown as infinite.
        if (bowProgress.noOfMissionDurable > 20)
        {
            durability.text = "∞";
        }
        else
        {
			durability.text = Utility.ConvertIntToString(bowProgress.noOfMissionDurable) + string.Empty;
        }

	}

	public void ToggleState()
	{
		repairButton.image.enabled = !repairButton.image.enabled;
	}

	public override void OnRepair()
	{
		base.OnRepair(bowSchematics.schematicsLevelDatas[bowProgress.currentLevel - 1], bowProgress.modalIndex, bowSchematics.equipmentType);

		CancelInvoke();
	}

}
