/*
 * Ledge hang. Entry makes the body kinematic, starts the hang animation, forces Melee and works
 * out a snap point and facing from the ledge trigger. Each frame the pivot eases onto that point
 * and the hero turns toward the facing. After a short input lock, forward input climbs to
 * LedgeGetUp and Jump leaves to LedgeJump.
 */
using CnControls;
using UnityEngine;

using StrayTech;

public class AsLedgeGrab : AsState
{
    public Transform m_ledgeGrabPivot;

    public float m_snapMoveLerp = 6;
    public float m_snapRotateLerp = 6;

    public float m_diableInputFor = 0.25f;

    public AudioClip m_ledgeGrabSound;

    Collider m_trigger;

    Transform m_edgePointA;
    Transform m_edgePointB;

    Vector3 m_snapPosition;
    Vector3 m_snapDirection;
    Quaternion m_snapRotation;

    float m_inputTimer;

    public override void OnEnter()
    {
        base.OnEnter();
        
        MundoSound.Play(m_ledgeGrabSound, 1f, m_transform);

        m_inputTimer = m_diableInputFor;
        // The body is kinematic and unconstrained while hanging. AsLedgeGetUp.OnExit restores
        // both, and so does a ledge jump.
        m_rigidbody.isKinematic = true;
        m_rigidbody.constraints = RigidbodyConstraints.None;

        m_animator.SetTrigger("FallOfEdge");
        m_animator.SetBool("ImLivingOnEdge", true);

        m_abhimanyu.m_weaponManager.RequestState("Melee");

        //Calculate snaps
        m_trigger = m_abhimanyu.m_triggerHit;
        // Entries 0 and 1 of the trigger's children mark the ledge ends, and the first end's first
        // child sets the facing, so the trigger must be built that way.
        var children = m_trigger.gameObject.GetAllChildren();
        m_edgePointA = children[0].transform;
        m_edgePointB = children[1].transform;
       
        m_snapPosition = SimpleMaths.ProjectPointOnLineSegment(m_edgePointA.position, m_edgePointB.position, m_transform.position);
        m_snapDirection = (m_edgePointA.gameObject.GetFirstChild().transform.position - m_edgePointA.position).normalized;
        m_snapRotation = Quaternion.LookRotation(m_snapDirection);

        m_abhimanyu.m_ledgeGrabDirection = m_snapDirection;
        m_abhimanyu.MoveDebugSphere(m_snapPosition);
    }

    public override void DoUpdate()
    {
        base.DoUpdate();

        m_rigidbody.velocity = Vector3.zero;
        // The target is offset by the pivot's distance from the root so the pivot, not the root,
        // lands on the snap point: a pivot 1.8 above the root puts the root 1.8 below the ledge.
        Vector3 snapTarPos = m_snapPosition + (m_transform.position - m_ledgeGrabPivot.position);
        m_transform.position = Vector3.Lerp(m_transform.position, snapTarPos, m_snapMoveLerp * Time.deltaTime);
        m_transform.rotation = Quaternion.Lerp(m_transform.rotation, m_snapRotation, m_snapRotateLerp * Time.deltaTime);

        m_inputTimer -= Time.deltaTime;

        if(m_inputTimer <= 0)
        {
            // Climb and jump are checked separately, so both can be requested in the same frame.
            if(m_abhimanyu.m_inputDirection.z > 0.9f)
            {
                m_stateMachine.RequestState("LedgeGetUp");
            }  
            

            if(CnInputManager.GetButtonDown("Jump") || Input.GetKeyDown(KeyCode.Space))
            {
                m_rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
                m_rigidbody.isKinematic = false;
                m_stateMachine.RequestState("LedgeJump");
            }
        }
    }

    public override void OnExit()
    {
        base.OnExit();
    }

}
