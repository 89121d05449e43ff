/*
 * State machine for the escorted payload. Awake gathers its agent, obstacle and Hodor and
 * subscribes to Hodor's hits. MoveTo stores a checkpoint and enters Move. A hit stops the agent
 * for hurtTime seconds; otherwise Update checks every checkForEnemyNearTimeGap seconds for the
 * nearest enemy and halts while one is within closestDistance, resuming at speed 1 otherwise.
 */
using UnityEngine;
using BrileRex;
using UnityEngine.AI;

public class Payload : StateMachine
{
    public string m_defaultState;
    public Animator animator;
    [HideInInspector] public NavMeshAgent agent;
    [HideInInspector] public NavMeshObstacle navMeshObstacle;
    public Hodor hodor;
    [HideInInspector] public PayLoadCheckPoint moveTargetCheckPoint;

    public float hurtTime = 1.0f;
    private float currentHurtTime;
    private bool isHurt;
    public int painCount;
    
    public float checkForEnemyNearTimeGap = 1.0f;
    public float currentTimeGap;
    public float closestDistance = 4.0f;

	public override void RequestState(string name) {
		base.RequestState(name);
	}

	protected override void Awake()
	{
		base.Awake();
		agent = GetComponent<NavMeshAgent>();
        navMeshObstacle = GetComponent<NavMeshObstacle>();
        hodor = GetComponent<Hodor>();
        // Every hit Hodor takes calls OnGetDamage, which pauses movement.
        hodor.OnGetHit += OnGetDamage;
        agent.speed = 1.0f;
	}

    public void OnGetDamage()
    {
        agent.speed = 0;
        animator.SetFloat("Speed", 0);

        ++painCount;
        // The Hurt animation plays on the 3rd, 6th, 9th and every later third hit.
        if (painCount % 3 == 0)
        {
            animator.SetTrigger("Hurt");
        }

        isHurt = true;
        // A new hit restarts the hurt timer, so repeated hits keep the payload stopped.
        currentHurtTime = 0;
    }

    public void MoveTo(PayLoadCheckPoint checkPoint)
    {
        moveTargetCheckPoint = checkPoint;
        RequestState("Move");
    }

    protected override void Start()
	{
		base.Start();
		// An empty default state leaves the machine without a state until one is requested. A state
		// requested before Start (a MoveTo from the mission's start) is kept.
		if (m_defaultState != string.Empty && m_requestedState == null)
		{
			RequestState(m_defaultState);
		}
	}

	public virtual void OnAnimatorMove()
	{
		if (m_currentState != null)
		{
			((PLState)m_currentState).AnimatorMove(animator.deltaPosition, animator.deltaRotation);

		}
	}

	protected override void Update()
	{
		base.Update();

        if (isHurt)
        {
            currentHurtTime += Time.deltaTime;
            if (currentHurtTime >= hurtTime)
            {
                agent.speed = 1;
                // Speed is written only while the agent is enabled, so states with the agent off
                // keep Speed at 0.
                if (agent.enabled)
                    animator.SetFloat("Speed", agent.speed);
                isHurt = false;
                currentHurtTime = 0;
            }
        }
        else
        {
            currentTimeGap += Time.deltaTime;
            if (currentTimeGap >= checkForEnemyNearTimeGap)
            {
                currentTimeGap = 0;
                // This requires SpawnManager.Instance to exist.
                Enemy enemy = SpawnManager.Instance.GetClosestEnemy(global::SpawnPoint.HittableType.AnyWeapon, transform);
                // Infinity when no enemy is found, so the comparison below fails and the payload
                // moves.
                var sqrMagnitude = float.PositiveInfinity;
                if (enemy != null)
                {
                    sqrMagnitude = (transform.position - enemy.m_transform.position).sqrMagnitude;
                }
                // Compared squared: the default closestDistance of 4 halts the payload within 16
                // squared units.
                if (sqrMagnitude < closestDistance * closestDistance)
                {
                    agent.speed = 0;
                    animator.SetFloat("Speed", 0);
                }
                else
                {
                    agent.speed = 1;
                    if (agent.enabled)
                        animator.SetFloat("Speed", agent.speed);
                }
            }
        }
    }
}
