using System.Collections.Generic;
using UnityEngine;

namespace FrameWork
{
    /// <summary>
    /// The analytics steps in order, loaded from Resources Config.
    /// </summary>
    public class AnalyticsContainer : ScriptableObject
    {
        public List<AnalyticsManager.UmengAnalytics> infos = new List<AnalyticsManager.UmengAnalytics>();
    }
}
