/*
 * Runs the arrow list screen: each time it is enabled it reloads the arrow tables and progress
 * from the inventory, binds each row by index and shows the active arrow in the detail panel. Rows
 * call back into it to open the upgrade, requirement and compare pop-ups and to scroll the list.
 * Comparing is a two-step exchange: Compare stores the first arrow and arms canShowCompare, and
 * the next row click goes through OnClickSchematicsUI, which opens the pop-up and disarms it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ArrowManager : MonoBehaviour
{
    [HideInInspector]
    public List<ArrowSchematics> arrowsData;
    [HideInInspector]
    public List<ArrowProgress> arrowProgress;
    [HideInInspector]
    public ArrowProgress currentArrowProgress;

    public RectTransform contentRectTransform;
    public List<ArrowSchematicsUI> arrowSchematicsUI;
    public ArrowUI arrowUI;
    InventorySystem inventorySystem;
    public UpgradeReqiredPopUp upgradeReqiredPop;
    public ArrowUpgradePopUp arrowUpgradePopUp;
    public Scrollbar scrollbar;

    ArrowSchematics compareArrowSchematics;
    ArrowProgress compareArrowProgress;
    public ArrowComparePopUp bowComparePop;
    [HideInInspector]
    public bool canShowCompare;

    /// <summary>
    /// Row i is bound to data entry i and progress entry i, so arrowSchematicsUI needs at least as
    /// many entries as arrowsData, in the same order. Clearing canShowCompare drops a compare left
    /// pending when the screen was last closed.
    /// </summary>
    public void OnEnable()
    {
        scrollbar.value = 1;
        inventorySystem = GameData.Instance.inventorySystem;
        arrowProgress = inventorySystem.arrowsProgress;
        arrowsData = inventorySystem.arrowsData;
        canShowCompare = false;

        for (int i = 0; i < arrowsData.Count; i++)
        {
            arrowSchematicsUI[i].arrowManager = this;
            arrowSchematicsUI[i].arrowSchematics = arrowsData[i];
            arrowSchematicsUI[i].arrowProgress = arrowProgress[i];

            if (!(arrowProgress[i].isCurrentActive))
            {
                arrowSchematicsUI[i].MarkSelected(false);
            }
            else
            {
                arrowUI.arrowProgress = arrowProgress[i];
                arrowUI.arrowSchematics = arrowsData[i];
                arrowUI.SetValue();
                arrowSchematicsUI[i].MarkSelected(true);
            }
        }
        // Runs after the binding loop so each row already has its data when SetValue reads it.
        UpdateValue();
    }

    public void UpdateValue()
    {
        // Caches the equipped arrow's progress before the rows redraw.
        currentArrowProgress = inventorySystem.currentArrowProgress;
        for (int i = 0; i < arrowsData.Count; i++)
        {
            arrowSchematicsUI[i].SetValue(i);
        }
    }

    public void HideInfoObject()
    {
        // Loops over every row object, including any beyond the data count, and clears both info
        // and selection.
        for (int i = 0; i < arrowSchematicsUI.Count; i++)
        {
            arrowSchematicsUI[i].HideInfoObject();
            arrowSchematicsUI[i].MarkSelected(false);
        }
    }

    public void Compare(ArrowSchematics schematics, ArrowProgress progress)
    {
        canShowCompare = true;
        compareArrowSchematics = schematics;
        compareArrowProgress = progress;
    }

    /// <summary>
    /// The arrow stored by Compare goes in the first column and the clicked arrow in the second.
    /// </summary>
    public void OnClickSchematicsUI(ArrowSchematics schematics, ArrowProgress progress)
    {
        bowComparePop.Show(compareArrowSchematics, compareArrowProgress, schematics, progress);
        canShowCompare = false;
    }

    public void ShowUpgradePopUp(ArrowSchematicsUI arrowSchematicsUI, ArrowSchematics arrowSchematics, ArrowProgress arrowProgress)
    {
        arrowUpgradePopUp.Show(arrowSchematicsUI, arrowSchematics, arrowProgress);
    }

    public void ShowReqUpgradePopUp(AttributeType attributeType, int attributeValue, int charLevel)
    {
        upgradeReqiredPop.Show(attributeType, attributeValue, charLevel);
    }

    public void LerpPanel(int currentPanel,bool isShowingInfo)
    {
        StartCoroutine(Lerp(currentPanel, isShowingInfo));
    }

    /// <summary>
    /// The new position is applied after a 0.01 second wait, not in the frame of the click.
    /// Example: panel 3 sets y to 525; 175 matches the expanded row height used in
    /// ArrowSchematicsUI.
    /// </summary>
    IEnumerator Lerp(int currentPanel, bool isShowingInfo)
    {
        yield return new WaitForSeconds(0.01f);
        contentRectTransform.anchoredPosition = new Vector2(contentRectTransform.anchoredPosition.x, (currentPanel * 175));
    }

}
