/*
 * Seeds the server with two timed boosts, sets the server's clock by hand, and opens the buff
 * screen once the client's cache holds both. The first test checks the rows, their m:ss countdowns
 * and the blur the screen turns on and off. The second moves the server clock past the short boost
 * and checks that the client reports it exactly once and hides its row.
 */
extern alias server;

using System;
using Eel.UGUI;
using UnityEngine;
using Xunit;
using Tests.Screens6;
using ServerBuff = server::StandIn.PlayerState.Buff;
using ServerTimeout = server::protobuf.ReqBufferTimeout;

/// <summary>The buffs screen (BuffUI) over the boosts the server keeps.</summary>
public class BuffTests
{
    /// <summary>
    /// Fixed start for the server clock, so every countdown is exact.
    /// </summary>
    static readonly DateTime Start = new DateTime(2026, 12, 14, 8, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// Gives the player a sell boost of 125 s and a shiny boost of 2 s on the server's clock, and
    /// opens the screen over the pond's blurred camera half a second after the list arrived.
    /// </summary>
    static UIBuffUIView Open(Screens6Session s)
    {
        DateTime clock = Start;
        // The server reads the time through this delegate, so a test moves time by swapping the
        // delegate.
        s.World.Server.Clock = () => clock;
        s.World.Server.ModifyPlayer(s.UserName, p =>
        {
            // Buffs are keyed by wheel id: id 3 is the sell boost and id 6 the shiny one in the
            // checks below.
            p.Buffs.Add(new ServerBuff { WheelId = 3, Until = clock.AddSeconds(125), Param = "2" });
            p.Buffs.Add(new ServerBuff { WheelId = 6, Until = clock.AddSeconds(2), Param = "20" });
        });
        s.World.RunUntil(() => CacheMgr.Instance.bufferCache.ackBuffers.buffers.Count == 2, "the buffs");
        // Half a second later, so the screen's one-second ticks fall between whole seconds of the list.
        s.World.RunFrames(15);
        // Opening here, 15 frames after the list arrived, puts the screen's ticks half a second
        // off the list's whole seconds.
        BuffUI.Open();
        s.World.RunFrames(1);
        return BuffUI.Instance.GetComponent<UIBuffUIView>();
    }

    static UIBuffItemView Row(UIBuffUIView view, int i)
    {
        return view.scrollview_viewport_content_gridlayoutgroup.transform.GetChild(i).GetComponent<UIBuffItemView>();
    }

    [Fact]
    public void BuffsShowOneRowEachWithACountdownRefreshedEverySecond()
    {
        using (var s = new Screens6Session())
        {
            UIBuffUIView view = Open(s);

            UIBuffItemView sell = Row(view, 0), shiny = Row(view, 1);
            Assert.Equal("卖鱼加成", sell.name_text.text);
            Assert.NotNull(sell.icon_image.sprite);
            // 125 s shows as 2:05: two whole minutes and five seconds.
            Assert.Equal("卖鱼价格2倍，剩余125秒", sell.desc_text.text);
            Assert.Equal("2:05", sell.time_text.text);
            Assert.Equal("闪光鱼加成", shiny.name_text.text);
            Assert.Equal("0:02", shiny.time_text.text);
            Assert.True(SimpleBlurEffect.Instance.enabled);

            // 31 frames is just over one second at the 30 frames a second the half-second wait
            // implies, so each countdown drops by exactly one.
            s.World.RunFrames(31);
            Assert.Equal("2:04", sell.time_text.text);
            Assert.Equal("0:01", shiny.time_text.text);

            // Closing destroys the screen and switches the blur back off.
            Host.Click(view.closebutton_button.gameObject);
            s.World.RunFrames(1);
            Assert.True(BuffUI.Instance == null);
            Assert.False(SimpleBlurEffect.Instance.enabled);
        }
    }

    [Fact]
    public void AnExpiredBuffIsReportedAndItsRowGoes()
    {
        using (var s = new Screens6Session())
        {
            UIBuffUIView view = Open(s);
            DateTime later = Start.AddSeconds(3);
            // Moves the server clock 3 s past the start, beyond the shiny boost's 2 s end.
            s.World.Server.Clock = () => later;

            s.World.RunUntil(() => s.Sent<ServerTimeout>(PBProtocol.PBProtocol.ReqBufferTimeout).Count > 0, "ReqBufferTimeout");
            // The client reports the ended boost by its id, 6.
            Assert.Equal(6, s.Sent<ServerTimeout>(PBProtocol.PBProtocol.ReqBufferTimeout)[0].id);
            s.World.RunFrames(40);

            // After the report the cache keeps only the sell boost. Its row stays, the second row
            // is hidden, and 40 more frames bring no second report.
            Assert.Single(CacheMgr.Instance.bufferCache.ackBuffers.buffers);
            Assert.Equal(3, CacheMgr.Instance.bufferCache.ackBuffers.buffers[0].id);
            Assert.True(Row(view, 0).gameObject.activeSelf);
            Assert.Equal("卖鱼加成", Row(view, 0).name_text.text);
            Assert.False(Row(view, 1).gameObject.activeSelf);
            Assert.Single(s.Sent<ServerTimeout>(PBProtocol.PBProtocol.ReqBufferTimeout));
        }
    }
}
