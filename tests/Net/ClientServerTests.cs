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
/// The game's own Client (framing, sequence numbers, resend cache) talking to the stand-in server
/// over loopback. The server is referenced under the extern alias "server" because it compiles
/// the same message classes as the game; tests name the game's classes and only the server's API.
/// </summary>
public sealed class ClientServerTests : IDisposable
{
    readonly StandInServer _server = StandInServer.Start(TestWorldFolder(), seed: 7);
    readonly List<object> _received = new List<object>();

    static string TestWorldFolder() => server::StandIn.ServerOptions.DefaultFolder();

    public ClientServerTests()
    {
        Client.Instance.Disconnect();
        Client.Instance.ResetStateForLogin();
        Record<AckLogin>(PBProtocol.PBProtocol.AckLogin);
        Record<AckEnterGame>(PBProtocol.PBProtocol.AckEnterGame);
        Record<AckInitPlayerInfo>(PBProtocol.PBProtocol.AckInitPlayerInfo);
        Record<AckEnterDungeon>(PBProtocol.PBProtocol.AckEnterDungeon);
        Record<AckReLogin>(PBProtocol.PBProtocol.AckReLogin);
        Record<AckTips>(PBProtocol.PBProtocol.AckTips);
    }

    void Record<T>(PBProtocol.PBProtocol id) where T : class =>
        Client.RegistCallback<T>(id, m => { lock (_received) _received.Add(m); });

    T Await<T>(string what, double seconds = 10) where T : class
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
            Assert.True(clock.Elapsed.TotalSeconds < seconds, "timed out waiting for " + what);
            Thread.Sleep(5);
        }
    }

    JsonElement HttpLogin(string name, string pwd)
    {
        using var http = new HttpClient();
        var text = http.GetStringAsync($"{_server.HttpAddress}/official/login?channelUname={name}&os=andriod&ch=1066&pwd={pwd}").Result;
        return JsonDocument.Parse(text).RootElement.Clone();
    }

    void Connect(int port)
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

    ReqLogin LoginRequest(JsonElement ack) => new ReqLogin
    {
        userName = ack.GetProperty("username").GetString(), sessionKey = ack.GetProperty("sessionKey").GetString(),
        channel = 1066, gId = ack.GetProperty("id").GetInt32(), accId = ack.GetProperty("accId").GetInt32(), nickName = "n",
    };

    [Fact]
    public void LoginThroughClientFramingGetsAckLoginAndTheProfile()
    {
        var ack = HttpLogin("guest-" + Guid.NewGuid().ToString("N"), "y");
        Assert.Equal(1, ack.GetProperty("code").GetInt32());
        Connect(ack.GetProperty("port").GetInt32());

        Client.Instance.SendMessage(PBProtocol.PBProtocol.ReqLogin, LoginRequest(ack), false, false);

        Assert.Equal(0, Await<AckLogin>("AckLogin").code);
        var info = Await<AckInitPlayerInfo>("AckInitPlayerInfo").playinfo;
        Assert.True(info.gold.HasValue && info.useRod.HasValue && info.useLine.HasValue && info.useFloat.HasValue);
        Await<AckEnterGame>("AckEnterGame");
    }

    [Fact]
    public void LoginWithAnUnknownSessionIsRefused()
    {
        var ack = HttpLogin("acc-" + Guid.NewGuid().ToString("N"), "secret");
        Connect(ack.GetProperty("port").GetInt32());
        var req = LoginRequest(ack);
        req.sessionKey = "not-the-session";

        Client.Instance.SendMessage(PBProtocol.PBProtocol.ReqLogin, req, false, false);

        Assert.NotEqual(0, Await<AckLogin>("AckLogin").code);
    }

    [Fact]
    public void SecondAccountLoginWithAnotherPasswordIsRefused()
    {
        var name = "acc-" + Guid.NewGuid().ToString("N");
        Assert.Equal(1, HttpLogin(name, "first").GetProperty("code").GetInt32());

        var refused = HttpLogin(name, "other").GetProperty("code").GetInt32();

        Assert.NotEqual(1, refused);
        Assert.Equal(1, HttpLogin(name, "first").GetProperty("code").GetInt32());
    }

    [Fact]
    public void AfterADroppedConnectionReloginAcknowledgesAndResentRequestsAreNotRepeated()
    {
        var ack = HttpLogin("guest-" + Guid.NewGuid().ToString("N"), "y");
        var name = ack.GetProperty("username").GetString();
        Connect(ack.GetProperty("port").GetInt32());
        Client.Instance.SendMessage(PBProtocol.PBProtocol.ReqLogin, LoginRequest(ack), false, false);
        Await<AckEnterGame>("AckEnterGame");
        Client.Instance.SendMessage(PBProtocol.PBProtocol.ReqEnterDungeon, new ReqEnterDungeon(), true, false);
        Await<AckEnterDungeon>("AckEnterDungeon");
        int entered = 0;
        _server.Received += (user, id, m) => { if (user == name && id == server::PBProtocol.PBProtocol.ReqEnterDungeon) Interlocked.Increment(ref entered); };

        Assert.True(_server.DropConnection(name));
        Connect(ack.GetProperty("port").GetInt32());
        var relogin = new ReqReLogin
        {
            userName = name, sessionKey = ack.GetProperty("sessionKey").GetString(), channel = 1066,
            gId = ack.GetProperty("id").GetInt32(), accId = ack.GetProperty("accId").GetInt32(),
            recvSequenceNo = Client.Instance.recivedServerSequenceNo,
        };
        Client.Instance.SendMessage(PBProtocol.PBProtocol.ReqReLogin, relogin, false, false);
        var reloginAck = Await<AckReLogin>("AckReLogin");
        Assert.Equal(0, reloginAck.code);
        Assert.Equal(1, reloginAck.recvSequenceNo);

        // The client resends its whole cache (as Engine's reconnect does with a stale ack): the
        // server has the request already and must not answer it twice.
        Client.Instance.SendCachedPackages();
        Assert.True(_server.PushTips(name, null, "after resend"));
        Assert.Equal("after resend", Await<AckTips>("AckTips").tips_content);
        Assert.Equal(0, entered);
        lock (_received)
            Assert.DoesNotContain(_received, m => m is AckEnterDungeon);
    }

    public void Dispose()
    {
        Client.Instance.Disconnect();
        Client.Instance.ResetStateForLogin();
        _server.Dispose();
    }
}
