using System;
using System.IO;

namespace GameHost
{
    /// <summary>
    /// The start's settings: the two server addresses the Engine object gets and the two folders
    /// the Application paths point at. Defaults are the stand-in server on 127.0.0.1.
    /// </summary>
    public class Options
    {
        public const string DefaultServer = "http://127.0.0.1:8900";

        /// <summary>Engine.res_update_address: where ResUpdater asks for version.txt, crc.txt and files.</summary>
        public string ResServer = DefaultServer;

        /// <summary>Engine.serverAddress: where LoginUI asks for /official/login and /serverAction/list.</summary>
        public string LoginServer = DefaultServer;

        /// <summary>Application.persistentDataPath.</summary>
        public string DataPath = Path.GetFullPath("PersistentData");

        /// <summary>Application.streamingAssetsPath.</summary>
        public string StreamingAssetsPath = FindStreamingAssets();

        public const string Usage =
            "usage: dotnet run --project host -- [options]\n" +
            "  --res-server URL        resource update address (default " + DefaultServer + ")\n" +
            "  --login-server URL      login server address (default " + DefaultServer + ")\n" +
            "  --data DIR              data folder, Application.persistentDataPath (default ./PersistentData)\n" +
            "  --streaming-assets DIR  shipped resources, Application.streamingAssetsPath (default the repo's StreamingAssets)";

        static readonly string[] Names = { "--res-server", "--login-server", "--data", "--streaming-assets" };

        /// <summary>Reads the command line; throws ArgumentException on an unknown or incomplete option.</summary>
        public static Options Parse(string[] args)
        {
            Options o = new Options();
            for (int i = 0; i < args.Length; i++)
            {
                string name = args[i];
                if (Array.IndexOf(Names, name) < 0)
                {
                    throw new ArgumentException("unknown option " + name);
                }
                if (i + 1 >= args.Length)
                {
                    throw new ArgumentException("missing value for " + name);
                }
                string value = args[++i];
                switch (name)
                {
                    case "--res-server":
                        o.ResServer = value.TrimEnd('/');
                        break;
                    case "--login-server":
                        o.LoginServer = value.TrimEnd('/');
                        break;
                    case "--data":
                        o.DataPath = Path.GetFullPath(value);
                        break;
                    case "--streaming-assets":
                        o.StreamingAssetsPath = Path.GetFullPath(value);
                        break;
                }
            }
            return o;
        }

        /// <summary>
        /// The repo's StreamingAssets: the nearest folder of that name beside a Game.csproj, looking
        /// up from the program and then from the working folder.
        /// </summary>
        public static string FindStreamingAssets()
        {
            foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
            {
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    string candidate = Path.Combine(d.FullName, "StreamingAssets");
                    if (Directory.Exists(candidate) && File.Exists(Path.Combine(d.FullName, "Game.csproj")))
                    {
                        return candidate;
                    }
                }
            }
            return Path.GetFullPath("StreamingAssets");
        }
    }
}
