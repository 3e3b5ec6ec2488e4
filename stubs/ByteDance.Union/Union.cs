// Stand-in for the ByteDance.Union ad SDK: loading an ad succeeds at once, and showing it plays
// it through (shown, watched to the end, reward granted for a reward ad, closed), calling the
// listeners synchronously in the order the SDK reports those events.
using System;

namespace ByteDance.Union
{
    public enum AdOrientation
    {
        Vertical,
        Horizontal,
    }

    public static class SDK
    {
        public static AdNative CreateAdNative()
        {
            return new AdNative();
        }
    }

    /// <summary>What to load: built with AdSlot.Builder.</summary>
    public sealed class AdSlot
    {
        internal string CodeId { get; private set; }
        internal string RewardName { get; private set; }
        internal int RewardAmount { get; private set; }

        public sealed class Builder
        {
            readonly AdSlot slot = new AdSlot();

            public Builder SetCodeId(string codeId) { slot.CodeId = codeId; return this; }
            /// <summary>
            /// Here this setter and the other setters that return at once drop their arguments; in
            /// the SDK these values go into the ad request.
            /// </summary>
            public Builder SetSupportDeepLink(bool support) { return this; }
            public Builder SetImageAcceptedSize(int width, int height)
            {
                return this;
            }
            public Builder SetOrientation(AdOrientation orientation) { return this; }
            public Builder SetRewardName(string name) { slot.RewardName = name; return this; }
            public Builder SetRewardAmount(int amount) { slot.RewardAmount = amount; return this; }
            public Builder SetUserID(string userId) { return this; }
            public Builder SetMediaExtra(string extra) { return this; }

            public AdSlot Build()
            {
                return slot;
            }
        }
    }

    public sealed class AdNative
    {
        public void LoadFullScreenVideoAd(AdSlot adSlot, IFullScreenVideoAdListener listener)
        {
            if (adSlot == null || string.IsNullOrEmpty(adSlot.CodeId))
            {
                listener.OnError(40004, "code id is empty");
                return;
            }
            listener.OnFullScreenVideoAdLoad(new FullScreenVideoAd(adSlot));
            listener.OnFullScreenVideoCached();
        }

        public void LoadRewardVideoAd(AdSlot adSlot, IRewardVideoAdListener listener)
        {
            if (adSlot == null || string.IsNullOrEmpty(adSlot.CodeId))
            {
                listener.OnError(40004, "code id is empty");
                return;
            }
            listener.OnRewardVideoAdLoad(new RewardVideoAd(adSlot));
            listener.OnRewardVideoCached();
        }
    }

    public sealed class FullScreenVideoAd : IDisposable
    {
        readonly AdSlot slot;
        IFullScreenVideoAdInteractionListener interactionListener;

        internal FullScreenVideoAd(AdSlot slot)
        {
            this.slot = slot;
        }

        public void SetFullScreenVideoAdInteractionListener(IFullScreenVideoAdInteractionListener listener)
        {
            interactionListener = listener;
        }

        public void SetDownloadListener(IAppDownloadListener listener)
        {
        }

        public void ShowFullScreenVideoAd()
        {
            Console.WriteLine("[ByteDance.Union] full-screen video " + slot.CodeId + " played");
            if (interactionListener == null)
                return;
            interactionListener.OnAdShow();
            interactionListener.OnVideoComplete();
            interactionListener.OnAdClose();
        }

        /// <summary>
        /// Does nothing in this stub; in the SDK, Dispose releases the loaded ad.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public sealed class RewardVideoAd : IDisposable
    {
        readonly AdSlot slot;
        IRewardAdInteractionListener interactionListener;

        internal RewardVideoAd(AdSlot slot)
        {
            this.slot = slot;
        }

        public void SetRewardAdInteractionListener(IRewardAdInteractionListener listener)
        {
            interactionListener = listener;
        }

        public void SetDownloadListener(IAppDownloadListener listener)
        {
        }

        public void ShowRewardVideoAd()
        {
            Console.WriteLine("[ByteDance.Union] reward video " + slot.CodeId + " played, reward " + slot.RewardAmount + " " + slot.RewardName);
            if (interactionListener == null)
                return;
            interactionListener.OnAdShow();
            interactionListener.OnVideoComplete();
            // Always reports the reward as verified, with the slot's amount and name; the SDK
            // instead passes the outcome of its own reward check.
            interactionListener.OnRewardVerify(true, slot.RewardAmount, slot.RewardName);
            interactionListener.OnAdClose();
        }

        public void Dispose()
        {
        }
    }

    /// <summary>The express (template-rendered) full-screen ad; this stand-in never loads one.</summary>
    public sealed class ExpressFullScreenVideoAd
    {
    }

    /// <summary>The express (template-rendered) reward ad; this stand-in never loads one.</summary>
    public sealed class ExpressRewardVideoAd
    {
    }

    public interface IFullScreenVideoAdListener
    {
        void OnError(int code, string message);
        void OnFullScreenVideoAdLoad(FullScreenVideoAd ad);
        void OnExpressFullScreenVideoAdLoad(ExpressFullScreenVideoAd ad);
        void OnFullScreenVideoCached();
    }

    public interface IFullScreenVideoAdInteractionListener
    {
        void OnAdShow();
        void OnAdVideoBarClick();
        void OnAdClose();
        void OnVideoComplete();
        void OnSkippedVideo();
        void OnVideoError();
    }

    public interface IRewardVideoAdListener
    {
        void OnError(int code, string message);
        void OnRewardVideoAdLoad(RewardVideoAd ad);
        void OnExpressRewardVideoAdLoad(ExpressRewardVideoAd ad);
        void OnRewardVideoCached();
    }

    public interface IRewardAdInteractionListener
    {
        void OnAdShow();
        void OnAdVideoBarClick();
        void OnAdClose();
        void OnVideoComplete();
        void OnSkippedVideo();
        void OnVideoError();
        void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName);
    }

    /// <summary>Reports app downloads started from an ad; ads in this stand-in start none.</summary>
    public interface IAppDownloadListener
    {
        void OnIdle();
        void OnDownloadActive(long totalBytes, long currBytes, string fileName, string appName);
        void OnDownloadPaused(long totalBytes, long currBytes, string fileName, string appName);
        void OnDownloadFailed(long totalBytes, long currBytes, string fileName, string appName);
        void OnDownloadFinished(long totalBytes, string fileName, string appName);
        void OnInstalled(string fileName, string appName);
    }
}
