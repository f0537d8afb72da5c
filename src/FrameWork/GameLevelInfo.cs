/*
 * Turns a GameLevelData record into a runtime level description. It copies the id, title,
 * description and enter animator and parses the scene name string into the SceneName enum. The
 * player start string is decoded with '#' and '_' as separators into a matrix, from which a
 * position and a rotation are taken. Each node record is wrapped as a GameNodeEvent.
 */
using FrameWork.Data;
using UnityEngine;

namespace FrameWork
{
    public class GameLevelInfo
    {
        /// <summary>
        /// 关卡ID 
        /// <para>基础数据需要和Level关卡中的ID</para>
        /// </summary>
        public int levelID;
        /// <summary>
        /// 标题
        /// </summary>
        public string title;
        /// <summary>
        /// 关卡场景名称（在场景配置表中获取场景路径）
        /// </summary>
        public SceneName sceneName;
        /// <summary>
        /// 关卡描述
        /// </summary>
        public string description;
        /// <summary>
        /// 进入关卡的Animator状态
        /// <para>在模型骨骼中找GameLevel控制器中的状态（代表此关卡开始之前预留一段可操作过场动画）</para>
        /// </summary>
        public string enterAnimator;
        /// <summary>
        /// 主角进入关卡时的坐标
        /// </summary>
        public Vector3 pos;
        /// <summary>
        /// Start rotation, read from the same matrix as pos through ToRotation.
        /// </summary>
        public Vector3 dir;
        /// <summary>
        /// 关卡事件地图
        /// </summary>
        public GameNodeEvent[] nodes;

        public GameLevelInfo(GameLevelData levelData)
        {
            levelID = levelData.levelID;
            title = levelData.title;
            sceneName = levelData.sceneName.ToEnum<SceneName>();
            description = levelData.description;
            enterAnimator = levelData.enterAnimator;
            // pos and dir both come from this one matrix, so playerPos holds both placement parts.
            Matrix4x4 mat = levelData.playerPos.ToMatrix4x4('#', '_');
            pos = mat.ToPosition();
            dir = mat.ToRotation();

            // nodes has one entry per nodeData entry, in the same order.
            nodes = new GameNodeEvent[levelData.nodeData.Length];

            for (int i = 0; i < nodes.Length; i++)
            {
                nodes[i] = new GameNodeEvent(levelData.nodeData[i]);
            }

        }
    }
}
