// Stand-in for the exit-ads server that Exit_Ads talks to over HTTP: listens on 127.0.0.1 on a free port,
// registers devices (one game id per deviceId), serves the campaigns of campaigns.json (one array a
// campaign: 3 the click link, 4 the creative id, 5 the image URL), serves each image as a blank PNG and
// counts clicks per creative id.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace Stubs
{
    public sealed class ExitAdsServer : IDisposable
    {
        static readonly byte[] blankPng = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAUAAAABkCAIAAAB4uH5pAAAA50lEQVR42u3TAQkAAADCMPuX1hzCFuHwFLgVCcDAgIEBA4OBAQMDBgYMDAYGDAwYGAwMGBgwMGBgMDBgYMDAgIHBwICBAQODgQEDAwYGDAwGBgwMGBgwMBgYMDBgYDAwYGDAwICBwcCAgQEDg4EBAwMGBgwMBgYMDBgYMDAYGDAwYGAwMGBgwMCAgcHAgIEBAwMGBgMDBgYMDAYGDAwYGDAwGBgwMGBgwMBgYMDAgIHBwICBAQMDBgYDAwYGDAwGBgwMGBgwMBgYMDBgYMDAYGDAwICBwcCAgQEDAwYGAwMGBgwMGBj+DbgqntxiWpC7AAAAAElFTkSuQmCC");
        readonly HttpListener listener = new HttpListener();
        readonly Dictionary<string, string> games = new Dictionary<string, string>();
        readonly Dictionary<string, int> clicks = new Dictionary<string, int>();
        readonly string root;

        public ExitAdsServer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            root = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(root + "/");
            listener.Start();
            Task.Run(Serve);
        }

        public string RegisterURL => root + "/register";
        public string CampaignsURL => root + "/campaigns";
        public string ClickCounterURL => root + "/click";

        public int ClickCount(string creativeId) { lock (clicks) return clicks.TryGetValue(creativeId, out var n) ? n : 0; }

        public void Dispose() => listener.Close();

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); } catch (Exception) { return; }
                try { Answer(context); } catch (Exception e) { Console.WriteLine("Exit-ads server: " + e.Message); }
            }
        }

        void Answer(HttpListenerContext context)
        {
            string body = new StreamReader(context.Request.InputStream).ReadToEnd();
            var form = HttpUtility.ParseQueryString(body);
            string path = context.Request.Url.AbsolutePath;
            byte[] reply;
            if (path == "/register")
            {
                string id;
                lock (games)
                {
                    string device = form["deviceId"] ?? "";
                    if (!games.TryGetValue(device, out id)) games[device] = id = "game-" + (games.Count + 1);
                }
                reply = Encoding.UTF8.GetBytes("{\"gameId\":\"" + id + "\"}");
            }
            else if (path == "/campaigns")
                reply = Encoding.UTF8.GetBytes(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "campaigns.json")).Replace("{server}", root));
            else if (path.StartsWith("/images/") && path.EndsWith(".png"))
            {
                context.Response.ContentType = "image/png";
                reply = blankPng;
            }
            else if (path == "/click")
            {
                string creative = form["creativeId"] ?? "";
                int n;
                lock (clicks) clicks[creative] = n = ClickCount(creative) + 1;
                Console.WriteLine("Exit-ads server: click on " + creative + " (" + n + ")");
                reply = Encoding.UTF8.GetBytes("{\"status\":\"ok\"}");
            }
            else
            {
                context.Response.StatusCode = 404;
                reply = new byte[0];
            }
            context.Response.OutputStream.Write(reply, 0, reply.Length);
            context.Response.Close();
        }
    }
}
