/*
 * Base for a tutorial step with one UI panel; Awake adds it to TutorialManager's tutorials list.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{
    public int order;

    public GameObject uiPanel;

    public GameObject parentUIObject;

    public string explanation;

    public void Awake()
    {
        TutorialManager.Instance.tutorials.Add(this);
    }

    public virtual void CheckIfHappening()
    {
    }
}
