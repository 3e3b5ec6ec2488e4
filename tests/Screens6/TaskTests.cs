/*
 * Tests UIPanelTask, the fisherman's task panel opened from the main screen's task button. Open
 * counts the ReqOpenTask requests already sent and listens to the task cache's update event, so it
 * returns only after a new request has gone out and an answer has come back. The tests check the
 * rows against the server's tasks, the ad refresh, a claim and a refusal, the countdown view shown
 * with nothing cached, and the fisherman's away countdown, driven by a server clock the test
 * controls.
 */
extern alias server;

using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Id = PBProtocol.PBProtocol;
using S = server::protobuf;

namespace Tests.Screens6
{
    /// <summary>The fisherman's task (UIPanelTask, "ui/paneltask", opened by the main screen's task button) and the reward it gives (UIPanelReward).</summary>
    public class TaskTests
    {
        static UIPanelTask Open(Screens6Session s)
        {
            // Counting first means requests sent during login cannot satisfy the wait.
            int asked = s.Sent<S.ReqOpenTask>(Id.ReqOpenTask).Count;
            int answers = 0;
            System.Action<protobuf.AckUpdateTask> answered = v => answers++;
            CacheMgr.Instance.taskCache.onUpdateTask += answered;
            // The main screen's task button.
            s.Click(UI.Instance.btnTask);
            s.RunUntil(() => s.Sent<S.ReqOpenTask>(Id.ReqOpenTask).Count == asked + 1 && answers > 0, "the task");
            // The handler is removed once answered, so it does not stay on the cache.
            CacheMgr.Instance.taskCache.onUpdateTask -= answered;
            s.RunFrames(1);
            return UIPanelTask.Instance;
        }

        static bool RowsShow(UIPanelTask panel, System.Collections.Generic.List<S.PBTask> tasks)
        {
            // A non-asserting form of AssertRowsShow that RunUntil can poll; it compares the names
            // and counts but not the prices.
            return Enumerable.Range(0, panel.items.Length).All(i => panel.items[i].textName.text == Data.GetItem(tasks[i].fish_id.Value).name
                && panel.items[i].textNum.text == tasks[i].sold_num + "/" + tasks[i].fish_num);
        }

        static void AssertRowsShow(UIPanelTask panel, System.Collections.Generic.List<S.PBTask> tasks)
        {
            for (int i = 0; i < panel.items.Length; i++)
            {
                Assert.Equal(Data.GetItem(tasks[i].fish_id.Value).name, panel.items[i].textName.text);
                Assert.Equal(tasks[i].sold_num + "/" + tasks[i].fish_num, panel.items[i].textNum.text);
                Assert.Equal(tasks[i].price.ToString(), panel.items[i].textPrice.text);
            }
        }

        [Fact]
        public void OpeningAsksForTheTaskAndShowsItsRows()
        {
            using (var s = new Screens6Session())
            {
                UIPanelTask panel = Open(s);
                AssertRowsShow(panel, s.Player.Tasks);
                // Panel0 holds the task list and panel1 the countdown; only one of the two shows
                // at a time.
                Assert.True(panel.panel0.activeSelf);
                Assert.False(panel.panel1.activeSelf);
                Assert.True(panel.imageGetRewardDisable.gameObject.activeSelf);
                Assert.Contains(ThinkingAnalytics.ThinkingAnalyticsAPI.Events,
                    e => e.EventName == "open_interface" && e.AccountId == s.UserName);

                s.Click(panel.btnClose);
                s.RunFrames(2);
                Assert.True(UIPanelTask.Instance == null);
            }
        }

        [Fact]
        public void RefreshByAdAsksForNewTasks()
        {
            using (var s = new Screens6Session())
            {
                UIPanelTask panel = Open(s);
                // The refresh count is read before the click, so the decrease can be checked.
                int left = CacheMgr.Instance.player.playerInfo.ad_refresh_task_count.Value;
                Assert.True(panel.btnRefresh.btnClick.interactable);

                s.Click(panel.btnRefresh.btnClick);
                // An ad refresh goes as type 1.
                s.RunUntil(() => s.Sent<S.ReqUpdateTask>(Id.ReqUpdateTask).Any(r => r.type == 1), "the refresh request");
                s.RunUntil(() => CacheMgr.Instance.player.playerInfo.ad_refresh_task_count == left - 1, "the refresh counted");
                s.RunUntil(() => RowsShow(panel, s.Player.Tasks), "the new rows");
                // The button's count shows what is left out of ad_fish_man_count; for example, 3
                // left of 5 becomes "2/5".
                Assert.Equal((left - 1) + "/" + Data.constant.ad_fish_man_count, panel.btnRefresh.textCount.text);
                // The cooldown now holds the button.
                Assert.False(panel.btnRefresh.btnClick.interactable);
            }
        }

        [Fact]
        public void OpenedBeforeAnyTaskIsCachedItShowsTheCountdown()
        {
            using (var s = new Screens6Session())
            using (var gate = new System.Threading.ManualResetEventSlim(false))
            using (var log = new Tests.Remaining.LogRecorder())
            {
                // The task's answer is held back.
                s.World.Server.Received += (user, id, msg) => { if ((int)id == (int)Id.ReqOpenTask) gate.Wait(10000); };
                CacheMgr.Instance.taskCache.task = null;
                UIPanelTask panel = UIPanelTask.Open();
                s.RunFrames(2);
                Assert.True(panel.panel1.activeSelf);
                Assert.False(panel.panel0.activeSelf);
                Assert.Equal(0, log.Count("NullReferenceException"));
                // The gate is released before the usings dispose, so the server is no longer
                // waiting.
                gate.Set();
            }
        }

        [Fact]
        public void ClaimingAFinishedTaskShowsTheReward()
        {
            using (var s = new Screens6Session())
            {
                s.Arrange(p =>
                {
                    foreach (var t in p.Tasks)
                        t.sold_num = t.fish_num;
                    // With every count full and state 1, the claim is accepted.
                    p.TaskState = 1;
                });
                int gold = s.Player.Gold;
                UIPanelTask panel = Open(s);
                Assert.False(panel.imageGetRewardDisable.gameObject.activeSelf);

                s.Click(panel.btnGetReward);
                s.RunUntil(() => UIPanelReward.Instance != null, "the reward");
                int reward = s.Player.Gold - gold;
                Assert.True(reward > 0);
                // The reward text is item 1's name, "x", then the gold the server added.
                Assert.Equal(Data.GetItem(1).name + "x" + reward, UIPanelReward.Instance.textDesc.text);
                s.RunFrames(2);
                // The task panel closes once the reward opens.
                Assert.True(UIPanelTask.Instance == null);

                s.Click(UIPanelReward.Instance.btnOK);
                s.RunFrames(2);
                Assert.True(UIPanelReward.Instance == null);
            }
        }

        [Fact]
        public void ClaimingAnUnfinishedTaskShowsTheRefusal()
        {
            using (var s = new Screens6Session())
            {
                UIPanelTask panel = Open(s);
                s.Click(panel.btnGetReward);
                s.RunUntil(() => Screens6Session.MessageBox != null, "the refusal");
                // The refusal shows tip 3103 while the task panel stays open.
                Assert.Equal(Screens6Session.Tips(3103), Screens6Session.MessageBox);
                Assert.True(UIPanelTask.Instance != null);
                Assert.True(UIPanelReward.Instance == null);
            }
        }

        [Fact]
        public void WhileTheFishermanIsAwayTheCountdownRunsAndAtZeroHeIsAskedBack()
        {
            using (var s = new Screens6Session())
            {
                DateTime now = DateTime.UtcNow;
                // The lambda captures the local now, so later assignments to it move the server's
                // clock.
                s.World.Server.Clock = () => now;
                // State 2 means the fisherman is away, and he returns 3 seconds after the frozen
                // time.
                s.Arrange(p => { p.TaskState = 2; p.FishManReturnsAt = now.AddSeconds(3); });
                UIPanelTask panel = Open(s);
                Assert.True(panel.panel1.activeSelf);
                Assert.False(panel.panel0.activeSelf);

                // The countdown is formatted as hours, minutes and seconds.
                s.RunUntil(() => panel.textReturnTime.text == "00:00:02", "the countdown");
                s.RunUntil(() => panel.textReturnTime.text == "00:00:01", "the countdown going down");
                // No return request is sent while time remains.
                Assert.Empty(s.Sent<S.ReqFishManReturn>(Id.ReqFishManReturn));
                int answered = 0, asked = 0;
                CacheMgr.Instance.taskCache.onAckFishManReturn += ack => answered++;
                s.RunUntil(() => s.Sent<S.ReqFishManReturn>(Id.ReqFishManReturn).Count > 0, "the return request");
                // Every request the server got is answered before its clock moves on.
                s.RunUntil(() => (asked = s.Sent<S.ReqFishManReturn>(Id.ReqFishManReturn).Count) == answered, "the answers");
                // The server's clock has not reached his return: he is not back yet, and is asked again.
                Assert.Equal(2, s.Player.TaskState);
                // This moves the clock past his return, so the next request is granted.
                now = now.AddSeconds(3);
                s.RunUntil(() => s.Sent<S.ReqFishManReturn>(Id.ReqFishManReturn).Count > asked, "the request again");
                s.RunUntil(() => panel.panel0.activeSelf, "the new tasks");
                // Once he is back the state is 0, and the panel lists the server's new tasks.
                Assert.Equal(0, s.Player.TaskState);
                AssertRowsShow(panel, s.Player.Tasks);
            }
        }
    }
}
