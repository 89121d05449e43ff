/// <summary>
/// Saved progress of one mission.
/// </summary>
[System.Serializable]
public class ProgressData
{
    public int noOfDeaths;
}
