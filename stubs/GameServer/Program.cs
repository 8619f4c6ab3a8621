// Game-server stand-in: the console start. `dotnet run --project stubs/GameServer -- <port> [cdkey ...]`
// serves on 127.0.0.1:<port> (0 or none: a free port), prints its address and the valid CD keys, and reads
// commands: "cdkey <KEY>" adds a key, "mail <uid|*> <prize_type> <prize_id> <count> <title>" adds a mail.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Server server = new Server();
            for (int i = 1; i < args.Length; i++)
            {
                server.Store.AddCdKey(args[i]);
            }
            server.Log = Console.Out;
            server.Start(args.Length > 0 ? int.Parse(args[0]) : 0);
            Console.WriteLine("Game server on " + server.BaseUrl + "  (GAME_SERVER_URL=" + server.BaseUrl + ")");
            Console.WriteLine("CD keys: " + string.Join(" ", server.Store.CdKeys.Keys));
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Trim().Split(' ', 6, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 2 && words[0] == "cdkey")
                {
                    Console.WriteLine("CD key added: " + server.Store.AddCdKey(words[1]));
                }
                else if (words.Length == 6 && words[0] == "mail")
                {
                    Mail mail = server.Store.AddMail(words[1] == "*" ? null : words[1], words[5], words[5], new Prize(int.Parse(words[2]), int.Parse(words[3]), int.Parse(words[4])));
                    Console.WriteLine("Mail " + mail.Id + " added.");
                }
                else if (words.Length > 0)
                {
                    Console.WriteLine("Commands: cdkey <KEY> | mail <uid|*> <prize_type> <prize_id> <count> <title>");
                }
            }
            // Input closed (started in the background): keep serving until the process is ended.
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
