/*
 * A Unity component that marks a path or spawn point in a scene and draws it in the Scene view.
 * Color comes from the AI side and the shape from the point type, or a fixed style is used for
 * player points. MapPointFunction pairs a function, parsed from its name, with two string
 * arguments.
 */
using FrameWork.Data;
using System;
using UnityEngine;

namespace FrameWork.MapEditor
{
    [Serializable]
    public struct MapPointFunction
    {
        public PointFunctionName function;
        public string arg1;
        public string arg2;

        public MapPointFunction(string function, string arg1, string arg2)
        {
            // The function name text is parsed into PointFunctionName through Util.ToEnum; the
            // arguments stay as raw strings.
            this.function = Util.ToEnum<PointFunctionName>(function);
            this.arg1 = arg1;
            this.arg2 = arg2;
        }
    }
    /// <summary>
    /// 地图路径点
    /// </summary>
    public class MapPoint : MonoBehaviour
    {
        /// <summary>
        /// Setting this to false turns off all drawing for this point.
        /// </summary>
        public bool showLabel=true;
        /// <summary>
        /// Hidden from the Inspector, so these three values are set from script rather than by
        /// hand.
        /// </summary>
        [HideInInspector]
        public AIType AiType;
        [HideInInspector]
        public MapPointType PointType;
        [HideInInspector]
        public bool isPlayer;

        public MapPointFunction[] functions;

        /// <summary>
        /// Unity calls this when drawing gizmos for the Scene view. Because Gizmos.color is shared
        /// drawing state, the color set here carries into the shape calls that follow.
        /// </summary>
        protected void OnDrawGizmos()
        {
            if (!this.showLabel)
                return;



            if (!this.isPlayer)
            {
                // Any AiType other than these three leaves Gizmos.color at whatever was set last.
                switch (this.AiType)
                {
                    case AIType.Enemy:
                        Gizmos.color = Color.red;
                        break;
                    case AIType.Friend:
                        Gizmos.color = Color.green; 
                        break;
                    case AIType.Neutral:
                        Gizmos.color = Color.yellow;
                        break;                   
                }
                // Each point type has its own shape: Creat is a 0.3 sphere, Attack a 0.5 cube,
                // Hide a cube with a smaller sphere inside, Patro two stacked spheres and Retreat
                // a cube topped by a raised sphere. Other types draw nothing.
                switch (this.PointType)
                {
                    case MapPointType.Creat:
                        Gizmos.DrawSphere(this.transform.position,  0.3f);
                        break;
                    case MapPointType.Attack:
                        Gizmos.DrawCube(this.transform.position,  0.5f*Vector3.one);
                        break;
                    case MapPointType.Hide:
                        Gizmos.DrawCube(this.transform.position, 0.5f * Vector3.one);
                        Gizmos.DrawSphere(this.transform.position, 0.25f );

                        break;
                    case MapPointType.Patro:
                        Gizmos.DrawSphere(this.transform.position,  0.3f);
                        // The second sphere is centered 0.3 higher. For a point at y = 1, spheres
                        // of radius 0.3 sit at y 1 and 1.3 and overlap into one taller shape.
                        Gizmos.DrawSphere(new Vector3(transform.position.x,transform.position.y+0.3f, transform.position.z), 0.3f);
                        
                        break;
                    case MapPointType.Retreat:
                        Gizmos.DrawCube(this.transform.position, 0.5f * Vector3.one);
                        Gizmos.DrawSphere(new Vector3(transform.position.x,  transform.position.y + 0.25f, transform.position.z), 0.25f);
                        break;
                }
            }
            else
            {
                // Player points ignore AiType. Born points draw as a red 0.5 sphere, and every
                // other player point as a magenta sphere of the same size.
                if (this.PointType == MapPointType.Born)
                {
                    Gizmos.color = Color.red;
                    Gizmos.DrawSphere(this.transform.position, 0.5f );

                }
                else
                {
                    Gizmos.color = Color.magenta;
                    Gizmos.DrawSphere(this.transform.position,  0.5f);
                }
            }
        }
    }

}
