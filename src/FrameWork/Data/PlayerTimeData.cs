/*
 * Stored record that pairs a string time ID with a DateTime.
 */
using System;
using UnityEngine;

namespace FrameWork.Data
{
    public class PlayerTimeData : SqlData
    {
        public string timeID { get; set; }
        public DateTime time { get; set; }
    }
}
