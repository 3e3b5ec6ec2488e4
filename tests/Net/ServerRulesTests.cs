extern alias server;

using System;
using System.Linq;
using protobuf;
using Xunit;
using ServerOptions = server::StandIn.ServerOptions;
using StandInServer = server::StandIn.StandInServer;

/// <summary>
/// The stand-in server's rules, asked through the game's Client: replies are computed from the
/// request, the player's state and the game's data tables (StreamingAssets/data).
/// </summary>
[Collection(ClientSession.Collection)]
public sealed class ServerRulesTests : IDisposable
{
    readonly ClientSession _s;
    readonly string _name;
    server::StandIn.GameTables T => _s.Server.Tables;
    server::StandIn.PlayerState P => _s.Server.GetPlayer(_name);

    public ServerRulesTests()
    {
        var server = new StandInServer(new ServerOptions { HttpPort = 0, TcpPort = 0, Seed = 3, TwinkleChance = 0, TaskCount = 0 });
        server.Start();
        _s = new ClientSession(server)
            .Record<AckRodRepair>(PBProtocol.PBProtocol.AckRodRepair)
            .Record<AckFightResult>(PBProtocol.PBProtocol.AckFightResult)
            .Record<AckFightDoResult>(PBProtocol.PBProtocol.AckFightDoResult)
            .Record<AckWheelResult>(PBProtocol.PBProtocol.AckWheelResult)
            .Record<AckFishManReturn>(PBProtocol.PBProtocol.AckFishManReturn)
            .Record<AckGetTaskReward>(PBProtocol.PBProtocol.AckGetTaskReward);
        _name = _s.LoginGuest();
    }

    [Fact]
    public void RepairingTheRodForGoldCostsRepairPriceTimesEndurance()
    {
        var row = T.GetRod(P.UsedRod.level);
        _s.Server.ModifyPlayer(_name, p => { p.UsedRod.durability = 0; p.Gold = 5000; }, push: false);

        _s.Send(PBProtocol.PBProtocol.ReqRodRepair, new ReqRodRepair { id = P.Info.useRod.Value });

        Assert.Equal(0, _s.Await<AckRodRepair>().code);
        Assert.Equal(5000 - row.repair_price * row.endurance, P.Gold);
        Assert.Equal(row.endurance, P.UsedRod.durability);
    }

    [Fact]
    public void RepairingWithoutEnoughGoldIsRefused()
    {
        _s.Server.ModifyPlayer(_name, p => { p.UsedRod.durability = 0; p.Gold = 0; }, push: false);

        _s.Send(PBProtocol.PBProtocol.ReqRodRepair, new ReqRodRepair { id = P.Info.useRod.Value });

        Assert.NotEqual(0, _s.Await<AckRodRepair>().code);
        Assert.Equal(0, P.UsedRod.durability);
    }

    [Fact]
    public void AnAdRepairIsFreeAndThenWaitsForItsCooldown()
    {
        _s.Server.ModifyPlayer(_name, p => p.UsedRod.durability = 0, push: false);
        int gold = P.Gold;

        _s.Send(PBProtocol.PBProtocol.ReqRodRepair, new ReqRodRepair { id = P.Info.useRod.Value, type = 1 });
        Assert.Equal(0, _s.Await<AckRodRepair>().code);
        _s.Send(PBProtocol.PBProtocol.ReqRodRepair, new ReqRodRepair { id = P.Info.useRod.Value, type = 1 });

        Assert.NotEqual(0, _s.Await<AckRodRepair>().code);
        Assert.Equal(gold, P.Gold);
        Assert.Equal(Math.Min(T.GetRod(P.UsedRod.level).endurance, T.constant.ad_repair_rod_num), P.UsedRod.durability);
    }

    [Fact]
    public void AFishIsNewOnlyTheFirstTimeItIsCaught()
    {
        int size = T.FishSizes().First();
        _s.Send(PBProtocol.PBProtocol.ReqFightResult, new ReqFightResult { fish_size = size, type = 0 });
        var first = _s.Await<AckFightResult>();
        Assert.Equal(1, first.new_fish);

        AckFightResult again;
        do
        {
            _s.Send(PBProtocol.PBProtocol.ReqFightResult, new ReqFightResult { fish_size = size, type = 0 });
            again = _s.Await<AckFightResult>();
        } while (again.fish_id != first.fish_id);

        Assert.Equal(0, again.new_fish);
        Assert.Equal(size, T.GetFish(T.GetItem(first.fish_id.Value).sub_id).size);
    }

    [Fact]
    public void SellingAfterAnAdPaysTheDoubledPriceAndFillsTheWheel()
    {
        _s.Send(PBProtocol.PBProtocol.ReqFightResult, new ReqFightResult { fish_size = T.FishSizes().First(), type = 0 });
        var fish = T.GetItem(_s.Await<AckFightResult>().fish_id.Value);
        int gold = P.Gold;

        _s.Send(PBProtocol.PBProtocol.ReqFightDoResult, new ReqFightDoResult { type = 2 });

        var ack = _s.Await<AckFightDoResult>();
        Assert.Equal(0, ack.code);
        Assert.Equal(fish.sell_price * T.constant.ad_sell_reward_rate, ack.reward.Single().count);
        Assert.Equal(gold + ack.reward.Single().count, P.Gold);
        Assert.Equal(1, P.WheelProgress);
    }

    [Fact]
    public void SellingWithoutACatchIsRefused()
    {
        _s.Send(PBProtocol.PBProtocol.ReqFightDoResult, new ReqFightDoResult { type = 0 });

        Assert.NotEqual(0, _s.Await<AckFightDoResult>().code);
    }

    [Fact]
    public void TheWheelSpinsOnlyWithAFullBar()
    {
        _s.Send(PBProtocol.PBProtocol.ReqWheelResult, new ReqWheelResult());
        Assert.NotEqual(0, _s.Await<AckWheelResult>().code);
        _s.Server.ModifyPlayer(_name, p => { p.WheelProgress = T.constant.wheel_uplimit; p.WheelOpState = 1; });

        _s.Send(PBProtocol.PBProtocol.ReqWheelResult, new ReqWheelResult());

        var ack = _s.Await<AckWheelResult>();
        Assert.Equal(0, ack.code);
        Assert.Equal(P.WheelResult, ack.result);
        Assert.Equal(0, P.WheelProgress);
    }

    [Fact]
    public void TheFishermanComesBackOnlyAfterHisTime()
    {
        var now = DateTime.UtcNow;
        _s.Server.Clock = () => now;
        _s.Server.ModifyPlayer(_name, p => p.TaskState = 1, push: false);
        _s.Send(PBProtocol.PBProtocol.ReqGetTaskReward, new ReqGetTaskReward());
        Assert.Equal(0, _s.Await<AckGetTaskReward>().code);

        _s.Send(PBProtocol.PBProtocol.ReqFishManReturn, new ReqFishManReturn());
        Assert.Equal(2005, _s.Await<AckFishManReturn>().code);
        now = now.AddSeconds(_s.Server.Options.FishManAwaySeconds + 1);
        _s.Send(PBProtocol.PBProtocol.ReqFishManReturn, new ReqFishManReturn());

        Assert.Equal(0, _s.Await<AckFishManReturn>().code);
        Assert.Equal(0, P.TaskState);
    }

    public void Dispose() => _s.Dispose();
}
