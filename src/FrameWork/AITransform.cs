using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace FrameWork
{
    /// <summary>
    /// View of an AI (prefab AI/ID): the points that sight and the kill aim at, its sounds, and
    /// the creat point it stands on after Init and every ResetPosition.
    /// </summary>
    public class AITransform : ObjectView
    {
        public Transform HeadPoint;
        public Transform EyePoint;
        public Transform ChestPoint;
        public GameObject Render;
        public AudioClip ThreatenAC;
        public AudioClip WalkAC;

        private Matrix4x4 m_createPoint;

        public AIBase parent { get; private set; }

        public void Init(AIBase ai)
        {
            parent = ai;
            List<GameTaskAiPointInfo> points = ai.AiInfo.info.creatPoints;
            m_createPoint = points[ai.AiInfo.info.isRandom ? Random.Range(0, points.Count) : 0].pos;
            ResetPosition();
        }

        public void ResetPosition()
        {
            GetComponent<NavMeshAgent>().Warp(m_createPoint.ToPosition());
            transform.eulerAngles = m_createPoint.ToRotation();
        }

        /// <summary>
        /// Puts the AI far out of the player's sight and reach.
        /// </summary>
        public void BlinkFaraway()
        {
            GetComponent<NavMeshAgent>().Warp(new Vector3(0, -1000, 0));
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public bool IsActive()
        {
            return gameObject.activeSelf;
        }

        public void Dispose()
        {
            Destroy(gameObject);
        }
    }
}
