/*
 * Runs the bow list screen: each time it is enabled it reloads bow tables and progress from the
 * inventory, binds each row by index and shows the active bow in the detail panel. Rows call back
 * into it to open the upgrade, requirement, repair and compare pop-ups and to scroll the list.
 * Comparing takes two steps: Compare stores the first bow and arms canShowCompare, and the next
 * row click goes through OnClickSchematicsUI, which opens the pop-up and disarms it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BowManager : MonoBehaviour
{
    /// <summary>
    /// These lists are public, but OnEnable replaces them with the inventory's lists.
    /// </summary>
    public List<BowSchematics> bowData;
    public List<BowProgress> bowProgress;
    [HideInInspector]
    public BowProgress currentBowProgress;

    public RectTransform contentRectTransform;
    public List<BowSchematicsUI> bowSchematicsUI;
    public BowUI bowUI;
    InventorySystem inventorySystem;
    public UpgradeReqiredPopUp upgradeReqiredPop;
    public BowUpgradePopUp bowUpgradePopUp;
    private int currentSelectedPanel;
    private bool lerpPanel;

    BowSchematics compareBowSchematics;
    BowProgress compareBowProgress;
    public Scrollbar scrollbar;
    public BowComparePopUp bowComparePop;
    public RepairPopUp repairPopUp;
    [HideInInspector]
    public bool canShowCompare;

    /// <summary>
    /// Row i is bound to data entry i and progress entry i, so bowSchematicsUI needs at least as
    /// many entries as bowData, in matching order. Clearing canShowCompare drops a compare left
    /// pending from the last visit.
    /// </summary>
    public void OnEnable()
    {
        scrollbar.value = 1;
        inventorySystem = GameData.Instance.inventorySystem;
        bowProgress = inventorySystem.bowProgress;
        bowData = inventorySystem.bowsData;
        canShowCompare = false;

        for (int i = 0; i < bowData.Count; i++)
        {
            bowSchematicsUI[i].bowManager = this;
            bowSchematicsUI[i].bowSchematics = bowData[i];
            bowSchematicsUI[i].bowProgress = bowProgress[i];

            if (!(bowProgress[i].isCurrentActive))
            {
                bowSchematicsUI[i].MarkSelected(false);
            }
            else
            {
                bowUI.bowProgress = bowProgress[i];
                bowUI.bowSchematics = bowData[i];
                bowUI.SetValue();
                bowSchematicsUI[i].MarkSelected(true);
            }
        }

        // Runs after binding so each row has its data before it redraws.
        UpdateValue();
    }

    public void UpdateValue()
    {
        currentBowProgress = inventorySystem.currentBowProgress;
        for (int i = 0; i < bowData.Count; i++)
        {
            bowSchematicsUI[i].SetValue(i);
        }
    }

    public void HideInfoObject()
    {
        // Loops over every row object and clears both info and selection.
        for (int i = 0; i < bowSchematicsUI.Count; i++)
        {
            bowSchematicsUI[i].HideInfoObject();
            bowSchematicsUI[i].MarkSelected(false);
        }
    }

    public void Compare(BowSchematics schematics, BowProgress progress)
    {
        canShowCompare = true;
        compareBowSchematics = schematics;
        compareBowProgress = progress;
    }

    public void OnClickSchematicsUI(BowSchematics schematics, BowProgress progress)
    {
        // The bow stored by Compare fills the first column and the clicked bow the second.
        bowComparePop.Show(compareBowSchematics, compareBowProgress, schematics, progress);
        canShowCompare = false;
    }

    public void ShowReqUpgradePopUp(AttributeType attributeType, int attributeValue, int charLevel)
    {
        upgradeReqiredPop.Show(attributeType, attributeValue, charLevel);
    }

    public void ShowUpgradePopUp(BowSchematicsUI bowSchematicsUI, BowSchematics bowSchematics, BowProgress bowProgress)
    {
        bowUpgradePopUp.Show(bowSchematicsUI, bowSchematics, bowProgress);
    }

    /// <summary>
    /// Passes the repair callback, cost, item index and equipment type through unchanged.
    /// </summary>
    public void ShowRepairPopUp(System.Action OnRepair, ItemCost repairCost, int itemIndex, EquipmentType equipmentType)
    {
        repairPopUp.Show(OnRepair, repairCost, itemIndex, equipmentType);
    }

    public void LerpPanel(int currentPanel, bool isShowingInfo)
    {
        StartCoroutine(Lerp(currentPanel, isShowingInfo));
    }

    /// <summary>
    /// The position is set after a 0.01 second wait, not in the click's frame. Example: panel 2
    /// moves the content to y 350.
    /// </summary>
    IEnumerator Lerp(int currentPanel, bool isShowingInfo)
    {
        yield return new WaitForSeconds(0.01f);
        contentRectTransform.anchoredPosition = new Vector2(contentRectTransform.anchoredPosition.x, (currentPanel * 175));
    }
}
