/// <summary>
/// One mission. m_waveName is the m_name of the scene's MissionConfiguration that SpawnManager
/// starts; hodorHealth is Hodor's max health in a Hodor mission.
/// </summary>
[System.Serializable]
public class MissionData
{
    public int levelNo;
    public int missionNo;
    public MissionType missionType;
    public string m_waveName;
    public float hodorHealth;
}
