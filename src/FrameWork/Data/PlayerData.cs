/*
 * Stored player profile record with nickname, currencies, energy, level, experience and equipped
 * weapon.
 */
using System;
using UnityEngine;

namespace FrameWork.Data
{
    public class PlayerData : SqlData
    {
        public string nickName { get; set; }
        public int gold { get; set; }
        public int diamond { get; set; }

        public int energyValue { get; set; }
        public DateTime energyTime { get; set; }

        public int level { get; set; }
        public int Exp { get; set; }
        public int equipWeapon { get; set; }

        /// <summary>
        /// Returns a one-row default profile. Energy starts at 10, level at 1 and the energy time
        /// at DateTime.MinValue. equipWeapon is not set, so it keeps the int default of 0.
        /// </summary>
        public static PlayerData[] DefineDefault()
        {
            PlayerData[] value = new PlayerData[] { new PlayerData() };
            value[0].nickName = "Player";
            value[0].gold = 0;
            value[0].diamond = 0;
            value[0].gold = 0;
            value[0].diamond = 0;
            value[0].energyValue = 10;
            value[0].energyTime = new DateTime();
            value[0].level = 1;
            value[0].Exp = 0;
            return value;
        }
    }
}
