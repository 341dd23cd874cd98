// Stand-in for the Unity engine (UnityEngine.NavMeshAgent): no navigation mesh, the agent arrives at once.
namespace UnityEngine
{
    public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }

    public class NavMeshAgent : Behaviour
    {
        public float stoppingDistance;
        public bool updatePosition = true;
        public bool isStopped;
        Vector3 m_Destination;
        [System.NonSerialized] bool m_HasPath;

        public bool pathPending { get { return false; } }

        public float remainingDistance
        {
            get { return m_HasPath ? Vector3.Distance(transform.position, m_Destination) : 0f; }
        }

        public NavMeshPathStatus pathStatus { get { return NavMeshPathStatus.PathComplete; } }

        // The agent is put at the target at once (when enabled on an active object, as the engine
        // asks), or when resumed if it is stopped.
        public bool SetDestination(Vector3 target)
        {
            if (!enabled || !gameObject.activeInHierarchy) return false;
            m_Destination = target;
            m_HasPath = true;
            Arrive();
            return true;
        }

        void Arrive()
        {
            if (!m_HasPath || isStopped) return;
            if (updatePosition) transform.position = m_Destination;
            m_HasPath = false;
        }
    }
}
