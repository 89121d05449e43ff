using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AmouryTutorial : MarketplaceTutorial
{
    public List<Button> buttonsToClick = new List<Button>(); 

    // Start is called before the first frame update
    public void Start()
    {
        AddListener();
    }


    /// <summary>
    /// The manager calls this every frame. An empty list completes the step straight away.
    /// </summary>
    public override void CheckIfHappening()
    {
        if (buttonsToClick.Count == 0)
        {
            MarketplaceTutorialManager.Instance.CompletedTutorial();
                          
            Debug.Log("SetNextTutorial Called" + order);            
        }
    }

    /// <summary>
    /// Indices shift after RemoveAt, so every listener is re-added with its new position. Removing
    /// index 1 of [A,B,C] leaves C at 1.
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
                // Drops every listener code added to the button, not only the ones added here.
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
