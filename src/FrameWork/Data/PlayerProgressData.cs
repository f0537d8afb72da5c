/*
 * Stored progress record. DefineDefault returns one row with fixed starting mission, station and
 * chapter values.
 */
using UnityEngine;

namespace FrameWork.Data
{
    public class PlayerProgressData : SqlData
    {
        public int missionID { get; set; }
        public int station { get; set; }
        public int chapterID { get; set; }

        public static PlayerProgressData[] DefineDefault()
        {
            PlayerProgressData[] value = new PlayerProgressData[] { new PlayerProgressData() };
            value[0].missionID = 100101;
            value[0].station = 2;
            value[0].chapterID = 101;
            return value;
        }
    }
}
