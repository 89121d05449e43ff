/*
 * Describes one marketplace tutorial step; each instance adds itself to the manager's list in
 * Awake, and subclasses override CheckIfHappening to report completion.
 */
using UnityEngine;
using UnityEngine.UI;

public class MarketplaceTutorial : MonoBehaviour
{

    public int order;

    public GameObject[] uiPanel;

    public GameObject parentUIObject;

    public Button[] buttonsToDisable;

    public string explanation;

    public void Awake()
    {
        MarketplaceTutorialManager.Instance.tutorials.Add(this);
    }


    public virtual void CheckIfHappening()
    {
    }
}
