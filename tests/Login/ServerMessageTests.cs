/*
 * Tests messages the server pushes during play. Each test starts from LoginWorld.InGame and has
 * the server push one or more messages to the guest. It then waits for the client to react and
 * checks the message box, the connection, the login cache, or the player and bag caches. Every
 * push must report success, which is asserted before any wait.
 */
extern alias server;

using Xunit;
using S = server::protobuf;
using Id = server::PBProtocol.PBProtocol;

/// <summary>
/// What the server pushes in the game: AckDisconnect, AckTips, AckReddot, and the profile and bag
/// updates that keep the player's caches in step.
/// </summary>
public class ServerMessageTests
{
    [Fact]
    public void AckDisconnectShowsItsTipAndGoesBackToLoginWithoutReconnecting()
    {
        using (var world = LoginWorld.InGame())
        using (var requests = new LoginWorld.Requests(world))
        {
            // AckDisconnect carries a tip code, and the client must show that code's tip.
            Assert.True(world.Server.PushDisconnect(LoginWorld.Guest, 2003));

            Assert.Equal(Data.GetTipString(2003), world.AwaitMessage());
            // After three seconds the client is still disconnected, so it did not reconnect while
            // the box was open.
            world.RunSeconds(3);
            Assert.False(Client.Instance.isConnected);
            world.PressOk();
            world.RunUntil(() => LoginUI.Instance != null, "the login screen");
            world.RunUntil(() => UI.Instance != null, "the main screen after the new login");
            // Leaving happened through a fresh login; the server saw no ReqReLogin.
            Assert.Empty(requests.Of("ReqReLogin"));
        }
    }

    [Fact]
    public void AckTipsShowsItsTextOrItsTip()
    {
        using (var world = LoginWorld.InGame())
        {
            // With text given, the box shows that text; without it, the box shows the code's tip.
            Assert.True(world.Server.PushTips(LoginWorld.Guest, 2003, "鱼塘维护中"));
            Assert.Equal("鱼塘维护中", world.AwaitMessage());
            UIPanelMessageBox.CloseImmediate();

            Assert.True(world.Server.PushTips(LoginWorld.Guest, 2003));
            Assert.Equal(Data.GetTipString(2003), world.AwaitMessage());
        }
    }

    [Fact]
    public void AckReddotIsKeptInTheLoginCache()
    {
        using (var world = LoginWorld.InGame())
        {
            // The red dot's ui_id and state are stored as pushed.
            Assert.True(world.Server.PushReddot(LoginWorld.Guest, 7, 1));
            world.RunUntil(() => CacheMgr.Instance.loginCache.reddot != null, "the red dot");
            Assert.Equal(7, CacheMgr.Instance.loginCache.reddot.ui_id);
            Assert.Equal(1, CacheMgr.Instance.loginCache.reddot.state);
        }
    }

    [Fact]
    public void ProfileUpdateMergesIntoTheProfileAndAdCooldownsCountDown()
    {
        using (var world = LoginWorld.InGame())
        {
            var profile = CacheMgr.Instance.player.playerInfo;
            int rod = profile.useRod.Value;
            // The update sets only gold and a cooldown of 10. useRod and nick_name must keep their
            // values, so the update is merged into the existing PlayerInfo.
            var update = new S.PBPlayerInfo { id = profile.id, gold = 4321, ad_refresh_scene_cd = 10 };
            Assert.True(world.Server.Push(LoginWorld.Guest, Id.AckUpdatePlayerInfo, new S.AckUpdatePlayerInfo { playinfo = update }));
            world.RunUntil(() => profile.gold == 4321, "the new gold");

            // The cached profile object is the same instance, updated in place.
            Assert.Same(profile, CacheMgr.Instance.player.playerInfo);
            Assert.Equal(rod, profile.useRod);
            Assert.NotNull(profile.nick_name);
            world.RunSeconds(4);
            // The cooldown counts down in game time: 10 − 4 = 6, and the range allows for frame
            // rounding.
            Assert.InRange(profile.ad_refresh_scene_cd.Value, 5.5f, 6.1f);
            world.RunSeconds(7);
            // After 11 s in total it stops at zero and does not go below.
            Assert.Equal(0f, profile.ad_refresh_scene_cd);

            // An init reply for a player with nothing equipped is stored all the same.
            var bare = new S.PBPlayerInfo { id = profile.id, gold = 5 };
            Assert.True(world.Server.Push(LoginWorld.Guest, Id.AckInitPlayerInfo, new S.AckInitPlayerInfo { playinfo = bare }));
            world.RunUntil(() => CacheMgr.Instance.player.playerInfo.gold == 5, "the init reply");
        }
    }

    [Fact]
    public void BagAndUsedItemsFollowTheServersUpdatesAndDeletes()
    {
        using (var world = LoginWorld.InGame())
        {
            BagCache bag = CacheMgr.Instance.bagCache;
            var rod = bag.rods[0];
            // changed keeps the rod's id with level + 1 and durability 7; added is a new rod with
            // id 900.
            var changed = new S.RodItemInfo { id = rod.id, config_id = rod.config_id, level = rod.level + 1, durability = 7, skin_index = rod.skin_index };
            var added = new S.RodItemInfo { id = 900, config_id = rod.config_id, level = 1, durability = 100 };
            var update = new S.AckUpdateBag();
            update.rods.Add(changed);
            update.rods.Add(added);
            Assert.True(world.Server.Push(LoginWorld.Guest, Id.AckUpdateBag, update));
            world.RunUntil(() => bag.GetRod(900) != null, "the new rod");
            // The existing rod object stays in the bag and receives the new durability in place.
            Assert.Same(rod, bag.GetRod(rod.id));
            Assert.Equal(7, rod.durability);

            var delete = new S.AckDelBagItem();
            delete.itemIds.Add(900);
            Assert.True(world.Server.Push(LoginWorld.Guest, Id.AckDelBagItem, delete));
            world.RunUntil(() => bag.GetRod(900) == null, "the rod deleted");
            // Deleting id 900 leaves the other rod untouched.
            Assert.Same(rod, bag.GetRod(rod.id));

            var used = new S.AckUpdateUsed();
            // Adds a used line with id 901, reusing the config of the bag's first line.
            used.lines.Add(new S.LineItemInfo { id = 901, config_id = bag.lines[0].config_id, level = 1 });
            Assert.True(world.Server.Push(LoginWorld.Guest, Id.AckUpdateUsed, used));
            world.RunUntil(() => bag.usedlines.Exists(l => l.id == 901), "the used line");
            int usedRods = bag.usedrods.Count;

            var unuse = new S.AckDelBagItem();
            unuse.itemIds.Add(901);
            // AckDelUsedItem is sent as an AckDelBagItem message. It must remove 901 from
            // usedlines only, leaving used rods and the bag's lines as they were.
            Assert.True(world.Server.Push(LoginWorld.Guest, Id.AckDelUsedItem, unuse));
            world.RunUntil(() => !bag.usedlines.Exists(l => l.id == 901), "the used line deleted");
            Assert.Equal(usedRods, bag.usedrods.Count);
            Assert.NotNull(bag.GetLine(bag.lines[0].id));
        }
    }
}
