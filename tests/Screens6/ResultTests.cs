/*
 * Tests the catch result panel end to end against the in-process server. The server pushes a fish
 * notice, ResultUI opens, and selling, the ad, a refused sale and the wheel progress are checked
 * on the client's screen, in the requests the client sent, and in the server's player state.
 * Notify sets the server's PendingCatch before pushing the notice, so the later sale has a catch
 * to settle. FishNotInTask picks a fish outside the fisherman's task so that the plain price
 * applies; one test instead takes a task fish to get the fisherman's rate. Each test builds its
 * own Screens6Session and disposes it at the end.
 */
extern alias server;

using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Id = PBProtocol.PBProtocol;
using S = server::protobuf;

namespace Tests.Screens6
{
    /// <summary>The catch result (ResultUI), opened by the server's fish notice (AckNotifyFish).</summary>
    public class ResultTests
    {
        /// <summary>
        /// A fish of that quality that the fisherman's task does not want: a plain one if any, else
        /// the shiny kind (which tasks never want).
        /// </summary>
        static table_item FishNotInTask(int quality)
        {
            // The fish ids the cached task asks for, each unwrapped with Value.
            var wanted = CacheMgr.Instance.taskCache.task.task_list.Select(t => t.fish_id.Value).ToList();
            // Items of type 1 at that quality, ordered by the fish's twinkle value so that lower
            // values come first; First throws if the task wants every candidate.
            return Data.GetItemByQualityAndType(quality, 1).OrderBy(i => Data.GetFish(i.sub_id).twinkle).First(i => !wanted.Contains(i.id));
        }

        /// <summary>The server holds the caught fish (for the sale) and tells the client of it.</summary>
        static void Notify(Screens6Session s, int fishId)
        {
            // This is set before the notice because the sale is settled against PendingCatch;
            // ARefusedSaleShowsItsTip clears it afterwards to make the server refuse.
            s.Arrange(p => p.PendingCatch = fishId);
            s.World.Server.PushNotifyFish(s.UserName, 0, fishId);
            // The wait requires the panel's object to be active, not just the instance to be set.
            s.RunUntil(() => ResultUI.Instance != null && ResultUI.Instance.gameObject.activeSelf, "the result panel");
        }

        [Fact]
        public void NotifiedFishShowsAndSellingFillsTheWheelAndPaysTheGold()
        {
            using (var s = new Screens6Session())
            {
                table_item fish = FishNotInTask(0);
                // The gold is read before the sale so the later checks are relative to it.
                int gold = s.Player.Gold;
                Notify(s, fish.id);
                ResultUI r = ResultUI.Instance;

                Assert.Equal(fish.name, r.view.bg_bg_text_text.text);
                Assert.Equal(ResultUI.QualityColor(fish.quality), r.view.bg_bg_text_text.color);
                Assert.Equal(fish.sell_price.ToString(), r.textPrice.text);
                Assert.False(r.btnAd.gameObject.activeSelf);
                // The fish's model is looked up under Camera/Pos by the second segment of its
                // model path, with the "(Clone)" suffix Unity gives an instantiated prefab.
                Assert.NotNull(r.view.transform.Find("Camera/Pos/" + Data.GetFish(fish.sub_id).model.Split('/')[1] + "(Clone)"));
                // The wheel counter starts at 0 out of wheel_uplimit.
                Assert.Equal("0/" + Data.constant.wheel_uplimit, r.view.value_value_text.text);
                // The task panel opens alongside the result.
                Assert.NotNull(UIPanelTask2.Instance);

                s.Click(r.view.bg_sellbutton_button);
                s.RunUntil(() => s.Sent<S.ReqFightDoResult>(Id.ReqFightDoResult).Count == 1, "the sale");
                // A plain sale goes as type 0, while an ad sale goes as type 2.
                Assert.Equal(0, s.Sent<S.ReqFightDoResult>(Id.ReqFightDoResult)[0].type);
                Assert.Equal("已出售", r.view.bg_sellbutton_text_text.text);
                // The sell button gets the fixed text and is locked, so the catch cannot be sold
                // twice.
                Assert.False(r.view.bg_sellbutton_button.interactable);

                // The coin effect is an instantiated "gold" prefab under the Canvas.
                s.RunUntil(() => GameObject.Find("Canvas").transform.Find("gold(Clone)") != null, "the coins flying");
                Assert.Equal("1/" + Data.constant.wheel_uplimit, r.view.value_value_text.text);
                // The slider holds the progress fraction; for example, with a limit of 10 it reads
                // 0.1, compared to 3 decimal places.
                Assert.Equal(1f / Data.constant.wheel_uplimit, r.view.value_slider_slider.value, 3);
                // The gold shows once the coins have landed.
                Assert.Equal(gold.ToString(), UI.Instance.money.text);
                // The gold label only catches up to the server's total after the coins land.
                s.RunUntil(() => UI.Instance.money.text == (gold + fish.sell_price).ToString(), "the new gold");
                Assert.Contains(ThinkingAnalytics.ThinkingAnalyticsAPI.Events, e => e.EventName == "fight_result");
            }
        }

        [Fact]
        public void AFishTheTaskWantsSellsAtTheFishermansRate()
        {
            using (var s = new Screens6Session())
            {
                var task = CacheMgr.Instance.taskCache.task.task_list[0];
                table_item fish = Data.GetItem(task.fish_id.Value);
                Notify(s, fish.id);
                ResultUI r = ResultUI.Instance;

                // A task fish shows sell_price times the fisherman's rate; for example, 10 at a
                // rate of 2 shows "20".
                Assert.Equal((fish.sell_price * Data.constant.fish_man_sell_reward_rate).ToString(), r.textPrice.text);
                Assert.True(r.btnAd.gameObject.activeSelf);
                // For a task fish the ad button is shown but cannot be clicked.
                Assert.False(r.btnAd.btnClick.interactable);
                Assert.Equal("x" + Data.constant.fish_man_sell_reward_rate, r.textRewardRate.text);

                int gold = s.Player.Gold;
                s.Click(r.view.bg_sellbutton_button);
                s.RunUntil(() => CacheMgr.Instance.taskCache.task.task_list[0].sold_num == 1, "the task's count");
                // The server pays the task row's price for this sale.
                Assert.Equal(gold + task.price.Value, s.Player.Gold);
                // The task panel beside the result counts the sold fish up.
                Text num = UIPanelTask2.Instance.items[0].textNum;
                s.RunUntil(() => num.text == "1/" + task.fish_num, "the row's count");
            }
        }

        [Fact]
        public void TheAdDoublesThePriceAndTheSaleGoesAsType2()
        {
            using (var s = new Screens6Session())
            {
                // The first quality listed in ad_sell_fish_quality makes the ad button clickable.
                int quality = Data.constant.ad_sell_fish_quality[0];
                table_item fish = FishNotInTask(quality);
                Notify(s, fish.id);
                ResultUI r = ResultUI.Instance;
                Assert.True(r.btnAd.gameObject.activeSelf);
                Assert.True(r.btnAd.btnClick.interactable);
                Assert.Equal(fish.sell_price.ToString(), r.textPrice.text);

                int gold = s.Player.Gold;
                s.Click(r.btnAd.btnClick);
                // Once the ad has run, the price text becomes sell_price times
                // ad_sell_reward_rate.
                s.RunUntil(() => r.textPrice.text == (fish.sell_price * Data.constant.ad_sell_reward_rate).ToString(), "the doubled price");
                s.Click(r.view.bg_sellbutton_button);
                s.RunUntil(() => s.Sent<S.ReqFightDoResult>(Id.ReqFightDoResult).Count == 1, "the sale");
                Assert.Equal(2, s.Sent<S.ReqFightDoResult>(Id.ReqFightDoResult)[0].type);
                // The server pays the multiplied amount, not the base price.
                s.RunUntil(() => s.Player.Gold == gold + fish.sell_price * Data.constant.ad_sell_reward_rate, "the doubled gold");
                Assert.Contains(ThinkingAnalytics.ThinkingAnalyticsAPI.Events, e => e.EventName == "use_advertisement");
            }
        }

        [Fact]
        public void AfterTheSaleTheAdNoLongerRaisesThePrice()
        {
            using (var s = new Screens6Session())
            {
                table_item fish = FishNotInTask(Data.constant.ad_sell_fish_quality[0]);
                Notify(s, fish.id);
                ResultUI r = ResultUI.Instance;
                s.Click(r.view.bg_sellbutton_button);
                s.RunUntil(() => s.Sent<S.ReqFightDoResult>(Id.ReqFightDoResult).Count == 1, "the sale");

                s.Click(r.btnAd.btnClick);
                // Thirty frames pass to show that the click changed nothing, rather than that a
                // change was still pending.
                s.RunFrames(30);
                Assert.False(r.btnAd.btnClick.interactable);
                Assert.Equal(fish.sell_price.ToString(), r.textPrice.text);
            }
        }

        [Fact]
        public void ARefusedSaleShowsItsTip()
        {
            using (var s = new Screens6Session())
            {
                table_item fish = FishNotInTask(0);
                Notify(s, fish.id);
                // The server no longer holds the catch.
                s.Arrange(p => p.PendingCatch = 0);
                s.Click(ResultUI.Instance.view.bg_sellbutton_button);
                s.RunUntil(() => Screens6Session.MessageBox != null, "the message box");
                Assert.Equal(Screens6Session.Tips(3108), Screens6Session.MessageBox);
                // The wheel stays at 0 when the sale is refused.
                Assert.Equal("0/" + Data.constant.wheel_uplimit, ResultUI.Instance.view.value_value_text.text);
            }
        }

        [Fact]
        public void AFullWheelLeadsToTheWheel()
        {
            using (var s = new Screens6Session())
            {
                // One below the limit, so a single sale fills the wheel.
                s.Arrange(p => p.WheelProgress = Data.constant.wheel_uplimit - 1);
                table_item fish = FishNotInTask(0);
                Notify(s, fish.id);
                ResultUI r = ResultUI.Instance;
                s.Click(r.view.bg_sellbutton_button);
                // A child named "eff" appears on the wheel icon once the wheel is full.
                s.RunUntil(() => r.view.value_icon_button.transform.Find("eff") != null, "the wheel icon's effect");
                Assert.Equal(Data.constant.wheel_uplimit + "/" + Data.constant.wheel_uplimit, r.view.value_value_text.text);

                s.Click(r.view.value_icon_button);
                s.RunUntil(() => WheelUI.Instance != null, "the wheel");
            }
        }

        [Fact]
        public void ClosingTheResultClosesTheTaskPanelAndAFullWheelThenOpensTheWheel()
        {
            using (var s = new Screens6Session())
            {
                s.Arrange(p => p.WheelProgress = Data.constant.wheel_uplimit - 1);
                Notify(s, FishNotInTask(0).id);
                ResultUI r = ResultUI.Instance;
                s.Click(r.view.bg_sellbutton_button);
                // The test waits on the client's wheel cache, not on the panel, to know the wheel
                // is full.
                s.RunUntil(() => CacheMgr.Instance.wheelCache.ackWheelInfo.progress == Data.constant.wheel_uplimit, "the full wheel");

                s.Click(r.view.bg_bg_closebutton_button);
                // Two frames let Unity's deferred destruction of the closed panels complete.
                s.RunFrames(2);
                // Unity's == treats a destroyed object as null, which is why this uses Assert.True
                // rather than Assert.Null.
                Assert.True(ResultUI.Instance == null);
                Assert.True(UIPanelTask2.Instance == null);
                s.RunUntil(() => WheelUI.Instance != null, "the wheel");
                // Closing with a full wheel opens the wheel, which asks the server for its items
                // with type 0.
                Assert.Contains(s.Sent<S.ReqWheelItems>(Id.ReqWheelItems), q => q.type == 0);
            }
        }
    }
}
