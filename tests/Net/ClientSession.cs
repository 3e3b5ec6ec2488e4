extern alias server;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using protobuf;
using Xunit;
using StandInServer = server::StandIn.StandInServer;

/// <summary>
/// The game's Client singleton driven by a test without the engine: HTTP login as LoginUI does it,
/// connect, send with the game's framing, and wait for replies by pumping UpdateNetMessage.
/// </summary>
public sealed class ClientSession : IDisposable
{
    /// <summary>The Client is one singleton with static callbacks: its tests run one at a time.</summary>
    public const string Collection = "game Client";

    public readonly StandInServer Server;
    readonly List<object> _received = new List<object>();

    public ClientSession(StandInServer server)
    {
        Server = server;
        Client.Instance.Disconnect();
        Client.Instance.ResetStateForLogin();
    }

    /// <summary>Keeps every message of this id that arrives, for Await.</summary>
    public ClientSession Record<T>(PBProtocol.PBProtocol id) where T : class
    {
        Client.RegistCallback<T>(id, m => { lock (_received) _received.Add(m); });
        return this;
    }

    /// <summary>The first not yet taken message of type T, waiting for it (bounded).</summary>
    public T Await<T>(string what = null, double seconds = 10) where T : class
    {
        var clock = Stopwatch.StartNew();
        while (true)
        {
            Client.Instance.UpdateNetMessage();
            lock (_received)
            {
                var i = _received.FindIndex(m => m is T);
                if (i >= 0)
                {
                    var m = (T)_received[i];
                    _received.RemoveAt(i);
                    return m;
                }
            }
            Assert.True(clock.Elapsed.TotalSeconds < seconds, "timed out waiting for " + (what ?? typeof(T).Name));
            Thread.Sleep(5);
        }
    }

    public bool Holds<T>() where T : class
    {
        lock (_received)
            return _received.Exists(m => m is T);
    }

    public JsonElement HttpLogin(string name, string pwd)
    {
        using var http = new HttpClient();
        var text = http.GetStringAsync($"{Server.HttpAddress}/official/login?channelUname={name}&os=andriod&ch=1066&pwd={pwd}").Result;
        return JsonDocument.Parse(text).RootElement.Clone();
    }

    public void Connect(int port)
    {
        bool? result = null;
        Client.Instance.BeginConnect("127.0.0.1", port, ok => result = ok);
        var clock = Stopwatch.StartNew();
        while (result == null && clock.Elapsed.TotalSeconds < 10)
        {
            Client.Instance.UpdateNetMessage();
            Thread.Sleep(5);
        }
        Assert.True(result == true, "connected to the stand-in game server");
    }

    public static ReqLogin LoginRequest(JsonElement ack) => new ReqLogin
    {
        userName = ack.GetProperty("username").GetString(), sessionKey = ack.GetProperty("sessionKey").GetString(),
        channel = 1066, gId = ack.GetProperty("id").GetInt32(), accId = ack.GetProperty("accId").GetInt32(), nickName = "n",
    };

    /// <summary>A new guest logged in and in the game; returns its user name.</summary>
    public string LoginGuest()
    {
        Record<AckEnterGame>(PBProtocol.PBProtocol.AckEnterGame);
        var ack = HttpLogin("guest-" + Guid.NewGuid().ToString("N"), "y");
        Connect(ack.GetProperty("port").GetInt32());
        Client.Instance.SendMessage(PBProtocol.PBProtocol.ReqLogin, LoginRequest(ack), false, false);
        Await<AckEnterGame>();
        return ack.GetProperty("username").GetString();
    }

    /// <summary>A cached request, as the game's caches send them (without the loading panel).</summary>
    public void Send<T>(PBProtocol.PBProtocol id, T msg) where T : class =>
        Client.Instance.SendMessage(id, msg, true, false);

    /// <summary>
    /// Stops the server first and lets the client's receive thread see the end of its stream, so
    /// that no late read lands in the buffers Disconnect resets; then drops what is still queued.
    /// </summary>
    public void Dispose()
    {
        Server.Dispose();
        Thread.Sleep(50);
        Client.Instance.Disconnect();
        Client.Instance.UpdateNetMessage();
        Client.Instance.ResetStateForLogin();
    }
}
