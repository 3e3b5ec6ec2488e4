/*
 * Tests the rod repair panel. Each test wears out the rod in use on the server, waits until the
 * client's bag shows durability 0, and opens SpendUI with the cost worked out from the rod table.
 * Paying in gold, having too little gold, the ad repair and its cooldown are checked through the
 * panel, the requests the session recorded and the server's gold. The last test calls AdManager's
 * full-screen ad directly.
 */
extern alias server;

using System.Linq;
using protobuf;
using UnityEngine;
using Xunit;
using Id = PBProtocol.PBProtocol;
using S = server::protobuf;

namespace Tests.Screens6
{
    /// <summary>The rod repair (SpendUI), opened as Player opens it when a cast finds the rod worn out.</summary>
    public class SpendTests
    {
        /// <summary>The rod in use worn out on the server and in the client's bag, and SpendUI opened with its repair cost.</summary>
        static int OpenWornOut(Screens6Session s)
        {
            // Unlike Arrange, this call leaves out the false argument, and the next lines wait for
            // the client's bag to show the change.
            s.World.Server.ModifyPlayer(s.UserName, p => p.UsedRod.durability = 0);
            // The bag's rod object is kept so its durability can be polled as updates arrive.
            var rod = CacheMgr.Instance.bagCache.GetRod(CacheMgr.Instance.player.playerInfo.useRod.Value);
            s.RunUntil(() => rod.durability == 0, "the worn-out rod");
            table_rod row = Data.GetRod(rod.level);
            // The cost is repair_price times endurance; for example, 5 per point for 100 points
            // gives 500.
            int cost = row.repair_price * row.endurance;
            SpendUI.Open("当前耐久不足，请先修理鱼竿", cost);
            // Two frames let the panel fill its texts before the caller reads them.
            s.RunFrames(2);
            return cost;
        }

        /// <summary>
        /// The view is read anew on each use, so it only works while a panel is open.
        /// </summary>
        static Eel.UGUI.UISpendUIView View => SpendUI.Instance.GetComponent<Eel.UGUI.UISpendUIView>();

        [Fact]
        public void PayingTheCoinsRepairsTheRodAndTheRepairReachesThePlayersHandler()
        {
            using (var s = new Screens6Session())
            {
                AckRodRepair repaired = null;
                // Player.Start subscribes here the handler that refreshes the gold and says "repaired".
                CacheMgr.Instance.player.onRodRepairAck += v => repaired = v;
                int cost = OpenWornOut(s);
                int gold = s.Player.Gold;
                Assert.Equal("当前耐久不足，请先修理鱼竿", View.bg_text_text.text);
                Assert.Equal(cost.ToString(), View.bg_spendbutton_num_text.text);

                s.Click(View.bg_spendbutton_button);
                s.RunUntil(() => repaired != null, "the repair reply");
                Assert.Equal(0, repaired.code);
                var sent = s.Sent<S.ReqRodRepair>(Id.ReqRodRepair).Single();
                Assert.Equal(CacheMgr.Instance.player.playerInfo.useRod, sent.id);
                // A gold repair sends no type, while the ad repair sends type 1.
                Assert.Null(sent.type);
                Assert.Equal(gold - cost, s.Player.Gold);
                // The panel closes once the repair is paid.
                Assert.True(SpendUI.Instance == null);
            }
        }

        [Fact]
        public void TooLittleGoldShowsNotEnoughGoldAndSendsNothing()
        {
            using (var s = new Screens6Session())
            {
                // Ten gold is assumed to be below any repair cost, which the rest of the test
                // depends on.
                s.World.Server.ModifyPlayer(s.UserName, p => p.Gold = 10);
                s.RunUntil(() => CacheMgr.Instance.player.playerInfo.gold == 10, "the gold");
                OpenWornOut(s);
                // The cost turns red when the gold falls short.
                Assert.Equal(Color.red, View.bg_spendbutton_num_text.color);

                s.Click(View.bg_spendbutton_button);
                Assert.Equal("金币不足", Screens6Session.Tip);
                // Ten frames pass with no request sent, and the panel stays open.
                s.RunFrames(10);
                Assert.Empty(s.Sent<S.ReqRodRepair>(Id.ReqRodRepair));
                Assert.True(SpendUI.Instance != null);
            }
        }

        [Fact]
        public void WatchingTheAdRepairsByType1()
        {
            using (var s = new Screens6Session())
            {
                OpenWornOut(s);
                int gold = s.Player.Gold;
                SpendUI panel = SpendUI.Instance;
                Assert.Equal("+" + Data.constant.ad_repair_rod_num, panel.textAdRepairNum.text);

                s.Click(panel.btnAdRepair.btnClick);
                s.RunUntil(() => s.Sent<S.ReqRodRepair>(Id.ReqRodRepair).Count == 1, "the repair request");
                Assert.Equal(1, s.Sent<S.ReqRodRepair>(Id.ReqRodRepair)[0].type);
                Assert.Equal("耐久度+" + Data.constant.ad_repair_rod_num, Screens6Session.Tip);
                Assert.True(SpendUI.Instance == null);
                var rod = CacheMgr.Instance.bagCache.GetRod(CacheMgr.Instance.player.playerInfo.useRod.Value);
                // Starting from 0, the rod's durability ends at exactly the ad's repair amount.
                s.RunUntil(() => rod.durability == Data.constant.ad_repair_rod_num, "the repaired rod");
                // An ad repair leaves the gold untouched.
                Assert.Equal(gold, s.Player.Gold);
                Assert.Contains(ThinkingAnalytics.ThinkingAnalyticsAPI.Events,
                    e => e.EventName == "use_advertisement" && (string)e.Properties["use_scenarios"] == "4");
            }
        }

        [Fact]
        public void AfterAnAdRepairItsCooldownHoldsTheAdButton()
        {
            using (var s = new Screens6Session())
            {
                int cost = OpenWornOut(s);
                Assert.True(SpendUI.Instance.btnAdRepair.btnClick.interactable);
                s.Click(SpendUI.Instance.btnAdRepair.btnClick);
                // The cooldown arrives in the client's player info after the ad repair.
                s.RunUntil(() => CacheMgr.Instance.player.playerInfo.ad_repair_rod_cd > 0, "the ad's cooldown");

                // Reopening the panel shows the ad button held by that cooldown, with its CD text
                // visible.
                SpendUI.Open("当前耐久不足，请先修理鱼竿", cost);
                s.RunFrames(2);
                Assert.False(SpendUI.Instance.btnAdRepair.btnClick.interactable);
                Assert.True(SpendUI.Instance.btnAdRepair.textCD.gameObject.activeSelf);
            }
        }

        [Fact]
        public void TheAdManagerPlaysAFullScreenAdThroughTheSdk()
        {
            using (var s = new Screens6Session())
            {
                bool? loaded = null, played = null;
                // One callback reports the load and the other the play; both must report true.
                AdManager.Instance.ShowExpressFullScreenVideoAd(v => loaded = v, v => played = v);
                s.RunUntil(() => played != null, "the ad played");
                Assert.True(loaded);
                Assert.True(played);
            }
        }
    }
}
