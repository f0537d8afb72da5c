/*
 * Stored record that holds a single string token value.
 */
using UnityEngine;

namespace FrameWork.Data
{
    public class Token : SqlData
    {
        public string token { get; set; }
    }
}
