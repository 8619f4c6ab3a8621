// The game-server stand-in shared by every test of the run. API:
//   ServerFixture.Server      the one in-process GameServer.Server, started on first use, kept for the run.
//                             Change its Store only inside lock (ServerFixture.Server.Store), as requests do.
//   ServerFixture.Offline()   until disposed, GlobalConfig.SERVER_URL names a port that this process holds and
//                             nothing listens on (the failure paths); objects that read the address meanwhile keep it.
//   ServerFixture.RunUntil(done, seconds = 10)  steps the engine, with short real sleeps while WWW replies
//                             arrive, until done() holds or the real time is up; returns done().
// GAME_SERVER_URL is set when this assembly loads (a free port held from then on), before GlobalConfig reads it; no other
// test code may set it. The device id is one for the run, so the store's player of PlayerInfoDataMgr.g_Udid carries
// over from test to test.
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;

namespace Game.Tests
{
    public static class ServerFixture
    {
        static int s_Port;
        static Socket s_Reserved;
        static GameServer.Server s_Server;

        [ModuleInitializer]
        internal static void PointTheGameAtTheServer()
        {
            s_Reserved = ReservePort(out s_Port);
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + s_Port + "/");
        }

        public static GameServer.Server Server
        {
            get
            {
                lock (typeof(ServerFixture))
                {
                    if (s_Server == null)
                    {
                        if (Environment.GetEnvironmentVariable("GAME_SERVER_URL") != "http://127.0.0.1:" + s_Port + "/")
                            throw new InvalidOperationException("GAME_SERVER_URL was changed after ServerFixture set it: use ServerFixture.Server only.");
                        GameServer.Server server = new GameServer.Server();
                        s_Reserved.Dispose();
                        server.Start(s_Port);
                        s_Server = server;
                    }
                    return s_Server;
                }
            }
        }

        public static IDisposable Offline()
        {
            return new UrlSwap();
        }

        public static bool RunUntil(Func<bool> done, float seconds = 10f)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!done())
            {
                if (clock.Elapsed.TotalSeconds > seconds) return false;
                Engine.Step(Program.Dt);
                Thread.Sleep(2);
            }
            return true;
        }

        /// <summary>
        /// A socket bound to a free loopback port and not listening: no other process (a test run beside this one)
        /// takes the port while it is held, and a connection to it is refused at once.
        /// </summary>
        static Socket ReservePort(out int port)
        {
            Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            socket.Bind(new IPEndPoint(IPAddress.Loopback, 0));
            port = ((IPEndPoint)socket.LocalEndPoint).Port;
            return socket;
        }

        sealed class UrlSwap : IDisposable
        {
            readonly string saved = GlobalConfig.SERVER_URL;
            readonly Socket reserved;

            public UrlSwap()
            {
                int port;
                reserved = ReservePort(out port);
                GlobalConfig.SERVER_URL = "http://127.0.0.1:" + port + "/";
            }

            public void Dispose()
            {
                GlobalConfig.SERVER_URL = saved;
                reserved.Dispose();
            }
        }
    }
}
