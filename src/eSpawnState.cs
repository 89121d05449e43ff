/// <summary>
/// Steps of a sub-wave's spawn cycle. SpawnBeforeEvents comes first so a new sub-wave starts there.
/// </summary>
public enum eSpawnState
{
    SpawnBeforeEvents,
    SpawnWait,
    Spawn,
    SpawnAfterEvents
}
