using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offers the repair of an item that can't be equipped. Its confirm takes the repair cost, gives
/// the item its full durability, hides the popup and then calls OnRepair back.
/// </summary>
public class RepairPopUp : MonoBehaviour
{
	public Text goldRequired;
	public Text resourceValue;

	Action OnRepair;
	ItemCost repairCost;
	int itemIndex;
	EquipmentType equipmentType;

	public void Show(Action OnRepair, ItemCost repairCost, int itemIndex, EquipmentType equipmentType)
	{
		gameObject.SetActive(true);
		this.OnRepair = OnRepair;
		this.repairCost = repairCost;
		this.itemIndex = itemIndex;
		this.equipmentType = equipmentType;
		goldRequired.text = Utility.ConvertIntToString(repairCost.gold);
		resourceValue.text = Utility.ConvertIntToString(repairCost.resourceValue);
	}

	/// <summary>
	/// When the player can't pay, nothing changes and the popup stays open. The popup is hidden
	/// before the callback, so a callback that shows it again keeps it shown.
	/// </summary>
	public void OnRepairClick()
	{
		if (!GameData.Instance.inventorySystem.RepairEquipment(repairCost, equipmentType, itemIndex))
		{
			return;
		}
		gameObject.SetActive(false);
		OnRepair();
	}
}
