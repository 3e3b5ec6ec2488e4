// Stand-in for the Polymer ad SDK (PolyBaseApi, UPConstant, UPSDK): the user is outside the EU
// and has accepted the privacy terms; once initPolyAdSDK has run a reward ad is always ready, and
// showing one plays it through, raising the UPSDK reward callbacks in order.
using System;

namespace Polymer
{
    public static class UPConstant
    {
        public enum UPAccessPrivacyInfoStatusEnum
        {
            UPAccessPrivacyInfoStatusNotDetermined = 0,
            UPAccessPrivacyInfoStatusAccepted = 1,
            UPAccessPrivacyInfoStatusFailed = 2,
        }

        public enum UPLogLevel
        {
            DEBUG = 1,
        }
    }

    /// <summary>Reward ad events, each given the placement id and a message.</summary>
    public static class UPSDK
    {
        public static Action<string, string> UPRewardWillOpenCallback;
        public static Action<string, string> UPRewardDidOpenCallback;
        public static Action<string, string> UPRewardDidClickCallback;
        public static Action<string, string> UPRewardDidGivenCallback;
        public static Action<string, string> UPRewardDidAbandonCallback;
        public static Action<string, string> UPRewardDidCloseCallback;
    }

    public static class PolyBaseApi
    {
        static bool initialised;

        public static void initPolyAdSDK(int logLevel)
        {
            initialised = true;
            Console.WriteLine("[Polymer] ad SDK started, log level " + logLevel);
        }

        public static bool isRewardReady()
        {
            return initialised;
        }

        /// <summary>Plays a reward ad if one is ready; otherwise does nothing.</summary>
        public static void showRewardAd(string placeId)
        {
            if (!isRewardReady())
                return;
            Console.WriteLine("[Polymer] reward ad " + placeId + " played");
            UPSDK.UPRewardWillOpenCallback?.Invoke(placeId, "will open");
            UPSDK.UPRewardDidOpenCallback?.Invoke(placeId, "did open");
            UPSDK.UPRewardDidGivenCallback?.Invoke(placeId, "did given");
            UPSDK.UPRewardDidCloseCallback?.Invoke(placeId, "did close");
        }

        public static UPConstant.UPAccessPrivacyInfoStatusEnum getAccessPrivacyInfoStatus()
        {
            return UPConstant.UPAccessPrivacyInfoStatusEnum.UPAccessPrivacyInfoStatusAccepted;
        }

        public static void isEuropeanUnionUser(Action<bool, string> callback)
        {
            callback?.Invoke(false, "not in the EU");
        }

        public static void notifyAccessPrivacyInfoStatus(Action<UPConstant.UPAccessPrivacyInfoStatusEnum, string> callback)
        {
            callback?.Invoke(UPConstant.UPAccessPrivacyInfoStatusEnum.UPAccessPrivacyInfoStatusAccepted, "accepted");
        }
    }
}
