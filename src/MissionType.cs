/// <summary>
/// Normal comes first so a mission is a plain one unless it says Hodor (the escort mission).
/// </summary>
public enum MissionType
{
    Normal,
    Hodor
}
