extern alias server;

using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using GameHost;
using UnityEngine;
using Xunit;
using StandInServer = server::StandIn.StandInServer;

// The engine stand-in is one global world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A test's world: the stand-in server in-process on free loopback ports, a fresh temporary
/// persistentDataPath, and what the start creates (Boot.CreateWorld), stepped with a fixed delta.
/// </summary>
public sealed class TestWorld : IDisposable
{
    public const float Step = 1f / 30f;

    public static readonly string RepoStreamingAssets = Options.FindStreamingAssets();

    public readonly string DataPath;
    public readonly Options Options;
    public readonly StandInServer Server;

    /// <param name="resourceFolder">the folder the server serves (default the repo's StreamingAssets)</param>
    public TestWorld(string resourceFolder = null)
    {
        // The game's bundle cache is static: start it empty, as a new process does.
        ResourceMgr.GC(true);
        DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataPath);
        Server = StandInServer.Start(resourceFolder ?? RepoStreamingAssets);
        Options = new Options
        {
            ResServer = Server.HttpAddress,
            LoginServer = Server.HttpAddress,
            DataPath = DataPath,
            StreamingAssetsPath = RepoStreamingAssets,
        };
    }

    /// <summary>Creates the boot scene's objects, as the start does.</summary>
    public void Boot()
    {
        GameHost.Boot.CreateWorld(Options);
    }

    /// <summary>
    /// Runs frames of <see cref="Step"/> (with a short real sleep, for the network) until the
    /// condition holds; fails after the bound in real seconds.
    /// </summary>
    public void RunUntil(Func<bool> condition, string what, double seconds = 20)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!condition())
        {
            Assert.True(clock.Elapsed.TotalSeconds < seconds, "timed out waiting for: " + what);
            Host.Frame(Step);
            Thread.Sleep(2);
        }
    }

    /// <summary>
    /// Handles what the network brings, without running frames, until the condition holds: game time
    /// stands still while a reply the game waits for only a short real time is on its way.
    /// </summary>
    public void AwaitNetwork(Func<bool> condition, string what, double seconds = 20)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!condition())
        {
            Assert.True(clock.Elapsed.TotalSeconds < seconds, "timed out waiting for: " + what);
            Thread.Sleep(2);
            Client.Instance.UpdateNetMessage();
        }
    }

    /// <summary>Runs that many frames of <see cref="Step"/>.</summary>
    public void RunFrames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Host.Frame(Step);
        }
    }

    /// <summary>A loopback address where nothing listens.</summary>
    public static string UnusedAddress()
    {
        var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        listener.Start();
        int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return "http://127.0.0.1:" + port;
    }

    public void Dispose()
    {
        // The game's Client is a singleton: close it and handle what it still received, so that
        // no reply of this test reaches the next one.
        Client.Instance.Disconnect();
        Thread.Sleep(50);
        Client.Instance.UpdateNetMessage();
        Client.Instance.ResetStateForLogin();
        Host.Reset();
        Server.Dispose();
        try
        {
            Directory.Delete(DataPath, true);
        }
        catch (IOException)
        {
        }
    }
}
