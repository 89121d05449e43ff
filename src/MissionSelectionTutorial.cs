/*
 * Marks a tutorial step done when its buttonsToClick list is empty, reporting to TutorialManager
 * whenever CheckIfHappening runs in that state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MissionSelectionTutorial : Tutorial
{
    public List<Button> buttonsToClick = new List<Button>(); 

    // Start is called before the first frame update
    public void Start()
    {
    }


    public override void CheckIfHappening()
    {
        if (buttonsToClick.Count == 0)
        {
            TutorialManager.Instance.CompletedTutorial();
        }
    }
}
