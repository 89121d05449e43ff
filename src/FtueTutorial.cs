using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Completes once every button in buttonsToClick has been clicked, in any order.
/// </summary>
public class FtueTutorial : Tutorial
{
    public List<Button> buttonsToClick = new List<Button>();
    
    // Start is called before the first frame update
    public void Start()
    {
        AddListener();
    }


    public override void CheckIfHappening()
    {
        // The manager polls this every frame. A list that starts empty completes the step at once.
        if (buttonsToClick.Count == 0)
        {
            TutorialManager.Instance.CompletedTutorial();
                          
            Debug.Log("SetNextTutorial Called" + order);            
        }
    }

    /// <summary>
    /// Listeners hold list positions, so all are rebuilt after a removal. Clicking index 0 of three
    /// shifts the old index 2 to 1.
    /// </summary>
    public void TaskOnClick(int indexToRemove)
    {
        RemoveListener();
        buttonsToClick.RemoveAt(indexToRemove);
        buttonsToClick.TrimExcess();
        AddListener();

    }

    public void RemoveListener()
    {
        if (buttonsToClick.Count != 0)
        {
            for (int i = 0; i < buttonsToClick.Count; i++)
            {
                // Also clears the listeners other code added to these buttons.
                buttonsToClick[i].onClick.RemoveAllListeners();
            }
        }
    }

    public void AddListener()
    {
        if (buttonsToClick.Count != 0)
        {
            for (int i = 0; i < buttonsToClick.Count; i++)
            {
                // Stops the closure capturing i by taking a copy of its value
                int closureIndex = i;
                buttonsToClick[closureIndex].onClick.AddListener(() => TaskOnClick(closureIndex));
            }
        }
    }
}
