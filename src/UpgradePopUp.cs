using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the popups that confirm an upgrade. The confirm button takes the next level's price
/// before the subclass's UpgradeItem runs.
/// </summary>
public class UpgradePopUp : MonoBehaviour
{
	public Text weaponName;
	public Text goldRequired;
	public Text resourceValue;

	SchematicsLevelData nextLevelData;

	/// <summary>
	/// nextLevelData is the level the upgrade leads to. Its upgradingCost is the price.
	/// </summary>
	public void SetValue(Schematics schematics, SchematicsProgress schematicsProgress, SchematicsLevelData nextLevelData)
	{
		this.nextLevelData = nextLevelData;
		weaponName.text = Singleton<Localization>.Instance.Translate(schematics.name);
		weaponName.font = Singleton<Localization>.Instance.defaultFont;
		goldRequired.text = Utility.ConvertIntToString(nextLevelData.upgradingCost.gold);
		resourceValue.text = Utility.ConvertIntToString(nextLevelData.upgradingCost.resourceValue);
	}

	/// <summary>
	/// When the player can't pay, nothing is taken, nothing is upgraded and the popup stays open.
	/// </summary>
	public void OnConfirmClick()
	{
		if (!GameData.Instance.inventorySystem.ConsumeCost(nextLevelData.upgradingCost))
		{
			return;
		}
		UpgradeItem();
		gameObject.SetActive(false);
	}

	public virtual void UpgradeItem()
	{
	}
}
