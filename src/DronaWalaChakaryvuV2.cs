/*
 * Keeps only the start step of the ring encounter. Play fires m_onStartActions and sets m_started,
 * either when called directly or one second after Start if m_playOnStart is set. FixedUpdate and
 * Update check m_started and do nothing else.
 */
using UnityEngine;
using UnityEngine.Events;

public class DronaWalaChakaryvuV2 : MonoBehaviour
{
    public Transform m_centerPivot;
    public UnityEvent m_onStartActions;
    public UnityEvent m_onChakravyuhaBreakActions;
    public Enemy m_drona;
    public bool m_playOnStart;
    private bool m_started;
    public float m_TimerDelta = 1f;

    void Awake()
    {
    }

    void Start()
    {
        if (m_playOnStart)
        {
            Invoke("Play", 1f);
        }
    }


    public void Play()
    {
        m_onStartActions.Invoke();

        m_started = true;
    }

    private void FixedUpdate()
    {
        if (!m_started)
        {
            return;
        }

    }

    void Update()
    {
        if (!m_started)
        {
            return;
        }

    }
}
