using BrileRex;
using UnityEngine;

/// <summary>
/// The HUD's "GameOver" state. On its first update after it is entered it ends the mission once:
/// SpawnManager.OnGameOver deactivates the enemies and stops the hero and the missions. Waiting for
/// the update lets the hero, who asks for Death in the same frame as GameOver, enter Death before
/// he is stopped. Requests of GameOver while it is current are ignored.
/// </summary>
public class HsGameOver : State
{
    private bool m_missionEnded;

    public override void OnEnter()
    {
        base.OnEnter();
        m_missionEnded = false;
    }

    public override void DoUpdate()
    {
        base.DoUpdate();

        if(m_missionEnded)
            return;

        m_missionEnded = true;
        // HudManager outlives the mission scenes, so there may be no SpawnManager.
        if(SpawnManager.Instance != null)
            SpawnManager.Instance.OnGameOver();
    }
}
