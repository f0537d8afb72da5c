using System.Collections.Generic;
using FrameWork.Data;
using FrameWork.MapEditor;
using LitJson;
using UnityEngine;

namespace FrameWork.Chapter
{
    /// <summary>
    /// A mission with its level, read from Resources Config/TaskEdit (level id -> MapEditorData), and
    /// its station, kept as a PlayerProgressData row.
    /// </summary>
    public class Mission
    {
        private static Dictionary<string, MapEditorData> m_config;
        private MissionData m_data;

        public int missionID { get { return m_data.missionID; } }

        public Mission(MissionData data)
        {
            m_data = data;
        }

        /// <summary>
        /// A new level each time, built from the config.
        /// </summary>
        public GameLevelInfo levelData
        {
            get
            {
                if (m_config == null)
                {
                    TextAsset text = Resources.Load<TextAsset>(string.Format(ResourcePath.CONFIG_PATH, "TaskEdit"));
                    m_config = JsonMapper.ToObject<Dictionary<string, MapEditorData>>(text.text);
                }
                return new GameLevelInfo(m_config[missionID.ToString()].Convert(missionID));
            }
        }

        /// <summary>
        /// Saved at once as the mission's progress row (added if the mission has none).
        /// </summary>
        public MissionStation station
        {
            set
            {
                SqlService<PlayerProgressData> service = DataMgr.Instance.GetSqlService<PlayerProgressData>();
                int id = missionID;
                List<PlayerProgressData> list = service.WhereList(data => data.missionID == id);
                if (list.Count == 0)
                {
                    service.Insert(new PlayerProgressData() { missionID = id, chapterID = m_data.chapterID, station = (int)value });
                }
                else
                {
                    list[0].station = (int)value;
                    service.Update(list[0]);
                }
            }
        }
    }
}
