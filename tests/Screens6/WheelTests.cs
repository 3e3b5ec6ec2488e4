/*
 * Drives the lucky wheel through a test session. Helpers fill the server's progress bar, push the
 * wheel info, open the wheel through the main screen's handler and read back the slot the wheel's
 * background rests on. Each test then clicks the view's buttons and checks the requests the client
 * sent, the cache, the labels and the player's gold. A spin needs a full bar: without OpenReady
 * the bar stays short and the start button only shows a tip.
 */
extern alias server;

using System.Linq;
using UnityEngine;
using Xunit;
using Id = PBProtocol.PBProtocol;
using S = server::protobuf;

namespace Tests.Screens6
{
    /// <summary>The lucky wheel (WheelUI), opened from the main screen's wheel request.</summary>
    public class WheelTests
    {
        /// <summary>A full bar on the server (a spin ready), then the wheel opened as the main screen opens it.</summary>
        static WheelUI OpenReady(Screens6Session s)
        {
            // The player's server state and the pushed ack both say the bar is full.
            s.Arrange(p => { p.WheelProgress = Data.constant.wheel_uplimit; p.WheelOpState = 1; });
            s.World.Server.Push(s.UserName, server::PBProtocol.PBProtocol.AckWheelInfo,
                new S.AckWheelInfo { op_state = 1, progress = Data.constant.wheel_uplimit });
            // The helper waits until the client's cache has taken op_state 1, so the wheel opens
            // already ready to spin.
            s.RunUntil(() => CacheMgr.Instance.wheelCache.ackWheelInfo.op_state == 1, "the full bar");
            return Open(s);
        }

        static WheelUI Open(Screens6Session s)
        {
            // Opens the wheel the same way the main screen does, then waits for its instance plus
            // two frames before returning it.
            UI.Instance.OnWheelClick();
            s.RunUntil(() => WheelUI.Instance != null, "the wheel");
            s.RunFrames(2);
            return WheelUI.Instance;
        }

        /// <summary>
        /// The generated view holds the wheel's widgets, and every check reads them through it.
        /// </summary>
        static Eel.UGUI.UIWheelUIView View(WheelUI w) => w.GetComponent<Eel.UGUI.UIWheelUIView>();

        /// <summary>The slot (1-based) the wheel rests on: slot i sits at -(i-1)*60 degrees.</summary>
        static int RestingSlot(WheelUI w)
        {
            float z = View(w).bg_content_image.transform.eulerAngles.z;
            // Worked example: slot 3 sits at -120 degrees, which reads back as z = 240. (360 -
            // 240) / 60 = 2, and 2 % 6 + 1 = 3. Slot 1 at z = 0 gives 6 % 6 + 1 = 1.
            return ((int)System.Math.Round((360 - z) / 60f) % 6) + 1;
        }

        [Fact]
        public void StartSpinsOntoTheServersSlotAndShowsThePrize()
        {
            using (var s = new Screens6Session())
            {
                WheelUI w = OpenReady(s);
                var view = View(w);
                var items = CacheMgr.Instance.wheelCache.ackWheelItems;
                // The background's six children are the six slots, in the same order as the cached
                // items. Each label is the table name with ^ turned into a line break, formatted
                // with the item's first parameter.
                for (int i = 0; i < 6; i++)
                {
                    table_wheel row = Data.GetWheel(items.items[i].id);
                    Assert.Equal(string.Format(row.name.Replace("^", "\n"), items.items[i].@params[0]),
                        view.bg_content_image.transform.GetChild(i).GetComponent<Eel.UGUI.UIWheelItemView>().desc_text.text);
                }
                Assert.True(view.bg_startbutton_button.interactable);
                int gold = s.Player.Gold;

                s.Click(view.bg_startbutton_button);
                // The button is disabled at once on the click, before any reply arrives.
                Assert.False(view.bg_startbutton_button.interactable);
                s.RunUntil(() => view.result_image.gameObject.activeSelf, "the prize popup");

                // Exactly one result request goes out for one click.
                Assert.Single(s.Sent<S.ReqWheelResult>(Id.ReqWheelResult));
                // The wheel must stop on the slot the server chose, as read back from its
                // rotation.
                Assert.Equal(CacheMgr.Instance.wheelCache.GetResultIndex(), RestingSlot(w));
                table_wheel prize = Data.GetWheel(items.result.Value);
                Assert.Equal(prize.name_result, view.result_bg_text_text.text);
                Assert.Contains(prize.event_para[0], view.result_text_text.text);
                // Gold is checked only for event_type 1: its first parameter is added to the gold
                // read before the spin.
                if (prize.event_type == 1)
                    Assert.Equal(gold + int.Parse(prize.event_para[0]), s.Player.Gold);
                // The spin used the bar; one more spin is offered.
                Assert.Equal("0/" + Data.constant.wheel_uplimit, view.value_value_text.text);
                Assert.True(view.result_onemorebutton_button.gameObject.activeSelf);
            }
        }

        [Fact]
        public void StartWhenTheWheelIsNotReadyShowsConditionsNotMet()
        {
            using (var s = new Screens6Session())
            {
                // Open without OpenReady leaves the bar short of full, so the click only shows the
                // tip.
                WheelUI w = Open(s);
                s.Click(View(w).bg_startbutton_button);
                Assert.Equal("条件不足", Screens6Session.Tip);
                // Ten frames give a late request time to show up, and none may.
                s.RunFrames(10);
                Assert.Empty(s.Sent<S.ReqWheelResult>(Id.ReqWheelResult));
            }
        }

        [Fact]
        public void ResetPrizesPlaysAnAdThenAsksForANewWheel()
        {
            using (var s = new Screens6Session())
            {
                WheelUI w = OpenReady(s);
                s.Click(w.buttonAd.btnClick);
                // Type 2 marks the reset request; the one-more-spin test waits for type 1 instead.
                s.RunUntil(() => s.Sent<S.ReqWheelItems>(Id.ReqWheelItems).Any(r => r.type == 2), "the new wheel request");
                s.RunUntil(() => View(w).bg_image.transform.Find("eff") != null, "the reset effect");
                // The ad's cooldown comes back in the player info. One frame later the ad button
                // must be locked.
                s.RunUntil(() => CacheMgr.Instance.player.playerInfo.ad_refresh_wheel_cd > 0, "the ad's cooldown");
                s.RunFrames(1);
                Assert.False(w.buttonAd.btnClick.interactable);
                // The ad is logged to analytics with scenario 1 and the success value.
                Assert.Contains(ThinkingAnalytics.ThinkingAnalyticsAPI.Events,
                    e => e.EventName == "use_advertisement" && (string)e.Properties["use_scenarios"] == "1" && (string)e.Properties["is_succeed"] == "成功");
            }
        }

        [Fact]
        public void SpinAgainPlaysAnAdAndSpinsOnceMore()
        {
            using (var s = new Screens6Session())
            {
                WheelUI w = OpenReady(s);
                var view = View(w);
                s.Click(view.bg_startbutton_button);
                s.RunUntil(() => view.result_image.gameObject.activeSelf, "the prize popup");

                s.Click(w.buttonOneMore.btnClick);
                s.RunUntil(() => s.Sent<S.ReqWheelItems>(Id.ReqWheelItems).Any(r => r.type == 1), "the one more spin");
                // The popup closing shows the second spin has started. The test then waits for
                // both a second result request and the popup again.
                s.RunUntil(() => !view.result_image.gameObject.activeSelf, "the new spin");
                s.RunUntil(() => s.Sent<S.ReqWheelResult>(Id.ReqWheelResult).Count == 2 && view.result_image.gameObject.activeSelf, "the second prize");
                Assert.Equal(CacheMgr.Instance.wheelCache.GetResultIndex(), RestingSlot(w));
                // After the extra spin, the popup no longer offers another.
                Assert.False(view.result_onemorebutton_button.gameObject.activeSelf);
            }
        }

        [Fact]
        public void TheProgressBarFollowsTheWheelInfo()
        {
            using (var s = new Screens6Session())
            {
                WheelUI w = Open(s);
                var view = View(w);
                Assert.Equal("0/" + Data.constant.wheel_uplimit, view.value_value_text.text);
                // A pushed info with progress 3 and op_state 0 must reach the label and slider
                // without reopening the screen.
                s.World.Server.Push(s.UserName, server::PBProtocol.PBProtocol.AckWheelInfo, new S.AckWheelInfo { op_state = 0, progress = 3 });
                s.RunUntil(() => view.value_value_text.text == "3/" + Data.constant.wheel_uplimit, "the progress");
                // The slider value is progress over the limit, compared to three decimal places.
                Assert.Equal(3f / Data.constant.wheel_uplimit, view.value_slider_slider.value, 3);
                Assert.False(view.bg_startbutton_button.interactable);
                // With the bar not full, the start button stays off and the slider's effect stays
                // hidden.
                Assert.False(view.value_slider_slider.transform.Find("eff").gameObject.activeSelf);
            }
        }
    }
}
