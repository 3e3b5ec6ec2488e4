extern alias server;

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Helpers of the login tests: a booted world whose game statics start as in a new process, the
/// message box, game time with the network in step, the requests the server handles and the
/// lines the game logs.
/// </summary>
public static class LoginWorld
{
    /// <summary>
    /// A world booted as the start does, with no login reply left from another test; afterBoot
    /// runs before the first frame (PlayerPrefs are then those of the world's data folder).
    /// </summary>
    public static TestWorld Start(Action<TestWorld> afterBoot = null, string loginServer = null)
    {
        Engine.ack = null;
        var world = new TestWorld();
        if (loginServer != null)
            world.Options.LoginServer = loginServer;
        world.Boot();
        afterBoot?.Invoke(world);
        return world;
    }

    /// <summary>An HTTP login on the server, as another device would make it: sets a new account's password.</summary>
    public static void HttpLogin(this TestWorld world, string name, string password)
    {
        using (var http = new System.Net.Http.HttpClient())
        {
            http.GetStringAsync(world.Server.HttpAddress + "/official/login?channelUname=" + name + "&pwd=" + password).Wait();
        }
    }

    /// <summary>The message box's text, once it is open.</summary>
    public static string AwaitMessage(this TestWorld world)
    {
        world.RunUntil(() => UIPanelMessageBox.Instance != null, "the message box");
        // The box binds its buttons in Start, on the frame after it opened.
        world.RunFrames(1);
        return UIPanelMessageBox.Instance.tips.text;
    }

    /// <summary>Presses the message box's OK.</summary>
    public static void PressOk(this TestWorld world)
    {
        Xunit.Assert.True(Host.Click(UIPanelMessageBox.Instance.btnSure.gameObject));
    }

    /// <summary>
    /// Runs frames covering that many seconds of game time, each with RunUntil's short real sleep so
    /// that the network keeps pace with the game's clock.
    /// </summary>
    public static void RunSeconds(this TestWorld world, float seconds)
    {
        int frames = (int)Math.Ceiling(seconds / TestWorld.Step);
        world.RunUntil(() => frames-- <= 0, seconds + " s of game time", 60);
    }

    /// <summary>The stored guid: the guest's user name on the server.</summary>
    public static string Guest => PlayerPrefs.GetString("guid");

    /// <summary>Collects the game's log lines while in use.</summary>
    public sealed class Log : IDisposable
    {
        public readonly List<string> Lines = new List<string>();

        public Log()
        {
            Application.logMessageReceived += OnLog;
        }

        void OnLog(string condition, string stackTrace, LogType type)
        {
            lock (Lines)
                Lines.Add(condition);
        }

        /// <summary>Whether a line starting with that text was logged.</summary>
        public bool Has(string start)
        {
            lock (Lines)
                return Lines.Exists(l => l.StartsWith(start));
        }

        /// <summary>How many times exactly that line was logged.</summary>
        public int Count(string line)
        {
            lock (Lines)
                return Lines.FindAll(l => l == line).Count;
        }

        public void Dispose()
        {
            Application.logMessageReceived -= OnLog;
        }
    }

    /// <summary>A world logged in as its guest, on the main screen.</summary>
    public static TestWorld InGame()
    {
        var world = Start();
        world.RunUntil(() => UI.Instance != null, "the main screen");
        world.RunFrames(1);
        return world;
    }

    /// <summary>The requests the server handles while in use: (user, message id name, message).</summary>
    public sealed class Requests : IDisposable
    {
        readonly TestWorld _world;
        readonly List<(string user, string id, object msg)> _seen = new List<(string, string, object)>();

        public Requests(TestWorld world)
        {
            _world = world;
            _world.Server.Received += OnReceived;
        }

        void OnReceived(string user, server::PBProtocol.PBProtocol id, object msg)
        {
            lock (_seen)
                _seen.Add((user, id.ToString(), msg));
        }

        /// <summary>The messages of that id (e.g. "ReqHeart") the server got.</summary>
        public List<object> Of(string id)
        {
            lock (_seen)
                return _seen.FindAll(r => r.id == id).ConvertAll(r => r.msg);
        }

        public void Dispose()
        {
            _world.Server.Received -= OnReceived;
        }
    }
}
