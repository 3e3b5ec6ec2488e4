// Stand-in server program: `dotnet run --project stubs/Server [-- options]`. Stands in for the
// game's login server, resource update server and game server, on 127.0.0.1.
using System;
using System.IO;
using System.Threading;

namespace StandIn
{
    public static class Program
    {
        const string Usage =
            "options: --http-port N (8900)  --tcp-port N (9000)  --folder DIR (the repo's StreamingAssets)\n" +
            "         --seed N  --start-gold N  --quiet  --write-crc (write DIR/crc.txt and exit)";

        public static int Main(string[] args)
        {
            var o = new ServerOptions { Verbose = true };
            bool writeCrc = false;
            for (int i = 0; i < args.Length; i++)
            {
                string Next() => i + 1 < args.Length ? args[++i] : throw new ArgumentException("missing value after " + args[i]);
                switch (args[i])
                {
                    case "--http-port": o.HttpPort = int.Parse(Next()); break;
                    case "--tcp-port": o.TcpPort = int.Parse(Next()); break;
                    case "--folder": o.Folder = Path.GetFullPath(Next()); break;
                    case "--seed": o.Seed = int.Parse(Next()); break;
                    case "--start-gold": o.StartGold = int.Parse(Next()); break;
                    case "--quiet": o.Verbose = false; break;
                    case "--write-crc": writeCrc = true; break;
                    case "-h": case "--help": Console.WriteLine(Usage); return 0;
                    default: Console.Error.WriteLine("unknown option " + args[i] + "\n" + Usage); return 2;
                }
            }
            if (writeCrc)
            {
                var res = new ResourceFolder(o.Folder);
                File.WriteAllText(Path.Combine(res.Root, "crc.txt"), res.CrcText());
                Console.WriteLine("wrote " + Path.Combine(res.Root, "crc.txt"));
                return 0;
            }
            using var server = new StandInServer(o);
            server.Start();
            Console.WriteLine($"login/resources: {server.HttpAddress}   game: {StandInServer.Host}:{server.TcpPort}   (Ctrl+C stops)");
            var stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
            stop.Wait();
            server.Stop();
            return 0;
        }
    }
}
