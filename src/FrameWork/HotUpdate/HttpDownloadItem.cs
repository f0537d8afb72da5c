using System.Collections;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace FrameWork.HotUpdate
{
    /// <summary>
    /// Downloads over HTTP. A coroutine on GamePlay polls the request, so every callback runs in a frame.
    /// An HTTP error status or a failed connection calls onDownloadFailed with the reason.
    /// </summary>
    public class HttpDownloadItem : DownloadItem
    {
        private static readonly HttpClient m_client = new HttpClient();

        public HttpDownloadItem(string url, string localDir) : base(url, localDir)
        {
        }

        public override void StartDownload()
        {
            GamePlay.Instance.StartCoroutine(Download());
        }

        IEnumerator Download()
        {
            onDownloadStart?.Invoke(this);
            Task<HttpResponseMessage> request = m_client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead);
            while (!request.IsCompleted)
            {
                yield return null;
            }
            if (request.IsFaulted || !request.Result.IsSuccessStatusCode)
            {
                onDownloadFailed?.Invoke(url + ": " + (request.IsFaulted ? request.Exception.GetBaseException().Message : (int)request.Result.StatusCode + " " + request.Result.ReasonPhrase));
                yield break;
            }
            long length = request.Result.Content.Headers.ContentLength ?? 0;
            long received = 0;
            Directory.CreateDirectory(Path.GetDirectoryName(savePath));
            using (Stream input = request.Result.Content.ReadAsStream())
            using (FileStream output = File.Create(savePath))
            {
                byte[] buffer = new byte[81920];
                while (true)
                {
                    Task<int> read = input.ReadAsync(buffer, 0, buffer.Length);
                    while (!read.IsCompleted)
                    {
                        yield return null;
                    }
                    if (read.IsFaulted)
                    {
                        onDownloadFailed?.Invoke(url + ": " + read.Exception.GetBaseException().Message);
                        yield break;
                    }
                    if (read.Result == 0)
                    {
                        break;
                    }
                    output.Write(buffer, 0, read.Result);
                    received += read.Result;
                    progress = length > 0 ? (float)received / length : 0f;
                    onDownloading?.Invoke(this);
                }
            }
            progress = 1f;
            onDownloadSuccess?.Invoke(this);
        }
    }
}
