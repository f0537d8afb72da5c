using System;
using UnityEngine;

namespace FrameWork
{
    public partial class ResMgr : Singleton<ResMgr>
    {
        /// <summary>
        /// Loads the asset from Resources, not instantiated, and hands it with args to the callback.
        /// </summary>
        public void PreloadPrefab<T>(string path, Action<T, object[]> callBack, params object[] args) where T : UnityEngine.Object
        {
            callBack(Resources.Load<T>(path), args);
        }
    }
}
