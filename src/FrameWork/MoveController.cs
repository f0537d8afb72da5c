using UnityEngine;
using UnityEngine.AI;

namespace FrameWork
{
    /// <summary>
    /// Walks the AI with its NavMeshAgent. Pause and Resume keep the destination; Stop drops it; a new
    /// destination walks again.
    /// </summary>
    public class MoveController
    {
        private NavMeshAgent m_agent;

        public MoveController(AIBase owner)
        {
            m_agent = owner.view.GetComponent<NavMeshAgent>();
        }

        public void MoveTo(Vector3 position)
        {
            m_agent.isStopped = false;
            m_agent.SetDestination(position);
        }

        public void SetSpeed(float speed)
        {
            m_agent.speed = speed;
        }

        public bool IsMoveEnd()
        {
            return !m_agent.pathPending && m_agent.remainingDistance <= m_agent.stoppingDistance;
        }

        public void PauseMove()
        {
            m_agent.isStopped = true;
        }

        public void ResumeMove()
        {
            m_agent.isStopped = false;
        }

        public void StopMove()
        {
            m_agent.ResetPath();
        }

        public void EnableNavMesh()
        {
            m_agent.enabled = true;
        }
    }
}
