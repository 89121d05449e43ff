using BrileRex;
using UnityEngine;

/// <summary>
/// The HUD's state machine and singleton. Its states are the HUD's screens, requested by name
/// ("GameOver"). While m_paused is set the hero does not update. The last HudManager to wake
/// becomes Instance.
/// </summary>
public class HudManager : StateMachine
{
    public static HudManager Instance { get; private set; }

    public bool m_paused;

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
    }
}
