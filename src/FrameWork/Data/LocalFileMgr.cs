using System.IO;
using UnityEngine;

namespace FrameWork.Data
{
    public static class LocalFileMgr
    {
        /// <summary>
        /// Appends one line to Record.txt in persistentDataPath.
        /// </summary>
        public static void Record(string content)
        {
            File.AppendAllText(Path.Combine(Application.persistentDataPath, "Record.txt"), content + "\n");
        }

        public static byte[] GetBuffer(string path)
        {
            return File.ReadAllBytes(path);
        }
    }
}
