// Stand-in for the remote ad config server (zen.adconfig.example): a small working replacement on
// 127.0.0.1 that serves GET /client/versionitem/{app}/{channel}/{version} from {app}/{channel}/{version}.json
// in the AdConfigServer folder beside the Stubs assembly; 404 for anything else.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public class AdConfigServer : IDisposable
{
    readonly HttpListener listener;
    readonly string root;

    public int Port { get; private set; }

    // e.g. "http://127.0.0.1:5123", the value for ZenRequest's base address.
    public string BaseAddress { get { return "http://127.0.0.1:" + Port; } }

    AdConfigServer(HttpListener listener, int port)
    {
        this.listener = listener;
        Port = port;
        root = Path.Combine(Path.GetDirectoryName(typeof(AdConfigServer).Assembly.Location), "AdConfigServer");
        Task.Run(Serve);
    }

    // port 0: any free loopback port (read it from Port).
    public static AdConfigServer Start(int port)
    {
        for (int attempt = 0; ; attempt++)
        {
            int p = port != 0 ? port : FreePort();
            HttpListener l = new HttpListener();
            l.Prefixes.Add("http://127.0.0.1:" + p + "/");
            try
            {
                l.Start();
                return new AdConfigServer(l, p);
            }
            catch (HttpListenerException) when (port == 0 && attempt < 5)
            {
                l.Close();   // the free port was taken meanwhile: pick another
            }
        }
    }

    static int FreePort()
    {
        TcpListener t = new TcpListener(IPAddress.Loopback, 0);
        t.Start();
        int p = ((IPEndPoint)t.LocalEndpoint).Port;
        t.Stop();
        return p;
    }

    void Serve()
    {
        while (true)
        {
            HttpListenerContext ctx;
            try
            {
                ctx = listener.GetContext();
            }
            catch (Exception)
            {
                return;   // stopped
            }
            string[] s = ctx.Request.Url.AbsolutePath.Trim('/').Split('/');
            string file = s.Length == 5 && s[0] == "client" && s[1] == "versionitem"
                ? Path.Combine(root, s[2], s[3], s[4] + ".json") : null;
            HttpListenerResponse res = ctx.Response;
            if (ctx.Request.HttpMethod == "GET" && file != null && File.Exists(file))
            {
                byte[] body = Encoding.UTF8.GetBytes(File.ReadAllText(file).Trim());
                res.ContentType = "application/json";
                res.ContentLength64 = body.Length;
                res.OutputStream.Write(body, 0, body.Length);
            }
            else
            {
                res.StatusCode = 404;
            }
            res.Close();
        }
    }

    public void Stop()
    {
        listener.Close();
    }

    public void Dispose()
    {
        Stop();
    }
}
