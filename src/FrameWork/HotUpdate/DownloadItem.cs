using System;
using System.IO;

namespace FrameWork.HotUpdate
{
    /// <summary>
    /// One file to fetch from url into localDir, keeping its name. The callbacks run on the game's main thread.
    /// </summary>
    public abstract class DownloadItem
    {
        public Action<DownloadItem> onDownloadStart;
        public Action<DownloadItem> onDownloading;
        public Action<DownloadItem> onDownloadSuccess;
        public Action<string> onDownloadFailed;

        public string url { get; private set; }
        public string savePath { get; private set; }
        public float progress { get; protected set; }

        protected DownloadItem(string url, string localDir)
        {
            this.url = url;
            savePath = Path.Combine(localDir, Path.GetFileName(new Uri(url).LocalPath));
        }

        public abstract void StartDownload();
    }
}
