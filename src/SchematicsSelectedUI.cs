using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the detail panels that show the selected armour, bow or arrow, with the repair of the
/// shown item.
/// </summary>
public class SchematicsSelectedUI : MonoBehaviour
{
	public Text weaponName;
	public Text weaponLevel;
	public Text weaponDescription;

	public virtual void SetValue()
	{
	}

	public void SetValue(SchematicsProgress schematicsProgress, Schematics schematics)
	{
		weaponName.text = Singleton<Localization>.Instance.Translate(schematics.name);
		weaponName.font = Singleton<Localization>.Instance.defaultFont;
		weaponLevel.text = Utility.ConvertIntToString(schematicsProgress.currentLevel);
		weaponDescription.text = Singleton<Localization>.Instance.Translate(schematics.description);
		weaponDescription.font = Singleton<Localization>.Instance.defaultFont;
	}

	public virtual void OnDisable()
	{
	}

	public virtual void OnRepair()
	{
	}

	/// <summary>
	/// Takes the level's repair cost and gives the item its full durability, then redraws the
	/// panel. When the player can't pay, nothing changes.
	/// </summary>
	public void OnRepair(SchematicsLevelData schematicsLevelData, int index, EquipmentType equipmentType)
	{
		if (GameData.Instance.inventorySystem.RepairEquipment(schematicsLevelData.repairCost, equipmentType, index))
		{
			SetValue();
		}
	}
}
