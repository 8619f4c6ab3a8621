// Game-server stand-in: the HTTP side — an HttpListener on 127.0.0.1 that decodes each POST, answers it
// through Routes and serves the pictures the replies point at (GET img/...). Start(0) picks a free port.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace GameServer
{
    public class Server
    {
        /// <summary>A 1x1 PNG: every picture the replies name (notices, prizes, lottery background).</summary>
        static readonly byte[] Picture = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==");

        public readonly Store Store;
        /// <summary>Where each request and reply is written, when set.</summary>
        public TextWriter Log;
        public int Port { get; private set; }
        /// <summary>"http://127.0.0.1:port/", the value for GAME_SERVER_URL.</summary>
        public string BaseUrl { get { return "http://127.0.0.1:" + Port + "/"; } }

        HttpListener listener;
        Routes routes;

        public Server(Store store = null)
        {
            Store = store ?? new Store();
        }

        public void Start(int port)
        {
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
            routes = new Routes(Store, BaseUrl);
            listener = new HttpListener();
            listener.Prefixes.Add(BaseUrl);
            listener.Start();
            Task.Run(Serve);
        }

        async Task Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                Answer(context);
            }
        }

        void Answer(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            string path = context.Request.Url.AbsolutePath.TrimStart('/');
            try
            {
                byte[] body;
                if (path.StartsWith("img/"))
                {
                    response.ContentType = "image/png";
                    body = Picture;
                }
                else
                {
                    string form = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    Dictionary<string, string> fields = Protocol.DecodeRequest(form);
                    JsonObject reply;
                    lock (Store)
                    {
                        reply = routes.Handle(path, fields);
                    }
                    Log?.WriteLine(path + " " + string.Join("&", fields.Select(kv => kv.Key + "=" + kv.Value)) + " -> " + (reply == null ? "404" : reply.ToJsonString()));
                    if (reply == null)
                    {
                        response.StatusCode = 404;
                        response.Close();
                        return;
                    }
                    response.ContentType = "text/plain; charset=utf-8";
                    body = Encoding.UTF8.GetBytes(Protocol.EncodeReply(reply));
                }
                response.ContentLength64 = body.Length;
                response.OutputStream.Write(body, 0, body.Length);
                response.Close();
            }
            catch (Exception e)
            {
                Log?.WriteLine(path + " failed: " + e);
                response.StatusCode = 500;
                response.Close();
            }
        }
    }
}
