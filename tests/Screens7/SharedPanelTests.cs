/*
 * Exercises the panels every screen shares, using a booted session. It covers the tip's two-second
 * life, the message box's three button modes, a panel's close tween, the net wait's timers, a
 * second connection and the loading bar. The net wait tests hold the server's handling of one
 * request on a gate, so the client's wait can be timed in frames. AllRepliesHandled must run
 * first, so that no reply left over from the login ends that wait early. Frame counts are read at
 * 30 frames a second.
 */
extern alias server;

using System;
using System.Threading;
using DG.Tweening;
using Eel.UGUI;
using UnityEngine;
using Xunit;
using Tests.Screens6;
using ServerId = server::PBProtocol.PBProtocol;

/// <summary>The panels every screen uses: the tip, the message box, the net wait and the loading bar.</summary>
public class SharedPanelTests
{
    /// <summary>After the login, so that no connection is left half made when the test ends.</summary>
    static TestWorld Booted()
    {
        // The session logs in on creation; only its world is kept and disposed by the test.
        return new Screens6Session().World;
    }

    /// <summary>
    /// Waits for a reply to a request of its own: the server answers in order, so every reply to
    /// the login's requests has then been handled and none can end a later request's wait.
    /// </summary>
    static void AllRepliesHandled(Screens6Session s)
    {
        // The cached reply is compared by reference, so any new reply counts even if its contents
        // are equal.
        protobuf.AckFishTagList before = CacheMgr.Instance.bagCache.ackFishTagList;
        CacheMgr.Instance.bagCache.SendFishTagList();
        s.World.RunUntil(() => CacheMgr.Instance.bagCache.ackFishTagList != before, "the replies to the login's requests");
    }

    [Fact]
    public void TipShowsItsTextAndGoesAfterTwoSeconds()
    {
        using (TestWorld world = Booted())
        {
            PanelTip.OpenTip("金币不足");
            Assert.Equal("金币不足", PanelTip.Instance.GetComponent<UIPanelTipView>().image_tip_text.text);
            // Two seconds is 60 frames: the tip is still there at 57 and gone by 62.
            world.RunFrames(57);
            Assert.NotNull(PanelTip.Instance);
            world.RunFrames(5);
            Assert.True(PanelTip.Instance == null);
        }
    }

    [Fact]
    public void ANewTipWhileOneShowsReusesItAndStartsTheTwoSecondsAgain()
    {
        using (TestWorld world = Booted())
        {
            PanelTip first = PanelTip.OpenTip("一");
            world.RunFrames(45);
            // The second tip reuses the same panel and only swaps its text.
            Assert.Same(first, PanelTip.OpenTip("二"));
            Assert.Equal("二", first.GetComponent<UIPanelTipView>().image_tip_text.text);
            // At 90 frames the first tip's two seconds are long over. The panel stays because its
            // timer restarted at frame 45, and it goes by 65 frames after that restart.
            world.RunFrames(45);
            Assert.NotNull(PanelTip.Instance);
            world.RunFrames(20);
            Assert.True(PanelTip.Instance == null);
        }
    }

    [Fact]
    public void MessageBoxCallsTheHandlerOfTheButtonClickedInEachMode()
    {
        using (TestWorld world = Booted())
        {
            Array okArgs = null;
            int cancels = 0;

            // In Ok mode only btnSure shows. The ^ in the text becomes a line break, and the ok
            // handler gets the args array given here.
            UIPanelMessageBox.OpenMsg("提示", "第一行^第二行", UIPanelMessageBox.Mode.Ok, a => okArgs = a, new object[] { 7 }, () => cancels++);
            UIPanelMessageBox box = UIPanelMessageBox.Instance;
            world.RunFrames(1);
            Assert.Equal("第一行\n第二行", box.tips.text);
            Assert.Equal("提示", box.title.text);
            Assert.True(box.btnSure.gameObject.activeSelf);
            Assert.False(box.btnOk.gameObject.activeSelf);
            Assert.False(box.btnNot.gameObject.activeSelf);
            Host.Click(box.btnSure.gameObject);
            Assert.Equal(new object[] { 7 }, okArgs);
            // Instance is cleared at once on the click; the object itself is destroyed a frame
            // later.
            Assert.True(UIPanelMessageBox.Instance == null);
            world.RunFrames(1);
            Assert.True(box == null);

            okArgs = null;
            UIPanelMessageBox.OpenMsg("提示", "取消？", UIPanelMessageBox.Mode.OkCancel, a => okArgs = a, null, () => cancels++);
            box = UIPanelMessageBox.Instance;
            world.RunFrames(1);
            Assert.False(box.btnSure.gameObject.activeSelf);
            Assert.Equal("是", box.lab_ok.text);
            Assert.Equal("否", box.lab_not.text);
            // btnNot runs the cancel handler and not the ok handler.
            Host.Click(box.btnNot.gameObject);
            Assert.Equal(1, cancels);
            Assert.Null(okArgs);
            world.RunFrames(1);
            Assert.True(box == null);

            UIPanelMessageBox.OpenMsg("提示", "三个", UIPanelMessageBox.Mode.OkMultilingual, a => okArgs = a, new object[] { 3 }, () => cancels++);
            box = UIPanelMessageBox.Instance;
            world.RunFrames(1);
            Assert.True(box.btnSure.gameObject.activeSelf && box.btnOk.gameObject.activeSelf && box.btnNot.gameObject.activeSelf);
            // In this mode btnOk runs the ok handler with the args and leaves the cancel count at
            // one.
            Host.Click(box.btnOk.gameObject);
            Assert.Equal(new object[] { 3 }, okArgs);
            Assert.Equal(1, cancels);
            world.RunFrames(1);
            Assert.True(box == null);
        }
    }

    [Fact]
    public void APanelClosedWithItsCloseTweenGoesWhenTheTweenEndsAndOneOpenedMeanwhileStays()
    {
        using (TestWorld world = Booted())
        {
            UIPanelMessageBox.OpenMsg("提示", "一", UIPanelMessageBox.Mode.Ok, null, null, null);
            UIPanelMessageBox first = UIPanelMessageBox.Instance;
            // closeAnimID names the tween Close looks for. The added DOTweenAnimation has that id
            // and a 0.2 s scale to zero.
            first.closeAnimID = "close";
            DOTweenAnimation anim = first.gameObject.AddComponent<DOTweenAnimation>();
            anim.id = "close";
            anim.tween = first.transform.DOScale(Vector3.zero, 0.2f);

            UIPanelMessageBox.Close();
            // The second box opens while the first is still shrinking. After 10 frames, past the
            // 0.2 s tween, only the first is gone, so the tween's end destroys just its own panel.
            UIPanelMessageBox.OpenMsg("提示", "二", UIPanelMessageBox.Mode.Ok, null, null, null);
            UIPanelMessageBox second = UIPanelMessageBox.Instance;
            world.RunFrames(10);
            Assert.True(first == null);
            Assert.True(second != null);
        }
    }

    [Fact]
    public void NetLoadingBlocksWhileARequestWaitsAndShowsTheSpinnerAfterCheckNetTimer()
    {
        using (var s = new Screens6Session())
        using (var gate = new ManualResetEventSlim(false))
        {
            AllRepliesHandled(s);
            // The server's handler for the tag list blocks on the gate for up to 10 s, so the
            // reply waits until the test sets it.
            s.World.Server.Received += (user, id, msg) => { if (id == ServerId.ReqFishTagList) gate.Wait(10000); };
            UIPanelNetLoading loading = UIPanelNetLoading.Instance;
            Assert.Equal(1f, loading.checkNetTimer);

            CacheMgr.Instance.bagCache.SendFishTagList();
            // The raycast blocker goes up as soon as the request is sent. The spinner waits for
            // checkNetTimer, 1 s: it is hidden at 25 frames and shown by 31.
            Assert.True(loading.blockRaycastImage.activeSelf);
            s.World.RunFrames(25);
            Assert.True(loading.blockRaycastImage.activeSelf);
            Assert.False(loading.ui.activeSelf);
            s.World.RunFrames(6);
            Assert.True(loading.ui.activeSelf);

            gate.Set();
            // Once the reply is handled the blocker goes, and the spinner follows a frame later.
            s.World.RunUntil(() => !loading.blockRaycastImage.activeSelf, "the reply");
            s.World.RunFrames(1);
            Assert.False(loading.ui.activeSelf);
        }
    }

    [Fact]
    public void NetLoadingGivesUpAfterMaxCheckTimer()
    {
        using (var s = new Screens6Session())
        using (var gate = new ManualResetEventSlim(false))
        {
            AllRepliesHandled(s);
            s.World.Server.Received += (user, id, msg) => { if (id == ServerId.ReqFishTagList) gate.Wait(10000); };
            UIPanelNetLoading loading = UIPanelNetLoading.Instance;
            Assert.Equal(10f, loading.maxCheckTimer);

            CacheMgr.Instance.bagCache.SendFishTagList();
            // maxCheckTimer is 10 s, or 300 frames: at 295 both still show, and by 303 both are
            // gone though no reply came.
            s.World.RunFrames(295);
            Assert.True(loading.ui.activeSelf && loading.blockRaycastImage.activeSelf);
            s.World.RunFrames(8);
            Assert.False(loading.ui.activeSelf);
            Assert.False(loading.blockRaycastImage.activeSelf);
            // Releases the server's handler before the gate is disposed.
            gate.Set();
        }
    }

    [Fact]
    public void ANewConnectionIsNotReportedLostWhenTheOldOneCloses()
    {
        using (var s = new Screens6Session())
        {
            int lost = 0;
            Action<Client> count = c => lost++;
            Client.Instance.onDisconnectedFromServer += count;
            try
            {
                bool? connected = null;
                // Opens a second connection to the test server while the login's connection is
                // still up.
                Client.Instance.BeginConnect("127.0.0.1", s.World.Server.TcpPort, ok => connected = ok);
                s.World.RunUntil(() => connected != null, "the new connection");
                // Twenty frames with short real sleeps give the old socket's close time to be
                // noticed, and no lost-connection event may fire.
                for (int i = 0; i < 20; i++)
                {
                    s.World.RunFrames(1);
                    Thread.Sleep(5);
                }
                Assert.True(connected.Value);
                Assert.Equal(0, lost);
            }
            finally
            {
                // The handler is removed even when an assert fails, since Client.Instance is
                // shared beyond this test.
                Client.Instance.onDisconnectedFromServer -= count;
            }
        }
    }

    [Fact]
    public void LoadingShowsOneBackgroundAndTheProgressGiven()
    {
        using (TestWorld world = Booted())
        {
            UIPanelLoading loading = UIPanelLoading.Open();
            world.RunFrames(1);
            // Exactly one of the background images is active.
            Assert.Single(loading.imageBG, bg => bg.gameObject.activeSelf);
            Assert.Equal("0/100", loading.slider_value.text);
            Assert.Equal(-300f, loading.sliderHead.rectTransform.anchoredPosition.x);

            // The text is progress × 100 over 100, and the fill takes the value as given.
            loading.ProcessLoading(0.5f);
            Assert.Equal(0.5f, loading.slider.fillAmount);
            Assert.Equal("50/100", loading.slider_value.text);
            // The head's x is -300 + 600 × progress: 0 gives -300, 0.5 gives 0 and 1 gives 300.
            Assert.Equal(0f, loading.sliderHead.rectTransform.anchoredPosition.x);
            loading.ProcessLoading(1f);
            Assert.Equal("100/100", loading.slider_value.text);
            Assert.Equal(300f, loading.sliderHead.rectTransform.anchoredPosition.x);
        }
    }
}
