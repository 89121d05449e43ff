using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the first-play steps (Tutorial) one at a time by order, from 0, until they are completed
/// once: the completion is saved like the armoury tutorial's. Each step has one uiPanel.
/// </summary>
public class TutorialManager : MonoBehaviour
{
    int parentUiIndex;

    public Text explanationText;

    public List<Tutorial> tutorials = new List<Tutorial>();

    private Tutorial currentTutorial;

    private static TutorialManager instance;

    /// <summary>
    /// Finds the scene instance on first use and caches it, so steps can register from their own
    /// Awake before this one has run. Returns null, after logging, when none exists.
    /// </summary>
    public static TutorialManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<TutorialManager>();
            }
            if (instance == null)
            {
                Debug.Log("There is no TutorialManager");
            }

            return instance;
        }
    }

    void Start()
    {
        // Every step registered in its Awake, so step 0 can be picked here. A saved 1 means an
        // earlier launch completed the steps.
        if (PlayerPrefs.GetInt("IsPlayFtueCompleted") == 1)
            GameData.Instance.isPlayFtueCompleted = true;
        if (!GameData.Instance.isPlayFtueCompleted)
            SetNextTutorial(0);
    }

    // Update is called once per frame
    void Update()
    {
        if (currentTutorial)
        {
            currentTutorial.CheckIfHappening();
        }
    }

    /// <summary>
    /// Hides the step's panel and puts its parent back before moving on to the next order.
    /// </summary>
    public void CompletedTutorial()
    {
        currentTutorial.uiPanel.SetActive(false);

        currentTutorial.parentUIObject.transform.SetSiblingIndex(parentUiIndex);
        SetNextTutorial(currentTutorial.order + 1);

        Debug.Log("Tutorial Completed");
    }

    /// <summary>
    /// A missing order ends the sequence: nothing is current any more, so nothing is polled, and the
    /// steps are kept as completed.
    /// </summary>
    void SetNextTutorial(int currentOrder)
    {
        currentTutorial = GetTutorialByOrder(currentOrder);

        if (currentTutorial == false)
        {
            Debug.Log("All tutorials completed");
            GameData.Instance.isPlayFtueCompleted = true;
            PlayerPrefs.SetInt("IsPlayFtueCompleted", 1);
            return;
        }

        currentTutorial.uiPanel.SetActive(true);

        // Saved so CompletedTutorial can put the parent back in its original place.
        parentUiIndex = currentTutorial.parentUIObject.transform.GetSiblingIndex();

        // The last sibling is drawn on top in a Unity UI canvas.
        currentTutorial.parentUIObject.transform.SetAsLastSibling();

        explanationText.text = currentTutorial.explanation;
    }

    /// <summary>
    /// Returns the first registered match.
    /// </summary>
    Tutorial GetTutorialByOrder(int order)
    {
        for (int i = 0; i < tutorials.Count; i++)
        {
            if (tutorials[i].order == order)
            {
                return tutorials[i];
            }
        }
        return null;
    }
}
