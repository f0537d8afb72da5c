/*
 * The editor record for one level: scene, title, description, entry animation, player position and
 * the node graph. Convert stamps the caller's id onto a GameLevelData, drops inactive nodes and
 * converts each kept node through MapEditorNodeData.Convert. GetDefault supplies the blank record
 * a new level starts from.
 */
using FrameWork.Data;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace FrameWork.MapEditor
{
    [Serializable]
    public class MapEditorData
    {
        public string title;
        public string sceneName;
        public string discription;
        /// <summary>
        /// Exists only on the editor side; Convert does not copy it.
        /// </summary>
        public string Comment;
        public string enterAnimator;

        public string playerPos;


        public MapEditorNodeData[] nodeData;

        /// <summary>
        /// The level id comes from the caller rather than from this record. Active nodes are
        /// gathered first so the result array can be sized exactly. For example, nodes A (active),
        /// B (inactive) and C (active) become a two-element array [A, C]. nodeData must be
        /// non-null.
        /// </summary>
        public GameLevelData Convert(int id)
        {
            GameLevelData l_result = default(GameLevelData);

            l_result.levelID = id;
            l_result.description = discription;
            l_result.sceneName = sceneName;
            l_result.title = title;
            l_result.enterAnimator = enterAnimator;
            l_result.playerPos = playerPos;
            List<MapEditorNodeData> l_dataListTemp = new List<MapEditorNodeData>();
            for (int i = 0; i < nodeData.Length; i++)
            {
                if (nodeData[i].isActive)
                    l_dataListTemp.Add(nodeData[i]);
            }

            l_result.nodeData = new GameNodeData[l_dataListTemp.Count];
            for (int i = 0; i < l_dataListTemp.Count; i++)
            {
                l_result.nodeData[i] = l_dataListTemp[i].Convert();
            }

            return l_result;
        }

        /// <summary>
        /// The empty nodeData makes Convert return a level with zero nodes. playerPos is left
        /// unset.
        /// </summary>
        public static MapEditorData GetDefault()
        {

            MapEditorData l_result = new MapEditorData()
            {
                title = string.Empty,
                enterAnimator = "Enter",
                sceneName = "UIScene",
                discription=string.Empty,
                Comment=string.Empty,
                nodeData = new MapEditorNodeData[] {  },
            };

            return l_result;
        }
    }
}
