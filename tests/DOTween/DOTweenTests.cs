using System;
using DG.Tweening;
using UnityEngine;
using Xunit;

namespace Tests.Tweening
{
    /// <summary>The tween rules the game waits on, driven frame by frame through the engine stand-in.</summary>
    [Collection("Engine")]
    public class DOTweenTests : IDisposable
    {
        private const float Step = 0.05f;

        public DOTweenTests()
        {
            Host.Reset();
        }

        public void Dispose()
        {
            Host.Reset();
        }

        private static void Run(float seconds)
        {
            for (int i = 0, n = (int)Math.Round(seconds / Step); i < n; i++)
                Host.Frame(Step);
        }

        [Fact]
        public void YoyoLoopsCompleteOnlyAfterTheLastLoopBackAtTheStart()
        {
            // Node_DoTweenFloat: up and back down, two Yoyo loops.
            var value = 0f;
            int completed = 0;
            DOTween.To(() => value, v => value = v, 10f, 1f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo)
                .onComplete += () => completed++;

            Run(1.0f);
            Assert.InRange(value, 9f, 10f);
            Assert.Equal(0, completed);
            Run(0.5f);
            Assert.InRange(value, 4f, 6f);
            Run(0.6f);
            Assert.Equal(1, completed);
            Assert.Equal(0f, value, 3);
        }

        [Fact]
        public void KeptTweenPlayedBackwardsRewindsAndFiresOnRewind()
        {
            // GameMap.AdFadeScene: fade out, wait, then the same tween backwards.
            var material = new Material();
            material.SetFloat("_Alpha", 1);
            var tr = material.DOFloat(0, "_Alpha", 1).SetLoops(1).SetEase(Ease.Linear).SetAutoKill(false);
            bool complete = false, rewound = false;
            tr.onComplete += () => complete = true;

            Run(1.1f);
            Assert.True(complete);
            Assert.Equal(0f, material.GetFloat("_Alpha"), 3);

            tr.onRewind += () => rewound = true;
            tr.PlayBackwards();
            Run(0.5f);
            Assert.False(rewound);
            Assert.InRange(material.GetFloat("_Alpha"), 0.4f, 0.6f);
            Run(0.6f);
            Assert.True(rewound);
            Assert.Equal(1f, material.GetFloat("_Alpha"), 3);
        }

        [Fact]
        public void KillStopsTheTweenAndItsOnComplete()
        {
            // Node_TryEat kills its lunge when the bait is lost.
            var fish = new GameObject("fish");
            bool completed = false;
            var tr = fish.transform.DOMove(new Vector3(10, 0, 0), 1f).SetEase(Ease.Linear);
            tr.onComplete += () => completed = true;

            Run(0.5f);
            tr.Kill();
            var x = fish.transform.position.x;
            Run(1f);
            Assert.InRange(x, 4f, 6f);
            Assert.Equal(x, fish.transform.position.x);
            Assert.False(completed);
        }

        [Fact]
        public void TweenOfADestroyedObjectDiesSilently()
        {
            var coin = new GameObject("coin");
            bool completed = false;
            coin.transform.DOMove(new Vector3(0, 5, 0), 0.4f).onComplete = () => completed = true;

            Run(0.1f);
            UnityEngine.Object.Destroy(coin);
            Run(1f);
            Assert.False(completed);
        }

        [Fact]
        public void DelayHoldsTheStartAndTheStartValueIsReadWhenItEnds()
        {
            // GoldEff: each coin leaves after its delay.
            var coin = new GameObject("coin");
            bool completed = false;
            coin.transform.DOMove(new Vector3(10, 0, 0), 0.4f).SetDelay(0.5f).onComplete = () => completed = true;

            Run(0.3f);
            coin.transform.position = new Vector3(2, 0, 0);
            Run(0.2f);
            Assert.Equal(2f, coin.transform.position.x, 3);
            Run(0.3f);
            Assert.False(completed);
            Assert.InRange(coin.transform.position.x, 2.1f, 10f);
            Run(0.2f);
            Assert.True(completed);
            Assert.Equal(10f, coin.transform.position.x, 3);
        }

        [Fact]
        public void TimeScaleSlowsTweens()
        {
            // Node_TimeScale's slow motion also slows the fish's tweens.
            Time.timeScale = 0.5f;
            var value = 0f;
            bool completed = false;
            DOTween.To(() => value, v => value = v, 1f, 1f).SetEase(Ease.Linear).onComplete += () => completed = true;

            Run(1.0f);
            Assert.False(completed);
            Assert.InRange(value, 0.45f, 0.55f);
            Run(1.1f);
            Assert.True(completed);
        }

        [Fact]
        public void InfiniteLoopsNeverComplete()
        {
            var icon = new GameObject("icon");
            bool completed = false;
            icon.transform.DOScale(1.2f, 0.3f).SetLoops(-1, LoopType.Yoyo).onComplete = () => completed = true;

            Run(3.1f);
            Assert.False(completed);
            Assert.InRange(icon.transform.localScale.x, 1f, 1.2f);
        }

        [Fact]
        public void ResetDropsTweensOfTheLastRun()
        {
            var value = 0f;
            DOTween.To(() => value, v => value = v, 1f, 1f);
            Run(0.2f);
            Host.Reset();
            var seen = value;
            var other = 0f;
            DOTween.To(() => other, v => other = v, 1f, 0.5f);
            Run(0.6f);
            Assert.Equal(seen, value);
            Assert.Equal(1f, other, 3);
        }

        [Fact]
        public void EasedTweenFollowsItsCurve()
        {
            // Rope.BreakLine softens the spring along a curve; OutQuad is the default ease.
            var linear = 0f;
            var outQuad = 0f;
            var curved = 0f;
            var curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
            DOTween.To(() => linear, v => linear = v, 1f, 1f).SetEase(Ease.Linear);
            DOTween.To(() => outQuad, v => outQuad = v, 1f, 1f);
            DOTween.To(() => curved, v => curved = v, 1f, 1f).SetEase(curve);

            Run(0.5f);
            Assert.Equal(0.5f, linear, 2);
            Assert.Equal(0.75f, outQuad, 2);
            Assert.Equal(curve.Evaluate(0.5f), curved, 2);
        }

        [Fact]
        public void PausedAnimationPlaysOnDemandAndFiresOnComplete()
        {
            // UIPanelSingletonBase.Close plays a panel's close animation and waits for onComplete.
            var panel = new GameObject("panel");
            panel.SetActive(false);
            var anim = panel.AddComponent<DOTweenAnimation>();
            anim.id = "close";
            anim.animationType = DOTweenAnimation.AnimationType.Scale;
            anim.endValueV3 = Vector3.zero;
            anim.duration = 0.3f;
            anim.autoPlay = false;
            panel.SetActive(true);

            Run(0.5f);
            Assert.Equal(1f, panel.transform.localScale.x, 3);
            bool closed = false;
            anim.tween.onComplete = () => closed = true;
            anim.tween.Play();
            Run(0.4f);
            Assert.True(closed);
            Assert.Equal(0f, panel.transform.localScale.x, 3);
            Assert.Null(anim.tween);
        }
    }
}
