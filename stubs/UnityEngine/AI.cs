// Stand-in for UnityEngine.AI (navigation). There is no baked NavMesh: every point is on it, and an
// agent walks a straight line to its destination at its speed, facing where it goes.
namespace UnityEngine.AI
{
    public struct NavMeshHit { }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        /// <summary>Every point is on the mesh: always found (the game reads no hit details).</summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = default;
            return true;
        }
    }

    public class NavMeshObstacle : Behaviour { }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        Vector3 m_destination;
        bool m_hasPath;
        float m_remaining;

        public bool SetDestination(Vector3 target)
        {
            m_destination = target;
            m_hasPath = true;
            m_remaining = (target - transform.position).magnitude;
            return true;
        }

        /// <summary>Straight-line distance left to the destination as of the agent's last step
        /// (exactly stoppingDistance once arrived; 0 with no destination).</summary>
        public float remainingDistance { get { return m_remaining; } }

        /// <summary>Always false: the straight-line path is ready as soon as SetDestination returns.</summary>
        public bool pathPending { get { return false; } }

        /// <summary>Each frame after Update: enabled agents on active objects step toward their destination.</summary>
        internal static void HostUpdate(float dt)
        {
            foreach (NavMeshAgent a in Object.FindObjectsOfType<NavMeshAgent>())
                if (a.enabled) a.Step(dt);
        }

        void Step(float dt)
        {
            if (!m_hasPath) return;
            Vector3 to = m_destination - transform.position;
            float dist = to.magnitude;
            if (dist <= stoppingDistance) { m_remaining = dist; return; }
            Vector3 dir = to / dist;
            bool arrives = speed * dt >= dist - stoppingDistance;
            transform.position += dir * (arrives ? dist - stoppingDistance : speed * dt);
            m_remaining = arrives ? stoppingDistance : dist - speed * dt;
            Vector3 flat = new Vector3(dir.x, 0f, dir.z);
            if (flat.sqrMagnitude > 1e-6f) transform.rotation = Quaternion.LookRotation(flat);
        }
    }
}
