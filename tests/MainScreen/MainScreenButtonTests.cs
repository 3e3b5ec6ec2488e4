/*
 * Drives UI.Instance's buttons through a TestWorld and checks, for each screen, how many requests
 * of that screen's type reached the server and what the opened screen then shows. Requests are
 * counted from the queue that Record fills. Record is therefore called before EnterGame or
 * EnterPond, so the queue holds every request from the start. Player data is changed on the server
 * before the click without reaching the client's cache, so a filled screen shows that the click's
 * own request fetched it.
 */
extern alias server;

using System.Collections.Concurrent;
using System.Linq;
using UnityEngine;
using Xunit;
using static MainScreenTests;

/// <summary>
/// The main screen's buttons that open the other screens, each after asking the server for what
/// that screen shows.
/// </summary>
public class MainScreenButtonTests
{
    /// <summary>
    /// Counts only the recorded messages that are of type T, so requests of other screens in the
    /// same queue don't change the result.
    /// </summary>
    static int Count<T>(ConcurrentQueue<object> received)
    {
        return received.OfType<T>().Count();
    }

    [Fact]
    public void TheCollectionButtonAsksForTheFishTagsAndOpensTheCollectionWithThem()
    {
        using (var world = new TestWorld())
        {
            // Recorded before entering, so any request sent during login is in the queue too and
            // would push the count below past one.
            var received = Record(world);
            EnterGame(world);
            // Caught since the tags came with the login: only the request brings it.
            world.Server.ModifyPlayer(UserName(world),
                p => p.FishTags[1000101] = new server::protobuf.FishTagInfo { config_id = 1000101, state = 1, count = 1, red_dot = 1 }, false);
            // The false argument leaves the client's cache as it was, which this check confirms;
            // the screen can only show the tag if the click's request fetches it.
            Assert.Null(CacheMgr.Instance.bagCache.GetaFishTag(1000101));

            Host.Click(UI.Instance.btnCollect.gameObject);
            world.RunUntil(() => CollectUI.Instance != null, "the collection");
            // Exactly one ReqFishTagList: the click asked once, and nothing else asked for the
            // tags since recording began.
            Assert.Equal(1, Count<server::protobuf.ReqFishTagList>(received));
            // One frame lets the opened screen fill its views before they are read.
            world.RunFrames(1);
            // Its first category (quality 0) counts the fish.
            Eel.UGUI.UICollectUIView view = CollectUI.Instance.GetComponent<Eel.UGUI.UICollectUIView>();
            // The slider text begins with the caught count, here 1 for the single tag added above,
            // followed by a slash.
            Assert.StartsWith("1/", view.scrollview2_viewport_content_categoryitem_uicategoryitemview.slider_value_text.text);
            // The collection hides the main screen while it is open.
            Assert.False(Shown(UI.Instance));
            Host.Click(view.closebutton_button.gameObject);
            world.RunFrames(1);
            // Compared with == rather than Assert.Null so Unity's destroyed-object equality
            // applies: a closed screen whose object was destroyed counts as null.
            Assert.True(CollectUI.Instance == null);
            Assert.True(Shown(UI.Instance));
        }
    }

    [Fact]
    public void FishTagsTheServerSendsUnaskedOpenNothing()
    {
        using (var world = new TestWorld())
        {
            EnterGame(world);
            // As after a catch: the tags come with no request.
            var tags = new server::protobuf.AckFishTagList();
            tags.tags.Add(new server::protobuf.FishTagInfo { config_id = 1000101, state = 1, count = 1, red_dot = 1 });
            world.Server.Push(UserName(world), server::PBProtocol.PBProtocol.AckFishTagList, tags);
            // Waiting for the cache proves the push was handled, so the null check below can't
            // pass merely because the message had not arrived yet.
            world.RunUntil(() => CacheMgr.Instance.bagCache.GetaFishTag(1000101) != null, "the pushed tags");
            // Five more frames give any screen the push might open time to appear.
            world.RunFrames(5);
            Assert.True(CollectUI.Instance == null);
        }
    }

    [Fact]
    public void TheBuffButtonAsksForTheBoostsAndOpensTheirList()
    {
        using (var world = new TestWorld())
        {
            var received = Record(world);
            EnterPond(world, 6);
            // Until is set 100 seconds past the server clock, so the boost is still running when
            // the client asks for it.
            world.Server.ModifyPlayer(UserName(world), p => p.Buffs.Add(new server::StandIn.PlayerState.Buff
                { WheelId = 3, Until = world.Server.Clock().AddSeconds(100), Param = "2" }), false);
            // Nothing is cached yet, so whatever the list shows must come from the click's
            // ReqBufferTimeout.
            Assert.Empty(CacheMgr.Instance.bufferCache.ackBuffers.buffers);

            Host.Click(UI.Instance.btnBuff.gameObject);
            world.RunUntil(() => BuffUI.Instance != null, "the boosts");
            Assert.Equal(1, Count<server::protobuf.ReqBufferTimeout>(received));
            world.RunFrames(1);
            // The item's name is wheel 3's name_result, matching the WheelId of the boost added
            // above.
            Assert.Equal(Data.GetWheel(3).name_result, BuffUI.Instance.GetComponentInChildren<Eel.UGUI.UIBuffItemView>().name_text.text);
        }
    }

    [Fact]
    public void TheSettingButtonOpensTheSettingsShowingThem()
    {
        using (var world = new TestWorld())
        {
            EnterGame(world);
            Engine.setting.music = false;
            Host.Click(UI.Instance.btnSetting.gameObject);
            // Checked straight after the click with no frames run: the settings open at once, with
            // no server reply to wait for.
            Assert.True(UIPanelSetting.Instance != null);
            world.RunFrames(1);
            // Music was set to false just before the click, so the toggle must follow the setting;
            // shake is compared with whatever value it holds.
            Assert.False(UIPanelSetting.Instance.toggleMusic.isOn);
            Assert.Equal(Engine.setting.shake, UIPanelSetting.Instance.toggleShake.isOn);
        }
    }

    [Fact]
    public void TheWheelAsksForItsItemsOnceAndOpensWithThem()
    {
        using (var world = new TestWorld())
        {
            var received = Record(world);
            EnterPond(world, 6);
            // What ResultUI does when it closes with the wheel full.
            UI.Instance.OnWheelClick();
            // Clicked twice before any frame runs; the second click must not add a request while
            // the first is still pending.
            UI.Instance.OnWheelClick();
            world.RunUntil(() => WheelUI.Instance != null, "the wheel");
            Assert.Equal(1, Count<server::protobuf.ReqWheelItems>(received));
            // The cached items match the server's list id for id and in the same order.
            Assert.Equal(world.Server.GetPlayer(UserName(world)).WheelItems.Select(i => i.id),
                CacheMgr.Instance.wheelCache.ackWheelItems.items.Select(i => i.id));

            // Open, it is not asked for again.
            UI.Instance.OnWheelClick();
            // Five frames give a third request time to reach the server; the count stays at one.
            world.RunFrames(5);
            Assert.Equal(1, Count<server::protobuf.ReqWheelItems>(received));
        }
    }
}
