// Replacement for the game's hot-update file server (not available here): serves a folder over HTTP on 127.0.0.1.
// GET http://127.0.0.1:<port>/updateServer/<platform>/<path> answers the file <folder>/<platform>/<path>; 404 when it is missing.
// Run: dotnet run --project stubs/UpdateServer -- <folder> [port, default 8080]. Tests: using (var s = UpdateServer.Start(folder, 0))
// (port 0 takes a free one) and point Downloader.serverUrl at s.Url.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

public sealed class UpdateServer : IDisposable
{
    readonly HttpListener m_listener = new HttpListener();
    readonly string m_folder;

    public string Url { get; }

    UpdateServer(string folder, int port)
    {
        m_folder = Path.GetFullPath(folder);
        Url = "http://127.0.0.1:" + port + "/updateServer/";
        m_listener.Prefixes.Add(Url);
        m_listener.Start();
        Task.Run(Serve);
    }

    public static UpdateServer Start(string folder, int port)
    {
        if (port == 0)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        return new UpdateServer(folder, port);
    }

    async Task Serve()
    {
        while (m_listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await m_listener.GetContextAsync();
            }
            catch (Exception)
            {
                return;
            }
            _ = Task.Run(() => Answer(context));
        }
    }

    void Answer(HttpListenerContext context)
    {
        string file = Path.Combine(m_folder, Uri.UnescapeDataString(context.Request.Url.AbsolutePath.Substring("/updateServer/".Length)));
        using (HttpListenerResponse response = context.Response)
        {
            if (!File.Exists(file))
            {
                response.StatusCode = 404;
                return;
            }
            byte[] data = File.ReadAllBytes(file);
            response.ContentLength64 = data.Length;
            response.OutputStream.Write(data, 0, data.Length);
        }
    }

    public void Dispose() => m_listener.Close();

    static void Main(string[] args)
    {
        using (UpdateServer server = Start(args[0], args.Length > 1 ? int.Parse(args[1]) : 8080))
        {
            Console.WriteLine("Serving " + server.m_folder + " at " + server.Url);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
