using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-game HUD and singleton. It shows the hero's health and armour bars, refreshed each time
/// he takes damage. The last HudGame to wake becomes Instance.
/// </summary>
public class HudGame : MonoBehaviour
{
    public static HudGame Instance { get; private set; }

    public bool m_showTutorial;

    public Slider m_healthBar;
    public Slider m_armourBar;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Bars take the hero's ratios, 0 to 1. A bar that is not assigned is skipped.
    /// </summary>
    public void AbhimanyuTookDamage()
    {
        if(m_healthBar != null)
            m_healthBar.value = Abhimanyu.Instance.m_healthRatio;

        if(m_armourBar != null)
            m_armourBar.value = Abhimanyu.Instance.armourRatio;
    }
}
