// Stand-in for UnityEngine.AI NavMeshAgent and NavMeshObstacle (Unity engine, not available here): no navigation mesh; the agent moves straight toward its destination at its speed each frame
namespace UnityEngine.AI
{
    // The frame loop calls Update on every enabled Behaviour.
    public sealed class NavMeshAgent : Behaviour
    {
        Vector3 m_Destination;
        bool m_HasPath;
        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float stoppingDistance { get; set; }
        public bool isStopped { get; set; }
        public bool pathPending => false;
        public float remainingDistance { get; private set; }

        public bool SetDestination(Vector3 target)
        {
            m_Destination = target;
            m_HasPath = true;
            remainingDistance = Vector3.Distance(transform.position, target);
            return true;
        }

        public void ResetPath()
        {
            m_HasPath = false;
            remainingDistance = 0f;
        }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            ResetPath();
            return true;
        }

        void Update()
        {
            if (!m_HasPath || isStopped || Time.deltaTime <= 0f)
                return;
            Vector3 pos = transform.position;
            Vector3 next = Vector3.MoveTowards(pos, m_Destination, speed * Time.deltaTime);
            if (Vector3.Distance(next, m_Destination) < stoppingDistance)
                next = m_Destination + (pos - m_Destination).normalized * Mathf.Min(stoppingDistance, Vector3.Distance(pos, m_Destination));
            remainingDistance = Vector3.Distance(next, m_Destination);
            transform.position = next;
            // Turns toward where it walks, at angularSpeed degrees a second.
            Vector3 flat = new Vector3(next.x - pos.x, 0f, next.z - pos.z);
            if (flat.sqrMagnitude > 1E-8f)
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), angularSpeed * Time.deltaTime);
            if (remainingDistance <= stoppingDistance + 1E-4f)
            {
                remainingDistance = Mathf.Min(remainingDistance, stoppingDistance);
                m_HasPath = false;
            }
        }
    }

    public sealed class NavMeshObstacle : Behaviour { }
}
