/*
 * Perception base for condition tasks. On awake it caches the owner's eye and head point
 * transforms and copies field of view angle, view distance and hearing radius from the owner's
 * AiInfo. Subclasses read these values and transforms in their updates. OnAwake never sets
 * viewRange, so it stays at its initializer of 0.
 */
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
using UnityEngine;
using FrameWork;
using AI.Perception;


    public class AIHorizonBase : MConditional
    {
        [BehaviorDesigner.Runtime.Tasks.Tooltip("视野角度")]
        [HideInInspector]
        protected SharedFloat fieldOfViewAngle = 120;

        [BehaviorDesigner.Runtime.Tasks.Tooltip("视野距离")]
        [HideInInspector]
        protected SharedFloat viewDistance = 20;

        [BehaviorDesigner.Runtime.Tasks.Tooltip("圆形视野距离")]
        [HideInInspector]
        protected SharedFloat viewRange = 0;

        [BehaviorDesigner.Runtime.Tasks.Tooltip("听力范围半径")]
        [HideInInspector]
        protected SharedFloat hearingRadius = 0;


        protected Transform EyePoint;
        protected Transform HeadPoint;
        public override void OnAwake()
        {
            base.OnAwake();
            EyePoint = ConditionalOwner.aiView.EyePoint.transform;
            HeadPoint = ConditionalOwner.aiView.HeadPoint.transform;
            // These assignments overwrite the initializers (120, 20, 0), so at runtime the per-AI
            // values in AiInfo decide the sight cone and hearing range.
            fieldOfViewAngle.Value = ConditionalOwner.AiInfo.fieldOfViewAngle;
            viewDistance.Value = ConditionalOwner.AiInfo.viewDistance;
            hearingRadius = ConditionalOwner.AiInfo.hearingRadius;
        }

        public override void OnDrawGizmos()
        {
        }

        public void DrawLineOfSight(Transform transform, Vector3 positionOffset, float fieldOfViewAngle, float viewDistance, bool usePhysics2D, Color color)
        {

        }

        public void DrawHearRadius()
        {

        }
    }
