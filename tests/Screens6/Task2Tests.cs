/*
 * Tests UIPanelTask2, the task panel that opens with the catch result. OneFishShort marks every
 * task done on the server except one fish of the first, pushes the same AckUpdateTask to the
 * client, then has that fish caught so that ResultUI and the panel open together. Selling that
 * fish then finishes the tasks. Other tests cover claiming with no task cached and claiming too
 * early.
 */
extern alias server;

using System.Linq;
using UnityEngine;
using Xunit;
using Id = PBProtocol.PBProtocol;
using S = server::protobuf;
using SP = server::PBProtocol.PBProtocol;

namespace Tests.Screens6
{
    /// <summary>The task panel beside the catch result (UIPanelTask2).</summary>
    public class Task2Tests
    {
        /// <summary>
        /// Every task done but one fish of the first, told to the client as the server tells it;
        /// then that fish is caught and its result shown.
        /// </summary>
        static S.PBTask OneFishShort(Screens6Session s)
        {
            S.PBTask last = null;
            // Code 0, state 0 and a return_time of 600 make up the update the client receives
            // alongside the task list.
            var ack = new S.AckUpdateTask { code = 0, state = 0, return_time = 600 };
            s.Arrange(p =>
            {
                // Every task is marked full, then the first is set back by one; for example, a
                // fish_num of 5 leaves a sold_num of 4.
                foreach (var t in p.Tasks)
                    t.sold_num = t.fish_num;
                last = p.Tasks[0];
                last.sold_num = last.fish_num - 1;
                // The ack carries the server's own task objects after the change, so client and
                // server agree.
                ack.task_list.AddRange(p.Tasks);
            });
            s.World.Server.Push(s.UserName, SP.AckUpdateTask, ack);
            // The catch is only arranged once the client has cached the shortened count.
            s.RunUntil(() => CacheMgr.Instance.taskCache.task.task_list[0].sold_num == last.sold_num, "the task");
            s.Arrange(p => p.PendingCatch = last.fish_id.Value);
            s.World.Server.PushNotifyFish(s.UserName, 0, last.fish_id);
            s.RunUntil(() => ResultUI.Instance != null && UIPanelTask2.Instance != null, "the result");
            // Two frames let both panels fill in their rows.
            s.RunFrames(2);
            return last;
        }

        [Fact]
        public void SellingTheLastFishFinishesTheTaskAndClaimingShowsTheReward()
        {
            using (var s = new Screens6Session())
            {
                S.PBTask last = OneFishShort(s);
                UIPanelTask2 panel = UIPanelTask2.Instance;
                Assert.Equal((last.fish_num - 1) + "/" + last.fish_num, panel.items[0].textNum.text);
                // The disabled claim image stays on until every task is done.
                Assert.True(panel.imageRewardDisabled.enabled);

                int gold = s.Player.Gold;
                s.Click(ResultUI.Instance.view.bg_sellbutton_button);
                s.RunUntil(() => panel.items[0].textNum.text == last.fish_num + "/" + last.fish_num, "the row counted up");
                s.RunUntil(() => panel.btnGetReward.transform.Find("eff") != null, "the claim effect");
                Assert.False(panel.imageRewardDisabled.enabled);
                // A finished task leads to the wheel from the result.
                s.RunUntil(() => ResultUI.Instance.view.value_icon_button.transform.Find("eff") != null, "the wheel icon's effect");

                s.Click(panel.btnGetReward);
                s.RunUntil(() => UIPanelReward.Instance != null, "the reward");
                Assert.Single(s.Sent<S.ReqGetTaskReward>(Id.ReqGetTaskReward));
                s.RunFrames(2);
                Assert.True(UIPanelTask2.Instance == null);
                Assert.Equal(2, s.Player.TaskState);
                // The gold gained covers both the sale (the task's price) and the reward, so the
                // reward is the gain minus that price; for example, 130 gained less 30 shows
                // "x100".
                Assert.EndsWith("x" + (s.Player.Gold - gold - last.price.Value), UIPanelReward.Instance.textDesc.text);
            }
        }

        [Fact]
        public void WithNoTaskCachedThePanelSetsUpAndClaimingShowsTheTip()
        {
            using (var s = new Screens6Session())
            using (var log = new Tests.Remaining.LogRecorder())
            {
                // With the cache cleared, the panel is opened directly rather than through a
                // catch.
                CacheMgr.Instance.taskCache.task = null;
                UIPanelTask2 panel = UIPanelTask2.Open();
                s.RunFrames(2);
                // The recorder counts logged lines containing NullReferenceException, and there
                // must be none.
                Assert.Equal(0, log.Count("NullReferenceException"));
                s.Click(panel.btnGetReward);
                // The tip is shown on the client alone, without asking the server.
                Assert.Equal("您还没有完成所有的任务哦", Screens6Session.Tip);
            }
        }

        [Fact]
        public void ClaimingBeforeTheTaskIsDoneShowsTheTip()
        {
            using (var s = new Screens6Session())
            {
                OneFishShort(s);
                s.Click(UIPanelTask2.Instance.btnGetReward);
                Assert.Equal("您还没有完成所有的任务哦", Screens6Session.Tip);
                s.RunFrames(10);
                // Ten frames pass and no reward request has gone out.
                Assert.Empty(s.Sent<S.ReqGetTaskReward>(Id.ReqGetTaskReward));
            }
        }
    }
}
