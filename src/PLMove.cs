/*
 * Drives the payload to its checkpoint with the NavMeshAgent. Entering enables the agent, disables
 * the obstacle and sets the destination. On arrival the state invokes the checkpoint's events and
 * requests m_onExitState; OnExit restores the obstacle.
 */
using UnityEngine;
using UnityEngine.AI;

public class PLMove : PLState
{
	public float m_speed = 2;

	private float m_distance;
	private float m_angle;
	private float m_lastCalculatedAt;
	public int m_moveAnimation = 1;

	protected override void Awake()
	{
		base.Awake();
	}

	// Use this for initialization
	public override void OnEnter()
	{
		base.OnEnter();

            NavMeshHit hit;
            // Only a warning: movement still starts when no NavMesh lies within 6 units.
            bool onNavMesh = NavMesh.SamplePosition(m_transform.position, out hit, 6, NavMesh.AllAreas);
            if (!onNavMesh)
            {
                Debug.LogError(name + " Landoo might not be on Nav Mesh at spawn.");
            }


            payload.agent.enabled = true;
		payload.navMeshObstacle.enabled = false;

            // Payload.Update later sets agent.speed to 0 or 1, replacing this value.
            payload.agent.speed = m_speed;
            payload.agent.SetDestination(
                payload.moveTargetCheckPoint.transform.position
                );
            payload.animator.SetFloat("Speed", 1);

	}

	/// <summary>
	/// Left empty so root motion does not move the payload while the agent steers it.
	/// </summary>
	public override void AnimatorMove(Vector3 deltaPosition, Quaternion deltaRotation)
	{
	}

	public override void DoUpdate()
	{
        base.DoUpdate();
        // Once dead, the payload never reports arrival.
        if (payload.hodor.IsDead())
        {
            return;
        }

        // Arrival means the agent's path is computed and it is within its stoppingDistance of the
        // checkpoint; while the path is pending the remaining distance reads 0.
        if (!payload.agent.pathPending && payload.agent.remainingDistance <= payload.agent.stoppingDistance)
        {
            payload.moveTargetCheckPoint.m_eventsOnReachCheckPoint.Invoke();
            payload.RequestState(m_onExitState);
        }
	}

	public override void OnExit()
	{
		base.OnExit();
		
		payload.agent.enabled = false;
		payload.navMeshObstacle.enabled = true;
		payload.animator.SetFloat("Speed", 0);
	}
}
