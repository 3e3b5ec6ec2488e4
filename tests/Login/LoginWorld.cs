using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Helpers of the login tests: a booted world whose game statics start as in a new process, and
/// the log lines the game writes.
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

    /// <summary>Runs frames covering that many seconds of game time.</summary>
    public static void RunSeconds(this TestWorld world, float seconds)
    {
        world.RunFrames((int)Math.Ceiling(seconds / TestWorld.Step));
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

        public bool Contains(string text)
        {
            lock (Lines)
                return Lines.Exists(l => l.Contains(text));
        }

        public void Dispose()
        {
            Application.logMessageReceived -= OnLog;
        }
    }
}
