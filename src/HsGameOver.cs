using BrileRex;
using UnityEngine;

/// <summary>
/// The HUD's "GameOver" state. m_endMissionAfter seconds after it is entered it ends the mission
/// once: SpawnManager.OnGameOver deactivates the enemies and stops the hero and the missions. The
/// wait lets the hero, who asks for Death in the same frame as GameOver, enter Death before he is
/// stopped. Requests of GameOver while it is current are ignored.
/// </summary>
public class HsGameOver : State
{
    public float m_endMissionAfter = 2f;

    private bool m_missionEnded;

    public override void OnEnter()
    {
        base.OnEnter();
        m_missionEnded = false;
    }

    public override void DoUpdate()
    {
        base.DoUpdate();

        if(m_missionEnded || m_stateMachine.m_stateTime < m_endMissionAfter)
            return;

        m_missionEnded = true;
        // HudManager outlives the mission scenes, so there may be no SpawnManager.
        if(SpawnManager.Instance != null)
            SpawnManager.Instance.OnGameOver();
    }
}
