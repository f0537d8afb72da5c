/*
 * One node of a level's graph: its links to other nodes, tutorial and mission flags, time limit,
 * music, and nested player, AI, task and props settings. Convert builds a GameNodeData by handing
 * each nested section to its own Convert. GetDefault assembles a new node from each section's
 * GetDefault.
 */
using FrameWork.Data;
using System;
using System.Text;
using UnityEngine;

namespace FrameWork.MapEditor
{
    [Serializable]
    public class MapEditorNodeData
    {
        public int ID;

        public int nodeType;

        public string animatorKey;

        public string title;

        /// <summary>
        /// Editor-only layout position with the default "500_400"; Convert does not copy it.
        /// </summary>
        public string pos;

        /// <summary>
        /// Convert passes these same array instances to the result rather than copying them, so
        /// later changes to their elements show on both sides.
        /// </summary>
        public int[] previousNode;
        public int[] nextNode;

        /// <summary>
        /// Read by MapEditorData.Convert to leave the node out; not copied here.
        /// </summary>
        public bool isActive;

        public bool isTeachNode;

        public string teachID;

        public bool isMissionStart;

        public string timeMax;

        public string discription;

        public string musicName;

        public MapEditorPlayer playerInfo;

        public MapEditorAI_0 AiInfo;

        public MapEditorTask_0 taskInfo;

        public MapEditorProps propsInfo;

        /// <summary>
        /// All four nested sections must be non-null, because each is converted unconditionally.
        /// The one-to-one field copies rename discription to description and propsInfo to
        /// propsData.
        /// </summary>
        public GameNodeData Convert()
        {
            GameNodeData l_result = new GameNodeData()
            {
                ID = this.ID,
                nodeType = this.nodeType,
                animatorKey = this.animatorKey,
                title = this.title,
                description=this.discription,
                previousNode = this.previousNode,
                nextNode = this.nextNode,
                isTeachNode = this.isTeachNode,
                playerInfo = this.playerInfo.Convert(),
                AiInfo = this.AiInfo.Convert(),
                taskInfo = this.taskInfo.Convert(),
                propsData = this.propsInfo.Convert(),
                teachID=this.teachID,
                isMissionStart=isMissionStart,
                timeMax=timeMax,
                musicName=musicName
                
            };

            return l_result;
        }

        /// <summary>
        /// ID starts at 0 and musicName is left unset. The node starts active, so by default it is
        /// included in level conversion.
        /// </summary>
        public static MapEditorNodeData GetDefault()
        {

            MapEditorNodeData l_result = new MapEditorNodeData()
            {
                nodeType = 0,
                animatorKey = string.Empty,
                ID = 0,
                title = string.Empty,
                discription=string.Empty,
                pos = "500_400",
                previousNode = new int[] { },
                nextNode = new int[] { },
                isActive = true,
                isTeachNode = false,
                teachID="",
                isMissionStart=false,
                timeMax=string.Empty,
                playerInfo= MapEditorPlayer.GetDefault(),
                AiInfo = MapEditorAI_0.GetDefault(),
                taskInfo = MapEditorTask_0.GetDefault(),
                propsInfo = MapEditorProps.GetDefault(),
            };

            return l_result;
        }
    }
}
