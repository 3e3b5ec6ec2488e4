/*
 * Tests TimeManager's server clock and named timers, either through a full login in a TestWorld or
 * on fresh instances stepped by Run. Run steps the host one frame and passes that frame's delta
 * and real time to Update, so timer intervals here are counted in 0.1 s frames. Each test builds
 * its own TimeManager except the login test, which reads the shared instance, and Dispose resets
 * the host.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests.Remaining
{
    // TimeManager: the login sets the server clock (LoginCache → UpdateServerTime), Engine.Update
    // ticks it every frame, and its named timers call back as real time passes.
    public class TimeManagerTests : IDisposable
    {
        public void Dispose()
        {
            Host.Reset();
        }

        /// <summary>Runs frames of dt, ticking tm as Engine.Update ticks the game's one.</summary>
        static void Run(TimeManager tm, int frames, float dt = 0.1f)
        {
            for (int i = 0; i < frames; i++)
            {
                Host.Frame(dt);
                // Time is read after Host.Frame, so Update sees the frame just stepped.
                tm.Update(Time.deltaTime, Time.realtimeSinceStartup);
            }
        }

        [Fact]
        public void TheLoginSetsTheServerClockAndFramesAdvanceIt()
        {
            // Later than any clock an earlier login in this process gave the one TimeManager.
            var serverNow = new DateTime(2100, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // Whole seconds since the Unix epoch, the form ackLogin.time_stamp and ServerTimeStamp
            // both use.
            long stamp = (long)(serverNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
            using (var world = new TestWorld())
            {
                world.Server.Clock = () => serverNow;
                world.Boot();
                world.RunUntil(() => CacheMgr.Instance.loginCache.ackLogin?.time_stamp == stamp, "the login");
                Assert.Equal(stamp, TimeManager.Instance.ServerTimeStamp);

                world.RunFrames(100);
                // After 100 frames the stamp has moved 3 seconds past the login's.
                Assert.Equal(stamp + 3, TimeManager.Instance.ServerTimeStamp);
            }
        }

        [Fact]
        public void AnOlderOrPausedServerTimeIsIgnored()
        {
            var tm = new TimeManager();
            tm.UpdateServerTime(1000, Time.realtimeSinceStartup);
            // An older stamp leaves 1000 in place.
            tm.UpdateServerTime(900, Time.realtimeSinceStartup);
            Assert.Equal(1000, tm.ServerTimeStamp);

            tm.Pause();
            // While paused, even a newer stamp is ignored.
            tm.UpdateServerTime(2000, Time.realtimeSinceStartup);
            Assert.Equal(1000, tm.ServerTimeStamp);
            // A pause lasts one update.
            Run(tm, 1);
            tm.UpdateServerTime(2000, Time.realtimeSinceStartup);
            Assert.Equal(2000, tm.ServerTimeStamp);

            Run(tm, 25);
            // 25 frames of 0.1 s are 2.5 s of real time; the stamp moves by whole seconds only, to
            // 2002.
            Assert.Equal(2002, tm.ServerTimeStamp);
        }

        [Fact]
        public void ANamedTimerCallsBackEveryIntervalAsManyTimesAsAsked()
        {
            var tm = new TimeManager();
            var calls = new List<object>();
            tm.GetTimer("bite").RegistCallBack(0.5f, 3, p => calls.Add(p), "fish");
            // GetTimer creates the timer, and QueryTimer returns that same one.
            Assert.Same(tm.GetTimer("bite"), tm.QueryTimer("bite"));

            Run(tm, 4);
            Assert.Empty(calls);
            Run(tm, 2);
            // Four frames are 0.4 s, short of the 0.5 s interval; two more reach 0.6 s and make
            // the first call, passing the registered fish.
            Assert.Equal(new object[] { "fish" }, calls);
            Run(tm, 20);
            // Twenty more frames reach 2.6 s, room for five intervals, but the count of 3 caps the
            // calls.
            Assert.Equal(3, calls.Count);
        }

        [Fact]
        public void RemovedCallsAndTimersStopCalling()
        {
            var tm = new TimeManager();
            int removedCall = 0, kept = 0, removedTimer = 0;
            Action<object> remove = p => removedCall++;
            TimerItem timer = tm.GetTimer("a");
            timer.RegistCallBack(0.2f, -1, remove, null);
            timer.RegistCallBack(0.2f, -1, p => kept++, null);
            tm.GetTimer("b").RegistCallBack(0.2f, -1, p => removedTimer++, null);
            // A one-shot call may remove its own timer.
            tm.GetTimer("c").RegistCallBack(0.2f, 1, p => tm.RemoveTimer("c"), null);
            // An interval of 0 or less registers nothing.
            timer.RegistCallBack(0f, -1, p => kept += 100, null);

            Run(tm, 3);
            // Three frames are 0.3 s, one 0.2 s interval, so each registered callback has run
            // once.
            Assert.Equal(1, removedCall);
            timer.RemoveCallBack(remove);
            tm.RemoveTimer("b");
            Run(tm, 6);

            Assert.Equal(1, removedCall);
            Assert.Equal(1, removedTimer);
            // The kept callback runs at 0.2, 0.4, 0.6 and 0.8 s of the 0.9 s, four calls; the
            // zero-interval one never adds its 100.
            Assert.Equal(4, kept);
            Assert.Null(tm.QueryTimer("b"));
            // Removing b stopped it after its one call, and c removed itself on its single call.
            Assert.Null(tm.QueryTimer("c"));
        }
    }
}
