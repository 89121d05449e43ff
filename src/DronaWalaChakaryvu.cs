/*
 * Runs a ring encounter. Play spawns archers on an arc around m_centerPivot facing Abhimanyu's
 * side, and mud soldiers on a ring parented to m_msPivot, which FixedUpdate spins. Update handles
 * at most one dead archer per frame and re-spreads the survivors. When the last archer falls, it
 * fires m_onChakravyuhaBreakActions and kills every remaining mud soldier. Otherwise archers get
 * new spots every m_updatePositionInterval seconds unless one of them is in its Ranged state. Dead
 * mud soldiers are unparented and destroyed, one per frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class DronaWalaChakaryvu : MonoBehaviour
{
    [Range(6, 25)]
    public int m_noOfArchers = 8;
    public Transform m_centerPivot;
    public UnityEvent m_onStartActions;
    public UnityEvent m_onChakravyuhaBreakActions;
    public UnityEvent m_onAllMudSoldiersDestroyed;
    public Enemy m_drona;
    public GameObject m_archerPrefab;
    public float m_distanceFromCenter;
    /// <summary>
    /// Angle in degrees between neighbouring archers, used as a Y Euler rotation.
    /// </summary>
    public float m_gapBetweenArchers;
    public List<Enemy> m_archers;
    public float m_updatePositionInterval = 9f;
    private float m_repositionTimer;

    public Transform m_msPivot;
    public float m_msPivotRotateRate = 3f;
    public GameObject m_mudSoldierPrefab;
    public float m_distanceFromCenterMS;
    public float m_gapBetweenMS;
    [Range(6, 25)]
    public int m_noOfMudSoldiers = 8;
    public List<Enemy> m_mudSoldiers;
    public bool m_playOnStart;


    public float m_TimerDelta = 1f;

    private bool m_started;

    void Awake()
    {
        // Lets the Add calls in Play work when the list was not serialized.
        if (m_archers == null)
        {
            m_archers = new List<Enemy>();
        }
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

        for (int i = 0; i < m_noOfArchers; i++)
        {
            GameObject go = Instantiate(m_archerPrefab);
            go.SetActive(true);

            Enemy archer = go.GetComponent<Enemy>();

            m_archers.Add(archer);
        }

        // The true argument snaps archers straight to their spots instead of sending GoTo
        // requests.
        UpdateArcherPositions(true);


        {   // mud soliders
            Vector3 abhiPos = Abhimanyu.Instance.m_transform.position;
            Vector3 direction = abhiPos - m_centerPivot.position;
            direction.Normalize();
            // The mud soldier ring starts on the direction toward Abhimanyu, at a distance of
            // m_distanceFromCenterMS from the center.
            direction *= m_distanceFromCenterMS;

            for (int i = 0; i < m_noOfMudSoldiers; i++)
            {
                GameObject go = Instantiate(m_mudSoldierPrefab);
                go.SetActive(true);
                go.transform.parent = m_msPivot;

                Enemy mudSoldier = go.GetComponent<Enemy>();
                LSMudSoldierMover lsMudSoldier = go.GetComponent<LSMudSoldierMover>();
                // Staggers the soldiers' timers by m_TimerDelta * i, which gives 0, 1, 2 and so on
                // with the default.
                lsMudSoldier.m_timer += m_TimerDelta * i;


                // Soldier i sits i * m_gapBetweenMS degrees around the pivot. With 8 soldiers and
                // a 45 degree gap, they close a full circle.
                Quaternion rotation = Quaternion.Euler(0, i * m_gapBetweenMS, 0);
                Vector3 position = m_centerPivot.position + rotation * direction;
                mudSoldier.transform.position = position;
                // Faces outward along the radius, away from the center.
                go.transform.LookAt(position + rotation * direction);

                m_mudSoldiers.Add(mudSoldier);
            }
        }

        m_started = true;
    }

    void UpdateArcherPositions(bool moveDirectly)
    {
        // Every call restarts the reposition countdown, including the calls made after a death.
        m_repositionTimer = m_updatePositionInterval;
        Vector3 abhiPos = Abhimanyu.Instance.m_transform.position;

        Vector3 direction = abhiPos - m_centerPivot.position;
        direction.Normalize();
        direction *= m_distanceFromCenter;


        // Half the arc's span, used to center it on Abhimanyu's direction. With 8 archers and a 10
        // degree gap the offset is 40, so the angles run -40, -30 and so on up to 30.
        float offset = m_archers.Count / 2f * m_gapBetweenArchers;
        for (int i = 0; i < m_archers.Count; i++)
        {
			Quaternion rotation = Quaternion.Euler(0, -offset + i * m_gapBetweenArchers, 0);
            Vector3 position = m_centerPivot.position + rotation * direction;

            if (moveDirectly)
            {
                m_archers[i].m_transform.position = position;
            }
            else 
            {
                // The goal point is set before GoTo is requested, so the new target is already in
                // place.
                m_archers[i].m_goToPoint = position;
                m_archers[i].RequestState("GoTo");
            }
        }
    }

    private void FixedUpdate()
    {
        if (!m_started)
        {
            return;
        }

        // Turns about the pivot's local up axis at m_msPivotRotateRate degrees per second and
        // carries the parented mud soldiers along.
        m_msPivot.Rotate(Vector3.up, m_msPivotRotateRate*Time.fixedDeltaTime);
    }

    void Update()
    {
        if (!m_started)
        {
            return;
        }

        bool anyArcherDied = false;
        for (int i = 0; i < m_archers.Count; i++)
        {
            Enemy archer = m_archers[i];
            if (archer.IsDead())
            {
                // Removing and then breaking keeps the loop from skipping an entry, and only one
                // death is handled per frame.
                m_archers.Remove(archer);
                anyArcherDied = true;

                // With the last archer gone, the ring breaks: every mud soldier is force-killed
                // and destroyed 3 s later.
                if (m_archers.Count < 1)
                {
                    m_onChakravyuhaBreakActions.Invoke();

                    if (m_mudSoldiers.Count > 0)
                    {
                        for (int j = 0; j < m_mudSoldiers.Count; j++)
                        {
                            m_mudSoldiers[j].ForceKill();
                            Destroy(m_mudSoldiers[j].gameObject, 3f);
                        }

                        m_mudSoldiers.Clear();

                        m_onAllMudSoldiersDestroyed.Invoke();

                    }

                }

                break;
            }
        }


        if (anyArcherDied)
        {
            // Survivors re-spread over a smaller arc. Returning skips this frame's countdown and
            // mud soldier checks.
            UpdateArcherPositions(false);

            return;
        }

        bool inPosition = true;
        m_repositionTimer -= Time.deltaTime;
        // Any archer in its Ranged state holds off repositioning even after the timer expires. The
        // timer keeps falling below zero, and the move happens on the first frame when no archer
        // is Ranged.
        for (int i = 0; i < m_archers.Count; i++)
        {
            if (m_archers[i].m_currentState != null)
            {
                if (m_archers[i].m_currentState.name == "Ranged")
                {
                    inPosition = false;
                    break;
                }
            }
        }


        for (int i = 0; i < m_mudSoldiers.Count; i++)
        {
            Enemy ms = m_mudSoldiers[i];
            if (ms.IsDead())
            {
                // Unparenting stops the spinning pivot from carrying the corpse during the 3 s
                // before it is destroyed.
                ms.m_transform.parent = null;
                Destroy(m_mudSoldiers[i].gameObject, 3f);
                m_mudSoldiers.Remove(m_mudSoldiers[i]);

                if (m_mudSoldiers.Count < 1)
                {
                    m_onAllMudSoldiersDestroyed.Invoke();
                }

                break;
            }
        }


        if (inPosition && m_repositionTimer <= 0f)
        {
            UpdateArcherPositions(false);
        }
    }
}
