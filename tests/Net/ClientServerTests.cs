extern alias server;

using System;
using System.Threading;
using protobuf;
using Xunit;
using StandInServer = server::StandIn.StandInServer;

/// <summary>
/// The game's own Client (framing, sequence numbers, resend cache) talking to the stand-in server
/// over loopback. The server is referenced under the extern alias "server" because it compiles the
/// same message classes as the game: tests name the game's message classes, and of the server
/// only its API (StandIn.*).
/// </summary>
[Collection(ClientSession.Collection)]
public sealed class ClientServerTests : IDisposable
{
    readonly ClientSession _s = new ClientSession(StandInServer.Start(null, seed: 7));

    public ClientServerTests()
    {
        _s.Record<AckLogin>(PBProtocol.PBProtocol.AckLogin)
          .Record<AckInitPlayerInfo>(PBProtocol.PBProtocol.AckInitPlayerInfo)
          .Record<AckEnterDungeon>(PBProtocol.PBProtocol.AckEnterDungeon)
          .Record<AckReLogin>(PBProtocol.PBProtocol.AckReLogin)
          .Record<AckTips>(PBProtocol.PBProtocol.AckTips);
    }

    [Fact]
    public void LoginThroughClientFramingGetsAckLoginAndTheProfile()
    {
        _s.Record<AckEnterGame>(PBProtocol.PBProtocol.AckEnterGame);
        var ack = _s.HttpLogin("guest-" + Guid.NewGuid().ToString("N"), "y");
        Assert.Equal(1, ack.GetProperty("code").GetInt32());
        _s.Connect(ack.GetProperty("port").GetInt32());

        Client.Instance.SendMessage(PBProtocol.PBProtocol.ReqLogin, ClientSession.LoginRequest(ack), false, false);

        Assert.Equal(0, _s.Await<AckLogin>().code);
        var info = _s.Await<AckInitPlayerInfo>().playinfo;
        Assert.True(info.gold.HasValue && info.useRod.HasValue && info.useLine.HasValue && info.useFloat.HasValue);
        _s.Await<AckEnterGame>();
    }

    [Fact]
    public void LoginWithAnUnknownSessionIsRefused()
    {
        var ack = _s.HttpLogin("acc-" + Guid.NewGuid().ToString("N"), "secret");
        _s.Connect(ack.GetProperty("port").GetInt32());
        var req = ClientSession.LoginRequest(ack);
        req.sessionKey = "not-the-session";

        Client.Instance.SendMessage(PBProtocol.PBProtocol.ReqLogin, req, false, false);

        Assert.NotEqual(0, _s.Await<AckLogin>().code);
    }

    [Fact]
    public void AnAccountsLaterLoginWithAnotherPasswordIsRefused()
    {
        var name = "acc-" + Guid.NewGuid().ToString("N");
        Assert.Equal(1, _s.HttpLogin(name, "first").GetProperty("code").GetInt32());

        var refused = _s.HttpLogin(name, "other").GetProperty("code").GetInt32();

        Assert.NotEqual(1, refused);
        Assert.Equal(1, _s.HttpLogin(name, "first").GetProperty("code").GetInt32());
    }

    [Fact]
    public void AfterADroppedConnectionReloginAcknowledgesAndResentRequestsAreNotRepeated()
    {
        var name = _s.LoginGuest();
        var player = _s.Server.GetPlayer(name);
        _s.Send(PBProtocol.PBProtocol.ReqEnterDungeon, new ReqEnterDungeon());
        _s.Await<AckEnterDungeon>();
        int entered = 0;
        _s.Server.Received += (user, id, m) => { if (user == name && id == server::PBProtocol.PBProtocol.ReqEnterDungeon) Interlocked.Increment(ref entered); };

        Assert.True(_s.Server.DropConnection(name));
        _s.Connect(_s.Server.TcpPort);
        var relogin = new ReqReLogin
        {
            userName = name, sessionKey = player.SessionKey, channel = 1066, gId = 1, accId = player.AccId,
            recvSequenceNo = Client.Instance.recivedServerSequenceNo,
        };
        Client.Instance.SendMessage(PBProtocol.PBProtocol.ReqReLogin, relogin, false, false);
        var reloginAck = _s.Await<AckReLogin>();
        Assert.Equal(0, reloginAck.code);
        Assert.Equal(1, reloginAck.recvSequenceNo);

        // The client resends its whole cache (as Engine's reconnect does with a stale ack): the
        // server has the request already and must not answer it twice.
        Client.Instance.SendCachedPackages();
        Assert.True(_s.Server.PushTips(name, null, "after resend"));
        Assert.Equal("after resend", _s.Await<AckTips>().tips_content);
        Assert.Equal(0, entered);
        Assert.False(_s.Holds<AckEnterDungeon>());
    }

    [Fact]
    public void ReloginWithAForgottenSessionIsRefused()
    {
        var name = _s.LoginGuest();
        var player = _s.Server.GetPlayer(name);
        var key = player.SessionKey;
        _s.Server.EndSession(name);
        _s.Server.DropConnection(name);
        _s.Connect(_s.Server.TcpPort);

        Client.Instance.SendMessage(PBProtocol.PBProtocol.ReqReLogin,
            new ReqReLogin { userName = name, sessionKey = key, channel = 1066, gId = 1, accId = player.AccId }, false, false);

        Assert.NotEqual(0, _s.Await<AckReLogin>().code);
    }

    public void Dispose() => _s.Dispose();
}
