/*
 * Player settings for one node: start position and direction, four movement limits, camera and
 * limit flags, entry animation and registered events. Convert parses the limit strings to floats
 * with Util.ToFloat, copies the other fields and converts each event. GetDefault gives the
 * starting values for a new node.
 */
using FrameWork.Data;
using System;
using System.Text;

namespace FrameWork.MapEditor
{
    [Serializable]
    public class MapEditorPlayer
    {
        /// <summary>
        /// Position, direction and the four limits are kept as strings for editing. Only the limits
        /// are turned into numbers, in Convert.
        /// </summary>
        public string playerPos;

        /// <summary> 左边限 </summary>
        public string Llimit;
        /// <summary> 右边限 </summary>
        public string Rlimit;
        /// <summary> 上边限 </summary>
        public string Ulimit;
        /// <summary> 下边限 </summary>
        public string Dlimit;

        public string playerDir;

        public bool includeView;
        public bool limiteRevert;
        /// <summary>
        /// Set by GetDefault but not copied by Convert.
        /// </summary>
        public bool dirPos;

        public string enterAnim;

        public bool isActive;

        public PropsEventData[] registerData;

        /// <summary>
        /// Fields are copied mostly as-is, with enterAnim going to enterAnima. Events are built by
        /// ConvertToPropsEventData, so registerData must be non-null by this point.
        /// </summary>
        public GamePlayerData Convert()
        {
            GamePlayerData l_result = new GamePlayerData()
            {
                playerDir = this.playerDir,
                playerPos = this.playerPos,
                Llimit = Util.ToFloat(Llimit),
                Rlimit = Util.ToFloat(Rlimit),
                Ulimit = Util.ToFloat(Ulimit),
                Dlimit = Util.ToFloat(Dlimit),
                includeView = includeView,
                limiteRevert = limiteRevert,
                enterAnima = enterAnim,
                isActive = isActive,

                registerEvent = ConvertToPropsEventData()
            };

            return l_result;
        }

        /// <summary>
        /// Converts each registered event one-to-one, in order, into a GamePropsData_2 array of the
        /// same length.
        /// </summary>
        private GamePropsData_2[] ConvertToPropsEventData()
        {
            GamePropsData_2[] l_result = new GamePropsData_2[registerData.Length];

            for (int i = 0; i < registerData.Length; i++)
            {
                l_result[i] = registerData[i].Convert();
            }

            return l_result;
        }

        /// <summary>
        /// Defaults are horizontal limits of -50 to 50 and vertical limits of -60 to 30, stored as
        /// text until Convert parses them. The player starts at the origin with no entry animation.
        /// </summary>
        public static MapEditorPlayer GetDefault()
        {

            MapEditorPlayer l_result = new MapEditorPlayer()
            {
                playerPos = "0_0_0",
                playerDir = "0_0_0",
                Llimit = "-50",
                Rlimit = "50",
                Ulimit = "-60",
                Dlimit = "30",
                includeView = true,
                limiteRevert = false,
                dirPos = true,
                enterAnim = "None",
                isActive = true
            };

            return l_result;
        }
    }
}
