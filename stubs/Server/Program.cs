// Stands in for the game server's host: `dotnet run --project stubs/Server -- [port]` (else env
// GAME_SERVER_PORT, else 5080) serves the game's calls on 127.0.0.1/localhost until Ctrl+C.
using System;
using System.Threading;

namespace Server
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string p = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
            int port = 5080;
            if (!string.IsNullOrEmpty(p) && (!int.TryParse(p, out port) || port <= 0 || port > 65535)) { Console.Error.WriteLine("usage: Server [port]"); return 2; }
            var server = new GameServer { Echo = Console.WriteLine };
            server.Start(port);
            Console.WriteLine("game server stand-in on " + server.Url + " (Ctrl+C stops it)");
            var stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
            stop.Wait();
            server.Stop();
            return 0;
        }
    }
}
