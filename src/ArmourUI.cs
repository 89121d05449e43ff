/*
 * Shows the selected armour's live stats from ArmourProgress and makes the repair button blink
 * when the inventory reports it can be repaired.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArmourUI : SchematicsSelectedUI
{
	public Text armour;
	public Text durability;
	public Text damageReduction;
	public Text elementalDamageReduction;
	public Button repairButton;

	[HideInInspector]
	public ArmourProgress armourProgress;
	[HideInInspector]
	public ArmourSchematics armourSchematics;
    public override void SetValue()
	{
		repairButton.image.enabled = true;
		base.SetValue(armourProgress,armourSchematics);
		
		if (GameData.Instance.inventorySystem.CanRepairEquipment(armourSchematics.equipmentType,armourProgress.modalIndex))
		{
			// Calling CancelInvoke first keeps repeated SetValue calls from stacking blinks.
			// ToggleState then flips the red button's image every 0.9 s after a 0.7 s delay.
			CancelInvoke();
			repairButton.interactable = true;
			repairButton.image.color = Color.red;
			InvokeRepeating("ToggleState", 0.7f, 0.9f);
		}
		else
        {
			repairButton.image.enabled = true;
			repairButton.image.color = Color.white;
			repairButton.interactable = false;
			CancelInvoke();
		}

		armour.text = Utility.ConvertIntToString(armourProgress.armour);
		// Fractions are multiplied without formatting, so 0.25 shows as 25%.
		damageReduction.text = armourProgress.normalDmgReduction * 100 + "%";
		elementalDamageReduction.text = armourProgress.eleDmgReduction * 100 + "%";
		// More than 20 missions of durability shows as ∞, as in the compare popup.
		if (armourProgress.noOfMissionDurable > 20)
		{
			durability.text = "∞";
		}
		else
		{
			durability.text = Utility.ConvertIntToString(armourProgress.noOfMissionDurable) + string.Empty;
		}
	}

	public void ToggleState()
    {
		repairButton.image.enabled = !repairButton.image.enabled;
    }

    public override void OnDisable()
    {
		base.OnDisable();
	}

	public override void OnRepair()
    {
		base.OnRepair(armourSchematics.schematicsLevelDatas[armourProgress.currentLevel-1],armourSchematics.modelIndex,armourSchematics.equipmentType);
		// Stops the blinking after the base repair runs.
		CancelInvoke();
	}
}
