using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This controls the visuals of the combo text every time a hit is registered.
/// It will bump, change colors, and so on. This uses Animators. A particle system
/// can be enabled on certain values.
/// </summary>
public class HudCounter : MonoBehaviour {

    public Animator m_animator;
    public Text m_text;
    public ParticleSystem[] m_effects;
    public int[] m_effectsTriggerValue;

    /// <summary>
    /// The last instance to run Awake becomes Instance. It stays null until one has.
    /// </summary>
    static HudCounter m_instance;

    [System.Serializable]
    public class ComboAchievement
    {
        public int value;
        public string info;
    }

    [HideInInspector]
    public bool isComboAchieved;

    public Animator comboAchieAnim;

    public Text comboAchieText;

    public ComboAchievement[] comboAchievements;

    public static HudCounter Instance { get { return m_instance; } }
    private void Awake()
    {
        m_instance = this;
        isComboAchieved = false;
    }

    public void Increase(int hitCount)
    {
        m_text.text = "x" + hitCount;
        m_animator.SetTrigger("Increase");

        PlayEffect(hitCount);

        if (comboAchievements != null)
        {

            // Only an exact match triggers, so a counter that skips past a value never shows it.
            // Searching from the end means the later entry wins when two share a value.
            for (int i = comboAchievements.Length-1; i >= 0; i--)
            {
                if (hitCount == comboAchievements[i].value)
                {
					comboAchieText.text = comboAchievements [i].info;
                    comboAchieAnim.SetTrigger("Show");
                    
                    // This flag is cleared only in Awake.
                    isComboAchieved = true;
                    break;
                }
            }
        }
        
    }

    /// <summary>
    /// A decrease plays no effects and checks no achievements.
    /// </summary>
    public void Decrease(int hitCount)
    {
        m_text.text = "x" + hitCount;
        m_animator.SetTrigger("Decrease");
    }

    private void PlayEffect(int hitCount)
    {
        // Every effect whose threshold is at or below the counter plays, on every increase.
        // Thresholds {5,10,20} with counter 12 play effects 0 and 1. m_effects must be at least as
        // long as m_effectsTriggerValue.
        for (int i = m_effectsTriggerValue.Length - 1; i >= 0; i--)
        {
            if (m_effectsTriggerValue[i] <= hitCount)
            {
                m_effects[i].Play();
            }
        }
    }
}
