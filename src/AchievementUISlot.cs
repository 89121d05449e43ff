/*
 * Colours and labels each step of a multi-step achievement from saved PlayerPrefs values when the
 * slot starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementUISlot : MonoBehaviour
{
    public string m_achievementName;
    public Image[] m_achievementImage;
    public Text[] m_status;
    public Color m_cleared;
    public Color m_active;
    public Color m_locked;
    public int m_subAchievementCount = 3;  //For 3 step achievements. 

    private void Start()
    {
        // Both arrays need at least m_subAchievementCount entries.
        for (int i = 0; i < m_subAchievementCount; i++)
        {
            // The key is m_achievementName plus the step index, so name Hunt with i = 2 reads
            // Hunt2. A 0, also the default for a missing key, makes step 0 Active and every later
            // step Locked; 1 is Active, 2 is Cleared, and any other value leaves the step as it
            // was.
            if (PlayerPrefs.GetInt(m_achievementName + i.ToString(), 0) == 0)
            {
                if (i == 0)
                {
                    m_achievementImage[i].color = m_active;
                    m_status[i].text = "Active";
                }
                else
                {
                    m_achievementImage[i].color = m_locked;
                    m_status[i].text = "Locked";
                }
            }
            else if (PlayerPrefs.GetInt(m_achievementName + i.ToString(), 0) == 1)
            {
                m_achievementImage[i].color = m_active;
                m_status[i].text = "Active";
            }
            else if (PlayerPrefs.GetInt(m_achievementName + i.ToString(), 0) == 2)
            {
                m_achievementImage[i].color = m_cleared;
                m_status[i].text = "Cleared";
            }
        }
    }
}
