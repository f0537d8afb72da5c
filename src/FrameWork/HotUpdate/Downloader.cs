/*
 * Builds a download address and a local target folder from one relative path, then hands both to
 * an HttpDownloadItem, which does the transfer and raises the caller's callbacks.
 */
using System;

namespace FrameWork.HotUpdate
{
    public class Downloader
    {

        public string url { get; set; }
        public string localPath { get; set; }
        public HttpDownloadItem item;
        public Action<DownloadItem> onDownloadStart;
        public Action<DownloadItem> onDownloading;
        public Action<DownloadItem> onDownloadSuccess;
        public Action<string> onDownloadFailed;
        public static string serverUrl = "http://203.0.113.10:8080/updateServer/";
        public Downloader(string path)
        {
            // For path "ui/main.ab", url is serverUrl plus the platform name plus "/ui/main.ab",
            // and localPath becomes HUtils.DataPath + "ui".
            url = serverUrl + HUtils.GetPlatform() + "/" + path;
            if (path.Contains("/"))
            {
                localPath = HUtils.DataPath + path.Substring(0, path.LastIndexOf('/'));
            }
            else
            {
                localPath = HUtils.DataPath;
            }
        }
        public void StartDownload()
        {
            // Each call creates a new item and copies the handlers as they are now, so a handler
            // assigned after this call never reaches the running item.
            item = new HttpDownloadItem(url, localPath);
            item.onDownloadStart += onDownloadStart;
            item.onDownloading += onDownloading;
            item.onDownloadSuccess += onDownloadSuccess;
            item.onDownloadFailed += onDownloadFailed;
            item.StartDownload();
        }
    }
}
