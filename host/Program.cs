using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

namespace GameHost
{
    /// <summary>
    /// The start: `dotnet run --project host -- [options]`. Creates the boot scene's objects and runs
    /// frames in real time at Application.targetFrameRate until Ctrl+C.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Options options;
            try
            {
                if (Array.IndexOf(args, "--help") >= 0 || Array.IndexOf(args, "-h") >= 0)
                {
                    Console.WriteLine(Options.Usage);
                    return 0;
                }
                options = Options.Parse(args);
            }
            catch (ArgumentException e)
            {
                Console.Error.WriteLine(e.Message);
                Console.Error.WriteLine(Options.Usage);
                return 2;
            }

            Console.WriteLine("data folder: " + options.DataPath);
            Console.WriteLine("streaming assets: " + options.StreamingAssetsPath);
            Console.WriteLine("resource server: " + options.ResServer + ", login server: " + options.LoginServer);

            bool stop = false;
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stop = true;
            };

            Boot.CreateWorld(options);
            Run(() => stop);
            Host.Quit();
            Host.Reset();
            return 0;
        }

        /// <summary>
        /// Runs one frame per 1/targetFrameRate seconds of real time (30 while it is unset), each
        /// with the real time since the previous one.
        /// </summary>
        static void Run(Func<bool> stopped)
        {
            Stopwatch clock = Stopwatch.StartNew();
            double last = clock.Elapsed.TotalSeconds;
            float delta = 1f / 30f;
            while (!stopped())
            {
                Host.Frame(delta);
                int fps = Application.targetFrameRate > 0 ? Application.targetFrameRate : 30;
                double wait = last + 1.0 / fps - clock.Elapsed.TotalSeconds;
                if (wait > 0)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(wait));
                }
                double now = clock.Elapsed.TotalSeconds;
                delta = (float)(now - last);
                last = now;
            }
        }
    }
}
