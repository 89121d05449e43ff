using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the rows of the armour, bow and arrow lists. A row shows its item's name and level, a
/// selection mark, and an info part holding the requirement of the locked or next level.
/// </summary>
public class SchematicUI : MonoBehaviour
{
	public Text weaponName;
	public Text weaponLevel;
	public GameObject selectedObject;
	public GameObject equippedObject;
	public GameObject infoObject;
	public RectTransform infoRectransform;
	public GameObject requirementObject;
	public GameObject upgraderRequirementObject;
	public Text requirementText;
	public Text reqAttributeValue;
	public Text reqPlayerLevel;
	public Text goldRequired;
	public Text resourceValue;

	[HideInInspector]
	public bool isLocked;
	[HideInInspector]
	public bool canUpgrade;
	[HideInInspector]
	public bool isCompareClicked;
	[HideInInspector]
	public bool isShowingInfo;
	[HideInInspector]
	public int itemIndex;
	protected InventorySystem inventorySystem;

	/// <summary>
	/// itemIndex is the row's place in the list, which Equip uses.
	/// </summary>
	public void SetValue(SchematicsProgress schematicsProgress, Schematics schematics, int itemIndex)
	{
		inventorySystem = GameData.Instance.inventorySystem;
		this.itemIndex = itemIndex;
		weaponName.text = Singleton<Localization>.Instance.Translate(schematics.name);
		weaponName.font = Singleton<Localization>.Instance.defaultFont;
		weaponLevel.text = Utility.ConvertIntToString(schematicsProgress.currentLevel);
		equippedObject.SetActive(schematicsProgress.isCurrentActive);
	}

	/// <summary>
	/// Locked takes precedence over upgradable in the rows, as in the compare popup.
	/// </summary>
	public void UpdateValue(SchematicsProgress schematicsProgress, Schematics schematics)
	{
		isLocked = !inventorySystem.IsEquipmentUnlock(schematics.equipmentType, schematics.modelIndex);
		canUpgrade = inventorySystem.CanUpgradeEquipment(schematics.equipmentType, schematics.modelIndex);
	}

	/// <summary>
	/// Shows the requirement and the upgrade price of the given level.
	/// </summary>
	public void SetUpgradeRequiriment(SchematicsLevelData schematicsLevelData)
	{
		reqAttributeValue.text = Utility.ConvertIntToString(schematicsLevelData.attributeValue);
		reqPlayerLevel.text = Utility.ConvertIntToString(schematicsLevelData.playerLevelReq);
		goldRequired.text = Utility.ConvertIntToString(schematicsLevelData.upgradingCost.gold);
		resourceValue.text = Utility.ConvertIntToString(schematicsLevelData.upgradingCost.resourceValue);
	}

	public void MarkSelected(bool isSelected)
	{
		selectedObject.SetActive(isSelected);
	}

	public void HideInfoObject()
	{
		isShowingInfo = false;
		infoObject.SetActive(false);
	}

	/// <summary>
	/// An item that has no missions left must be repaired before it can be equipped.
	/// </summary>
	public bool CanEquip(SchematicsProgress schematicsProgress)
	{
		return schematicsProgress.noOfMissionDurable > 0;
	}

	public virtual void EquipItem()
	{
	}
}
