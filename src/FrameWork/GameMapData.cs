/*
 * Holds ConstKey, a table of string keys, event names, separator characters and a path format,
 * plus the map editor's point function and point type enums. The event names are string constants,
 * so only code that uses the constant, not a literal, gets a compile-time check.
 */
namespace FrameWork
{
    public static class ConstKey
    {
        public const string LOCAL_LEVEL_ID = "MapEditorLastLevelID";
        public const string MUSIC_KEY = "MUSIC_OPEN";
        public const string SOUND_KEY = "SOUND_OPEN";
        public const string Music_Mute = "Music_Mute";
        /// <summary>
        /// The two separators, '_' and '#', are char constants, so they can be passed directly to
        /// string.Split.
        /// </summary>
        public const char Spite0 = '_';
        public const char Spite1 = '#';
        /// <summary>
        /// The {0} is filled by string.Format; a root of "Assets" gives
        /// "Assets/Resources/Config/TaskEdit.json". This differs from ResourcePath.CONFIG_PATH.
        /// </summary>
        public const string CONFIG_PATH = "{0}/Resources/Config/TaskEdit.json";
        //AES密钥。该密钥用于 SQLite 源序列的 AES 加密。
        //sqliteKey
        public const string sqlPassword = "";
        /// <summary>
        /// 切换AI站位置
        /// </summary>
        public const string Event_Ai_Change_Station = "AiChangeStation";
        //BUFF添加事件
        public const string Event_AddBuff = "OnPlayerAddBuff";
        //BUFF取消事件
        public const string Event_RemoveBuff = "OnPlayerRemoveBuff";
        //道具触发
        public const string Event_PropsEvent = "Event_PropsEvent";
        //道具获取
        public const string Event_PropsTake = "Event_PropsTake";
        //道具创建
        public const string Event_PropsCreat = "Event_PropsCreat";
        //重新刷新UI
        public const string Event_UIShowGirl = "Event_UIShowGirl";
        //播放专属动画
        public const string Event_NodeAnimator = "Event_NodeAnimator";
        //专属动画播放完成
        public const string Event_NodeAnimatorFinish = "Event_NodeAnimatorFinish";
        //进入下一段游戏
        public const string Event_OnNextNode = "Event_OnNextNode";
        //挑战失败或成功
        public const string Event_OnTaskResult = "Event_OnTaskResult";
        //重新开始游戏
        public const string Event_OnRestartGame = "Event_OnRestartGame";
        //进入战斗
        public const string Event_OnEnterBattle = "Event_OnEnterBattle";
        //UI角色状态机任意state
        public const string Ui_Role_Any_State = "anyState";
        //UI角色随机
        public const string Ui_Role_Idle_Random = "idleRandom";
    }
}

namespace FrameWork.MapEditor
{
    /// <summary>
    /// Only the first three values are explicit, and the rest count on from 2: PointAction_Detonate
    /// is 3 and PointAction_Vigilance is 9, so inserting a member shifts every later value.
    /// </summary>
    public enum PointFunctionName
	{
        None = 0,
        PointAction_WaitSecond = 1,
        PointAction_Attack = 2,
        PointAction_Detonate,
        PointAction_DetonateSelf,
        PointAction_Evacuate,
        PointAction_Give,
        PointAction_Idle,
        PointAction_Recive,
        PointAction_Vigilance,
	}

    public enum MapPointType
	{
        Creat = 0,
        Attack = 1,
        Hide = 2,
        Retreat = 3,
        Patro = 4,
        Props = 5,
        Born = 6
    }

}
