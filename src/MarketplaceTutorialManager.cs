/*
 * Runs marketplace tutorial steps in order. Start opens step 0 when the level-up flag is set and
 * the completion key is unset. Update polls the current step each frame, and CompletedTutorial
 * undoes that step's UI changes and opens order + 1. When no step has the next order,
 * CompletedAllTutorials clears the flag and saves the key, so Start skips the sequence afterwards.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MarketplaceTutorialManager : MonoBehaviour
{
    int parentUiIndex;

    public Text explanationText;

    public List<MarketplaceTutorial> tutorials = new List<MarketplaceTutorial>();

    private MarketplaceTutorial currentTutorial;

    private static MarketplaceTutorialManager instance;

    public static MarketplaceTutorialManager Instance
    {
        get
        {
            // Found lazily, so tutorials whose Awake runs first still reach the manager; if none
            // exists it stays null and every access logs again.
            if (instance == null)
            {
                instance = FindObjectOfType<MarketplaceTutorialManager>();
            }
            if (instance == null)
            {
                Debug.Log("There is no MarketPlace TutorialManager");
            }

            return instance;
        }
    }

    void Start()
    {
    
        if (GameData.Instance.hasAbhimanyuLevelledUp)
        {
            // GetInt returns 0 for a key never saved, so the sequence runs until
            // CompletedAllTutorials stores 1.
            if (PlayerPrefs.GetInt("IsArmouryTutorialCompleted") == 0)
                SetNextTutorial(0);
        }
            
        CheckIfFirstTime();


    }

    // Update is called once per frame
    void Update()
    {
        if (currentTutorial)
        {
            currentTutorial.CheckIfHappening();
        }
    }

    public void CheckIfFirstTime()
    {
    }

    public void CompletedTutorial()
    {

        for (int i = 0; i < currentTutorial.uiPanel.Length; i++)            
            currentTutorial.uiPanel[i].SetActive(false);


        if (currentTutorial.buttonsToDisable != null)
        {

            for (int i = 0; i < currentTutorial.buttonsToDisable.Length; i++)
                currentTutorial.buttonsToDisable[i].enabled = true;
        }

        // Restores the sibling position saved in SetNextTutorial, undoing the move to the end of
        // the list.
        currentTutorial.parentUIObject.transform.SetSiblingIndex(parentUiIndex);
        SetNextTutorial(currentTutorial.order + 1);

        Debug.Log("Tutorial Completed");
    }

    public void SetNextTutorial(int currentOrder)
    {
        currentTutorial = GetTutorialByOrder(currentOrder);

        // Unity's null check; a gap in orders, e.g. order 3 after steps 0 to 2, ends the whole
        // sequence.
        if (currentTutorial == false)
        {
            CompletedAllTutorials();
            return;
        }

        for (int i = 0; i < currentTutorial.uiPanel.Length; i++)
            currentTutorial.uiPanel[i].SetActive(true);


        if (currentTutorial.buttonsToDisable != null)
        {
            
            for (int i = 0; i < currentTutorial.buttonsToDisable.Length; i++)
                currentTutorial.buttonsToDisable[i].enabled = false;
        }

        // Saved before moving so CompletedTutorial can restore it; as last sibling the panel draws
        // above the others.
        parentUiIndex = currentTutorial.parentUIObject.transform.GetSiblingIndex();

        currentTutorial.parentUIObject.transform.SetAsLastSibling();
        Debug.Log("Current Tutorial is " + currentTutorial.order + currentTutorial.explanation);

        explanationText.text = currentTutorial.explanation;
    }

    public void CompletedAllTutorials()
    {
        explanationText.text = "You have completed all the tutorials";
        GameData.Instance.hasAbhimanyuLevelledUp = false;
        PlayerPrefs.SetInt("IsArmouryTutorialCompleted", 1);

    }

    public MarketplaceTutorial GetTutorialByOrder(int order)
    {
        for (int i = 0; i < tutorials.Count; i++)
        {
            // If two steps share an order, the earlier-registered one wins.
            if (tutorials[i].order == order)
            {
                return tutorials[i];
            }
        }
        return null;
    }
}
