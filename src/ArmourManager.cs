/*
 * Drives the armour shop list. On enable, it pulls the schematics and progress lists from the
 * inventory, binds each pair to the slot with the same index and loads the active armour into
 * armourUI. Slots call back into it to redraw, open the upgrade, requirement and repair popups,
 * and scroll the list. It also runs a two-step compare, where Compare stores the first armour and
 * OnClickSchematicsUI pairs it with the next tapped one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class ArmourManager : MonoBehaviour
{
	[HideInInspector]
	public List<ArmourSchematics>armourData;
	[HideInInspector]
	public List<ArmourProgress> armourProgress;
	[HideInInspector]
	public ArmourProgress currentArmourProgress;
	public RectTransform contentRectTransform;
	public List<ArmourSchematicUI> armourSchematicUI;
	public ArmourUI armourUI;
	InventorySystem inventorySystem;
	public UpgradeReqiredPopUp upgradeReqiredPop;
	public ArmourUpgradePopUp armourUpgradePopUp;
	ArmourSchematics compareArmourSchematics;
	ArmourProgress compareArmourProgress;
	public ArmourComparePopUp bowComparePop;
	public RepairPopUp repairPopUp;
	public Scrollbar scrollbar;
	[HideInInspector]
	public bool canShowCompare;

	public void OnEnable()
    {
		// Each time the shop opens, the scrollbar is set to value 1 and any pending compare is
		// cleared.
		scrollbar.value = 1;
		inventorySystem = GameData.Instance.inventorySystem;
		armourProgress = inventorySystem.armourProgress;
		armourData = inventorySystem.armourData;
		canShowCompare = false;
		// Lists are matched by index, so armourSchematicUI and armourProgress need at least
		// armourData.Count entries. Slots whose progress is active are marked selected and fill
		// armourUI.
		for (int i = 0; i < armourData.Count; i++)        //Updating all values of the shop
		{
			armourSchematicUI[i].armourManager = this;
			armourSchematicUI[i].armourSchematics = armourData[i];
			armourSchematicUI[i].armourProgress = armourProgress[i];

			if (!armourProgress[i].isCurrentActive)
			{
				armourSchematicUI[i].MarkSelected(false);
			}
			else
			{
				armourUI.armourProgress = armourProgress[i];
				armourUI.armourSchematics = armourData[i];
				armourUI.SetValue();
				armourSchematicUI[i].MarkSelected(true);
			}
		}
		UpdateValue();
    }

	public void UpdateValue()
    {
		// Refreshed from the inventory before the slots redraw.
		currentArmourProgress = inventorySystem.currentArmourProgress;
		for (int i = 0; i < armourData.Count; i++)        //Updating all values of the shop
		{
			armourSchematicUI[i].SetValue(i);
		}
	}

	public void HideInfoObject()
	{
		for (int i = 0; i < armourSchematicUI.Count; i++)
		{
			armourSchematicUI[i].HideInfoObject();
			armourSchematicUI[i].MarkSelected(false);
		}
	}

	public void Compare(ArmourSchematics schematics, ArmourProgress progress)
	{
		canShowCompare = true;
		this.compareArmourSchematics = schematics;
		this.compareArmourProgress = progress;
	}

	public void OnClickSchematicsUI(ArmourSchematics schematics, ArmourProgress progress)
	{
		// The earlier Compare choice goes on the left and the tapped armour on the right. Clearing
		// the flag makes the next tap act normally.
		bowComparePop.Show(compareArmourSchematics, compareArmourProgress, schematics, progress);
		canShowCompare = false;
	}

	public void ShowReqUpgradePopUp(AttributeType attributeType,int attributeValue,int charLevel)
	{
		upgradeReqiredPop.Show(attributeType,attributeValue, charLevel);
	}

	public void ShowUpgradePopUp(ArmourSchematicUI armourSchematicUI,ArmourSchematics armourSchematics,ArmourProgress armourProgress)
	{
		armourUpgradePopUp.Show(armourSchematicUI,armourSchematics,armourProgress);
	}

	public void ShowrepairPopUp(Action OnRepair,ItemCost repairCost,int itemIndex,EquipmentType equipmentType)
	{
		repairPopUp.Show(OnRepair,repairCost,itemIndex,equipmentType);
	}

	public void LerpPanel(int currentPanel,bool isShowingInfo)
    {
		StartCoroutine(Lerp(currentPanel, isShowingInfo));
    }

	IEnumerator Lerp(int currentPanel, bool isShowingInfo)
    {
		yield return new WaitForSeconds(0.01f);
		// After a 0.01 s wait, y is set to 175 per panel, so panel 3 puts the content at 525.
		contentRectTransform.anchoredPosition = new Vector2(contentRectTransform.anchoredPosition.x,175*currentPanel);
    }
}
