/*
 * Loads and shows full-screen and rewarded video ads through the ad SDK, and reports the outcome
 * to callers through bool callbacks. Each Show method picks an ad code id and starts a coroutine
 * on this component. The coroutine builds an AdSlot and asks the lazily created AdNative to load
 * the ad. It then polls its listener's isLoadDone flag once per frame, shows the ad, and waits for
 * isPlayFinish before disposing the ad and invoking the callbacks. A fresh listener object per
 * request is the only state shared between the SDK callbacks and the coroutine.
 */
using ByteDance.Union;
using System.Collections;
using UnityEngine;

public sealed class AdManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it is null until this component has awakened; a second AdManager would
    /// replace the first as Instance.
    /// </summary>
    public static AdManager Instance;

    /// <summary>
    /// Backing field for the AdNative property, filled on first access.
    /// </summary>
    private AdNative adNative;
    /// <summary>
    /// Cached Java current-activity object, shared by GetNativeAdManager and GetActivity and filled
    /// by whichever of them runs first.
    /// </summary>
    private AndroidJavaObject activity;
    /// <summary>
    /// Caches the Java object returned by getNativeAdManager so later calls skip the JNI lookup.
    /// </summary>
    private AndroidJavaObject mNativeAdManager;
    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Creates the SDK AdNative on first read and reuses it afterwards, so every load in this class
    /// goes through the same instance.
    /// </summary>
    private AdNative AdNative
    {
        get
        {
            if (adNative == null)
                adNative = SDK.CreateAdNative();
            return adNative;
        }
    }

    /// <summary>
    /// Coroutine behind ShowFullScreenVideoAd. onComplete receives false when the load reports an
    /// error. It receives true once the ad has closed, been skipped, completed or hit a video
    /// error, since each of those listener callbacks sets isPlayFinish. If the SDK never reports
    /// either load success or error, the wait never ends and onComplete is not called.
    /// </summary>
    IEnumerator OnShowFullScreenVideoAd(string code, System.Action<bool> onComplete)
    {
        var listener = new FullScreenVideoAdListener();

        // The accepted image size is half the screen in each dimension with integer division, e.g.
        // 1080x1920 gives 540x960 and an odd 1081 width gives 540.
        AdSlot adSlot = new AdSlot.Builder()
            .SetCodeId(code)
            .SetSupportDeepLink(true)
            .SetImageAcceptedSize(Screen.width / 2, Screen.height / 2)

            .SetOrientation(AdOrientation.Vertical)
            .Build();

        AdNative.LoadFullScreenVideoAd(adSlot, listener);
        // WaitUntil re-checks the flag once per frame; the listener sets isLoadDone on both
        // success and error, so this wait ends either way.
        yield return new WaitUntil(() => listener.isLoadDone);

        // Checked before reading listener.ad because on error the ad field was never assigned.
        if (listener.isLoadError)
        {
            onComplete?.Invoke(false);
            yield break;
        }


        var fullScreenVideoAd = listener.ad;

        // One listener object handles load, interaction and download events, so the isPlayFinish
        // flag it sets during playback is what the next wait polls.
        fullScreenVideoAd.SetFullScreenVideoAdInteractionListener(listener);
        fullScreenVideoAd.SetDownloadListener(listener);
        fullScreenVideoAd.ShowFullScreenVideoAd();
        yield return new WaitUntil(() => listener.isPlayFinish);

        // Disposes the ad before reporting, so the callback runs after the ad object has been
        // released.
        fullScreenVideoAd?.Dispose();

        onComplete?.Invoke(true);
        yield break;

    }

    /// <summary>
    /// Same flow as OnShowFullScreenVideoAd, but it reports in two stages: onCompleteLoading fires
    /// once the load result is known, and onCompletePlay fires after playback. On a load error both
    /// receive false, so a caller waiting on the play stage still gets an answer.
    /// </summary>
    IEnumerator OnShowExpressFullScreenVideoAd(string code, System.Action<bool> onCompleteLoading, System.Action<bool> onCompletePlay)
    {
        var listener = new FullScreenVideoAdListener();

        AdSlot adSlot = new AdSlot.Builder()
            .SetCodeId(code)
            .SetSupportDeepLink(true)
            .SetImageAcceptedSize(Screen.width / 2, Screen.height / 2)

            .SetOrientation(AdOrientation.Vertical)
            .Build();

        AdNative.LoadFullScreenVideoAd(adSlot, listener);

        yield return new WaitUntil(() => listener.isLoadDone);

        if (listener.isLoadError)
        {
            onCompleteLoading?.Invoke(false);
            onCompletePlay?.Invoke(false);
            yield break;
        }

        // Reported before the ad is shown, so the loading stage completes even if playback never
        // finishes.
        onCompleteLoading?.Invoke(true);

        var fullScreenVideoAd = listener.ad;

        fullScreenVideoAd.SetFullScreenVideoAdInteractionListener(listener);
        fullScreenVideoAd.SetDownloadListener(listener);
        fullScreenVideoAd.ShowFullScreenVideoAd();

        yield return new WaitUntil(() => listener.isPlayFinish);

        fullScreenVideoAd?.Dispose();

        onCompletePlay?.Invoke(true);
        yield break;

    }

    /// <summary>
    /// Receives the SDK load, interaction and download callbacks for one full-screen request and
    /// records the outcome in public fields that the coroutines poll. Each request creates a new
    /// instance, so flags from an earlier ad do not carry into a later one. The download and show
    /// callbacks only log.
    /// </summary>
    private class FullScreenVideoAdListener : IFullScreenVideoAdListener, IFullScreenVideoAdInteractionListener, IAppDownloadListener
    {
        /// <summary>
        /// Set by both load-success callbacks and by OnError, so it means "load finished" rather
        /// than "load succeeded".
        /// </summary>
        public bool isLoadDone;
        public bool isLoadError;
        public FullScreenVideoAd ad;
        /// <summary>
        /// Filled by OnExpressFullScreenVideoAdLoad, which also sets isLoadDone.
        /// </summary>
        public ExpressFullScreenVideoAd expressAd;

        /// <summary>
        /// Set by OnAdClose, OnSkippedVideo, OnVideoComplete and OnVideoError, whichever arrives
        /// first.
        /// </summary>
        public bool isPlayFinish;

        public void OnAdClose()
        {
            isPlayFinish = true;
            Debug.Log("OnAdClose");
        }

        // Use for AdMode.FullScreenVideoAd only.
        public void OnAdShow()
        {
            Debug.Log("OnAdShow");
        }

        public void OnAdVideoBarClick()
        {
            Debug.Log("OnAdVideoBarClick");
        }

        public void OnDownloadActive(long totalBytes, long currBytes, string fileName, string appName)
        {
            Debug.Log("OnDownloadActive");
        }

        public void OnDownloadFailed(long totalBytes, long currBytes, string fileName, string appName)
        {
            Debug.Log("OnDownloadFailed");
        }

        public void OnDownloadFinished(long totalBytes, string fileName, string appName)
        {
            Debug.Log("OnDownloadFinished");
        }

        public void OnDownloadPaused(long totalBytes, long currBytes, string fileName, string appName)
        {
            Debug.Log("OnDownloadPaused");
        }

        /// <summary>
        /// Marks loading as done and failed together, so the coroutine's wait ends and its error
        /// branch runs in the same frame check.
        /// </summary>
        public void OnError(int code, string message)
        {
            isLoadDone = true;
            isLoadError = true;
            Debug.Log("OnError " + code + " " + message);

        }

        public void OnExpressFullScreenVideoAdLoad(ExpressFullScreenVideoAd ad)
        {
            isLoadDone = true;
            expressAd = ad;
            Debug.Log("OnExpressFullScreenVideoAdLoad");
        }

        public void OnFullScreenVideoAdLoad(FullScreenVideoAd ad)
        {
            isLoadDone = true;
            this.ad = ad;
            Debug.Log("OnFullScreenVideoAdLoad");
        }

        public void OnFullScreenVideoCached()
        {
            Debug.Log("OnFullScreenVideoCached");
        }

        public void OnIdle()
        {
            Debug.Log("OnIdle");
        }

        public void OnInstalled(string fileName, string appName)
        {
            Debug.Log("OnInstalled");
        }

        public void OnSkippedVideo()
        {
            isPlayFinish = true;
            Debug.Log("OnSkippedVideo");
        }

        public void OnVideoComplete()
        {
            isPlayFinish = true;
            Debug.Log("OnVideoComplete");
        }

        public void OnVideoError()
        {
            isPlayFinish = true;
            Debug.Log("OnVideoError");
        }
    }
    #region new

    /// <summary>
    /// 显示全屏视频
    /// </summary>
    /// <param name="onComplete"></param>
    private void ShowFullScreenVideoAd(System.Action<bool> onComplete)
    {
        // The code id selects which ad unit the SDK loads for this slot.
        string code = "YOUR_FULLSCREEN_VIDEO_CODE_ID";

        StartCoroutine(OnShowFullScreenVideoAd(code, onComplete));
    }

    /// <summary>
    /// Public entry for the two-stage full-screen flow; the coroutine runs on this component, so
    /// disabling or destroying it stops the flow and its callbacks.
    /// </summary>
    public void ShowExpressFullScreenVideoAd(System.Action<bool> onCompleteLoading, System.Action<bool> onCompletePlay)
    {
        string code = "YOUR_FULLSCREEN_VIDEO_CODE_ID";

        StartCoroutine(OnShowExpressFullScreenVideoAd(code, onCompleteLoading, onCompletePlay));
    }


    /// <summary>
    /// Reward-video counterpart of OnShowFullScreenVideoAd. The slot also carries reward name,
    /// amount, user id and media extra. onComplete receives listener.isRewardVerified instead of
    /// true, so a video that finishes without a true OnRewardVerify reports false.
    /// </summary>
    IEnumerator OnShowRewardAd(string code, string rewardName, int rewardAmount, string userName, string mediaExtra, System.Action<bool> onComplete)
    {
        var listener = new RewardAdListener();

        AdSlot adSlot = new AdSlot.Builder()
            .SetCodeId(code)
            .SetSupportDeepLink(true)
            .SetImageAcceptedSize(Screen.width / 2, Screen.height / 2)

            .SetRewardName(rewardName)     // The name of the reward item.Only for Reward Ad.
            .SetRewardAmount(rewardAmount)      // The amount of the reward item.Only for Reward Ad.          
            .SetUserID(userName)            // User id.Only for Reward Ad.
            .SetMediaExtra(mediaExtra)      // Media extra data.Only for Reward Ad.

            .SetOrientation(AdOrientation.Vertical)
            .Build();

        AdNative.LoadRewardVideoAd(adSlot, listener);

        yield return new WaitUntil(() => listener.isLoadDone);

        if (listener.isLoadError)
        {
            onComplete?.Invoke(false);
            yield break;
        }

        var rewardVideoAd = listener.ad;

        rewardVideoAd.SetRewardAdInteractionListener(listener);
        rewardVideoAd.SetDownloadListener(listener);
        rewardVideoAd.ShowRewardVideoAd();

        yield return new WaitUntil(() => listener.isPlayFinish);

        rewardVideoAd?.Dispose();

        // isRewardVerified holds whatever OnRewardVerify last stored before the wait ended;
        // without that callback it keeps its default false.
        onComplete?.Invoke(listener.isRewardVerified);
        yield break;

    }

    /// <summary>
    /// Two-stage reward flow: onCompleteLoading reports the load result, then onCompletePlay
    /// reports reward verification. On a load error both receive false.
    /// </summary>
    IEnumerator OnShowExpressRewardAd(string code, string rewardName, int rewardAmount, string userName, string mediaExtra, System.Action<bool> onCompleteLoading, System.Action<bool> onCompletePlay)
    {
        var listener = new RewardAdListener();

        AdSlot adSlot = new AdSlot.Builder()
            .SetCodeId(code)
            .SetSupportDeepLink(true)
            .SetImageAcceptedSize(Screen.width / 2, Screen.height / 2)

            .SetRewardName(rewardName)     // The name of the reward item.Only for Reward Ad.
            .SetRewardAmount(rewardAmount)      // The amount of the reward item.Only for Reward Ad.          
            .SetUserID(userName)            // User id.Only for Reward Ad.
            .SetMediaExtra(mediaExtra)      // Media extra data.Only for Reward Ad.

            .SetOrientation(AdOrientation.Vertical)
            .Build();

        AdNative.LoadRewardVideoAd(adSlot, listener);

        yield return new WaitUntil(() => listener.isLoadDone);

        if (listener.isLoadError)
        {
            onCompleteLoading?.Invoke(false);
            onCompletePlay?.Invoke(false);
            yield break;
        }

        //开始加载占位
        onCompleteLoading?.Invoke(true);

        var rewardVideoAd = listener.ad;

        rewardVideoAd.SetRewardAdInteractionListener(listener);
        rewardVideoAd.SetDownloadListener(listener);
        rewardVideoAd.ShowRewardVideoAd();

        yield return new WaitUntil(() => listener.isPlayFinish);

        rewardVideoAd?.Dispose();

        // A skipped or failed video still finishes the wait, but reports true only if the SDK
        // verified the reward.
        onCompletePlay?.Invoke(listener.isRewardVerified);
        yield break;

    }

    /// <summary>
    /// Values are the int type argument of ShowExpressRewardAd. The first member is fixed at 0 and
    /// the rest follow in declared order, up to 5, so reordering the members changes which ad each
    /// caller's number selects.
    /// </summary>
    public enum AdShowType
    {
        双倍奖励=0,
        刷新转盘,
        再抽一次,
        刷新任务,
        修复鱼竿,
        主动刷新场景,
    }

    /// <summary>
    /// Reward-video counterpart of FullScreenVideoAdListener, adding isRewardVerified. It is
    /// created per request and polled by the reward coroutines through its public flags.
    /// </summary>
    private class RewardAdListener : IRewardVideoAdListener, IRewardAdInteractionListener, IAppDownloadListener
    {
        public bool isLoadDone;
        public bool isLoadError;
        public RewardVideoAd ad;
        /// <summary>
        /// Filled by OnExpressRewardVideoAdLoad, which also sets isLoadDone.
        /// </summary>
        public ExpressRewardVideoAd expressRewardAd;

        public bool isPlayFinish;
        /// <summary>
        /// Stays false unless OnRewardVerify passes true.
        /// </summary>
        public bool isRewardVerified;

        public void OnAdClose()
        {
            isPlayFinish = true;
            Debug.Log("OnAdClose");
        }

        public void OnAdShow()
        {
            Debug.Log("OnAdShow");
        }

        public void OnAdVideoBarClick()
        {
            Debug.Log("OnAdVideoBarClick");
        }

        public void OnDownloadActive(long totalBytes, long currBytes, string fileName, string appName)
        {
            Debug.Log("OnDownloadActive");
        }

        public void OnDownloadFailed(long totalBytes, long currBytes, string fileName, string appName)
        {
            Debug.Log("OnDownloadFailed");
        }

        public void OnDownloadFinished(long totalBytes, string fileName, string appName)
        {
            Debug.Log("OnDownloadFinished");
        }

        public void OnDownloadPaused(long totalBytes, long currBytes, string fileName, string appName)
        {
            Debug.Log("OnDownloadPaused");
        }

        public void OnError(int code, string message)
        {
            isLoadDone = true;
            isLoadError = true;
            Debug.Log("OnError code " + code + " message " + message);

        }

        public void OnExpressRewardVideoAdLoad(ExpressRewardVideoAd ad)
        {
            isLoadDone = true;
            expressRewardAd = ad;
            Debug.Log("OnExpressRewardVideoAdLoad");
        }

        public void OnIdle()
        {
            Debug.Log("OnIdle");
        }

        public void OnInstalled(string fileName, string appName)
        {
            Debug.Log("OnInstalled");
        }

        /// <summary>
        /// Each call overwrites the flag with the latest verification result; the reward amount and
        /// name passed here are only logged by name, not stored.
        /// </summary>
        public void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName)
        {
            isRewardVerified = rewardVerify;
            Debug.Log("OnRewardVerify");
        }

        public void OnRewardVideoAdLoad(RewardVideoAd ad)
        {
            isLoadDone = true;
            this.ad = ad;
            Debug.Log("OnRewardVideoAdLoad");
        }

        public void OnRewardVideoCached()
        {
            Debug.Log("OnRewardVideoCached");
        }

        public void OnSkippedVideo()
        {
            isPlayFinish = true;
            Debug.Log("OnSkippedVideo");
        }

        public void OnVideoComplete()
        {
            isPlayFinish = true;
            Debug.Log("OnVideoComplete");
        }

        public void OnVideoError()
        {
            isPlayFinish = true;
            Debug.Log("OnVideoError");
        }
    }

    /// <summary>
    /// 显示激励视频
    /// </summary>
    /// <param name="rewardName"></param>
    /// <param name="rewardAmount"></param>
    /// <param name="userName"></param>
    /// <param name="mediaExtra"></param>
    /// <param name="onComplete"></param>
    private void ShowRewardAd(string rewardName, int rewardAmount, string userName, string mediaExtra, System.Action<bool> onComplete)
    {
        // The reward code id is fixed here, while the reward details come from the caller.
        string code = "YOUR_REWARD_VIDEO_CODE_ID";

        StartCoroutine(OnShowRewardAd(code, rewardName, rewardAmount, userName, mediaExtra, onComplete));
    }

    /// <summary>
    /// Casts type to AdShowType and starts the express reward coroutine for the matching case. The
    /// reward name is the enum member's own text, the amount is 1, the user id is the player id and
    /// the media extra is empty. A type outside 0 to 5 matches no case, so no coroutine starts and
    /// neither callback is called.
    /// </summary>
    public void ShowExpressRewardAd(int type, System.Action<bool> onCompleteLoading, System.Action<bool> onCompletePlay)
    {
        // Needs CacheMgr's player data to be loaded before any reward ad is requested, since the
        // id is read here first.
        string userName = CacheMgr.Instance.player.playerInfo.id.ToString();

        string mediaExtra = "";

        switch ((AdShowType)type)
        {
            case AdShowType.双倍奖励:
                StartCoroutine(OnShowExpressRewardAd("YOUR_DOUBLE_REWARD_CODE_ID", "双倍奖励", 1, userName, mediaExtra, onCompleteLoading, onCompletePlay));
                break;
            case AdShowType.刷新转盘:
                StartCoroutine(OnShowExpressRewardAd("YOUR_REFRESH_WHEEL_CODE_ID", "刷新转盘", 1, userName, mediaExtra, onCompleteLoading, onCompletePlay));
                break;
            case AdShowType.再抽一次:
                StartCoroutine(OnShowExpressRewardAd("YOUR_DRAW_AGAIN_CODE_ID", "再抽一次", 1, userName, mediaExtra, onCompleteLoading, onCompletePlay));
                break;
            case AdShowType.刷新任务:
                StartCoroutine(OnShowExpressRewardAd("YOUR_REFRESH_TASK_CODE_ID", "刷新任务", 1, userName, mediaExtra, onCompleteLoading, onCompletePlay));
                break;
            case AdShowType.修复鱼竿:
                StartCoroutine(OnShowExpressRewardAd("YOUR_REPAIR_ROD_CODE_ID", "修复鱼竿", 1, userName, mediaExtra, onCompleteLoading, onCompletePlay));
                break;
            case AdShowType.主动刷新场景:
                StartCoroutine(OnShowExpressRewardAd("YOUR_REFRESH_SCENE_CODE_ID", "主动刷新场景", 1, userName, mediaExtra, onCompleteLoading, onCompletePlay));
                break;
        }
    }
    #endregion

    #region Common

    /// <summary>
    /// Android-only helper that returns the cached native manager after the first non-null result.
    /// On the first call it also caches the current activity from UnityPlayer, although the static
    /// getNativeAdManager call takes no arguments.
    /// </summary>
    public AndroidJavaObject GetNativeAdManager()
    {
        if (mNativeAdManager != null)
        {
            return mNativeAdManager;
        }
        if (activity == null)
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        }
        var jc = new AndroidJavaClass("com.bytedance.android.NativeAdManager");
        // If this returns null, the field stays null and the next call repeats the lookup.
        mNativeAdManager = jc.CallStatic<AndroidJavaObject>("getNativeAdManager");

        return mNativeAdManager;
    }

    /// <summary>
    /// Fetches UnityPlayer.currentActivity once and reuses it, sharing the same cache field as
    /// GetNativeAdManager.
    /// </summary>
    public AndroidJavaObject GetActivity()
    {
        if (activity == null)
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        }
        return activity;
    }

    #endregion
}
