// Stand-in for the game's web servers: the static hosts that the code names (version control and its data files, the
// difficulty parameters, the daily challenge) and the server time. One HttpListener on 127.0.0.1, at a free port,
// answers /<host>/<path> from the folder WebServer/<host>/ beside the program and /ServerTime with the time when asked.
// GAME_HTTP_HOSTS points each host at it and GAME_SERVERTIME_LINK names its time, unless they are already set.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public sealed class WebServer
{
    static readonly string root = Path.Combine(AppContext.BaseDirectory, "WebServer");
    static WebServer running;
    readonly HttpListener listener = new HttpListener();
    readonly List<string> requests = new List<string>();

    /// <summary>The one server of this process, started on first use.</summary>
    public static WebServer Start()
    {
        return running = running ?? new WebServer();
    }

    WebServer()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        string address = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        listener.Prefixes.Add(address + "/");
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
        Point("GAME_HTTP_HOSTS", string.Join(";", Directory.GetDirectories(root).Select(d => Path.GetFileName(d) + "=" + address + "/" + Path.GetFileName(d))));
        Point("GAME_SERVERTIME_LINK", address + "/ServerTime");
    }

    static void Point(string setting, string value)
    {
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable(setting)))
        {
            Environment.SetEnvironmentVariable(setting, value);
        }
    }

    /// <summary>The paths asked for so far, in order.</summary>
    public string[] Served()
    {
        lock (requests) return requests.ToArray();
    }

    void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = listener.GetContext(); } catch (Exception) { return; }
            string path = context.Request.Url.AbsolutePath;
            lock (requests) requests.Add(path);
            string file = Path.Combine(root, path.TrimStart('/'));
            byte[] body = path == "/ServerTime" ? Encoding.UTF8.GetBytes("ServerTimeStamp#" + DateTime.UtcNow.ToString("dd/M/yyyy==HH:mm:ss", CultureInfo.InvariantCulture))
                : File.Exists(file) ? File.ReadAllBytes(file) : new byte[0];
            context.Response.StatusCode = body.Length > 0 ? 200 : 404;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }
}
