using UnityEngine;

namespace FrameWork.HotUpdate
{
    public static class HUtils
    {
        /// <summary>
        /// Where the downloaded hot-update files live, laid out as the server's platform folder.
        /// </summary>
        public static string DataPath
        {
            get { return Application.persistentDataPath + "/"; }
        }

        /// <summary>
        /// The server folder and the manifest bundle are named after the platform; the game is built for Android.
        /// </summary>
        public static string GetPlatform()
        {
            return "Android";
        }
    }
}
