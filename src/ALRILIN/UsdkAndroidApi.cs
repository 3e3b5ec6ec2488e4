/*
 * Android implementation of IUsdkApi that forwards each call, through Unity's Java bridge, to
 * methods on the current activity object. The constructor fetches that object once. Every call
 * then goes through one of two CallSDK helpers, which invoke a Java method by name with the
 * arguments in order. Structured inputs are sent as JSON strings from InfoToJson, and product ids
 * as a Java string array. Results of asynchronous calls come back later as messages to
 * ALRILINCallBack, not as return values here.
 */
using UnityEngine;
using System;
using System.Linq;

namespace ALRILIN {
    public class UsdkAndroidApi : IUsdkApi
    {
        /// <summary>
        /// The object read from the Java class's static currentActivity field; every native call
        /// below is made on it.
        /// </summary>
        private AndroidJavaObject javaObj;
        
        public UsdkAndroidApi() {
            // The class handle is only needed to read the static field, so the using block
            // disposes it while the activity reference is kept.
            using(var activityCls = new AndroidJavaClass("com.tiny.unity.UMainActivity")) {
                javaObj = activityCls.GetStatic<AndroidJavaObject>("currentActivity");
            }
        }

        /// <summary>
        /// Calls a Java method that returns a value. Any exception is logged and default(T) is
        /// returned, so the string getters below return null and SdkGetConfig parses null when the
        /// native call fails.
        /// </summary>
        T CallSDK<T>(string methodName, params object[] param) {
            try {
                return javaObj.Call<T>(methodName, param);
            } catch (Exception e) {
                TLog.LogError(e);
            }

            return default(T);
        }

        /// <summary>
        /// Void variant: an exception is logged and swallowed, so a failed native call shows up
        /// only in the error log and the caller carries on.
        /// </summary>
        void CallSDK(string methodName, params object[] param) {
            try {
                javaObj.Call(methodName, param);
            } catch (Exception e) {
                TLog.LogError(e);
            }
        }

        public void SdkInitCallback () {
            TLog.Log ("ANDROID ==> SdkInitCallback call.");

            CallSDK("uInitCallback");
        }

        public void SdkLogin () {
            TLog.Log ("ANDROID ==> SdkLogin call.");

            CallSDK("uLogin");
        }

        public void SdKBindAccount (int bindAction) {
            TLog.Log ("ANDROID ==> SdKBindAccount call.");

            CallSDK("uBindAccount", bindAction);
        }

        public void SdkPay (TPayInfo payInfo) {
            TLog.Log ("ANDROID ==> SdkPay call.\npayInfo ==> " + payInfo.InfoToJson());

            CallSDK("uPay", payInfo.InfoToJson());
        }

        public void SdkSubmitInfo (TSubmitInfo submitInfo, int submitAction) {
            TLog.Log ("ANDROID ==> SdkSubmitInfo call.\nsubmitInfo ==> " + submitInfo.InfoToJson() + "\nsubmitAction ==> " + submitAction);
            // Argument order and types must match the Java method's parameters: the JSON string
            // first, then the int action.
            CallSDK("uSubmitInfo", submitInfo.InfoToJson(), submitAction);
        }

        public void SdkExit () {
            TLog.Log ("ANDROID ==> SdkExit call.");
            CallSDK("uExit");
        }

        public TSDKConfig SdkGetConfig() {
            TLog.Log ("ANDROID ==> SdkGetConfig call.");
            var cfgStr = CallSDK<string>("uGetConfig");

            return TSDKConfig.parseSDKConfig(cfgStr);
        }

        public void SdkGetNotice(int type, string serverId) {
            TLog.Log ("ANDROID ==> SdkGetNotice call.\ntype ==> " + type + "\nserverId ==>" + serverId);
            // Both notice overloads use the same Java method name, so the Java side must offer
            // both a two-argument and a three-argument form.
            CallSDK("uGetNotice", type, serverId);
        }

        public void SdkGetNotice(int type, string serverId, string ext) {
            TLog.Log ("ANDROID ==> SdkGetNotice call.\ntype ==> " + type + "\nserverId ==>" + serverId + "\next ==> " + ext);
            CallSDK("uGetNotice", type, serverId, ext);
        }

        public void SdkShowNotice(int type, string serverId) {
            TLog.Log ("ANDROID ==> SdkShowNotice call.\ntype ==> " + type + "\nserverId ==>" + serverId);
            CallSDK("uShowNotice", type, serverId);
        }

        public void SdkShowNotice(int type, string serverId, string ext) {
            TLog.Log ("ANDROID ==> SdkShowNotice call.\ntype ==> " + type + "\nserverId ==>" + serverId + "\next ==> " + ext);
            CallSDK("uShowNotice", type, serverId, ext);
        }

        public void SdkHideBallView () {
            TLog.Log ("ANDROID ==> SdkHideBallView call.");
            CallSDK("uHideBallView");
        }

        public void SdkShowBallView () {
            TLog.Log ("ANDROID ==> SdkShowBallView call.");
            CallSDK("uShowBallView");
        }

        public void SdkToHelpCenter() {
            TLog.Log ("ANDROID ==> SdkToHelpCenter call.");
            CallSDK("uToHelpCenter");
        }

        public void SdkToUserCenter () {
            TLog.Log ("ANDROID ==> SdkToUserCenter call.");
            CallSDK("uToUserCenter");
        }

        public void SdkSetLangCode(string langCode) {
            TLog.Log ("ANDROID ==> SdkSetLandCode call.");
            CallSDK("uSetLanguageCode", langCode);
        }

        public void SdkTrackAds(string adsId, int stepId) {
            TLog.Log("ANDROID ==> SdkTrackAds call.\nadsId --> " + adsId + "\nstepId --> " + stepId);
            CallSDK("uTrackAds", adsId, stepId);
        }

        public string SdkGetDev() {
            TLog.Log ("ANDROID ==> SdkGetDev call.");
            return CallSDK<string>("uGetDev");
        }

        public string SdkGetNetType() {
            TLog.Log("ANDROID ==> SdkGetNetType call.");
            return CallSDK<string>("uGetNetType");
        }

        public string SdkGetLangCode() {
            TLog.Log ("ANDROID ==> SdkGetLangCode call.");
            return CallSDK<string>("uGetLangCode");
        }

        public void SdkGetProductDetail(string[] productIds) {
            TLog.Log("ANDROID ==> SdkGetProductDetail call.\nproductIds --> " + string.Join(",", productIds));
            // The ids are copied into a Java String[] built through java.lang.reflect.Array.
            // newInstance creates an array of the same length, and set fills each index with a new
            // java.lang.String, so ["a","b"] becomes a Java array of length 2.
            AndroidJavaClass arrayObj = new AndroidJavaClass("java.lang.reflect.Array");
            AndroidJavaObject newInstance = arrayObj.CallStatic<AndroidJavaObject>("newInstance", new AndroidJavaClass("java.lang.String"), productIds.Count());

            for (int i = 0; i < productIds.Count(); i ++) {
                arrayObj.CallStatic("set", newInstance, i, new AndroidJavaObject("java.lang.String", productIds[i]));
            }

            CallSDK("uGetProductDetail", newInstance);
        }

        public void SdkCheckObb() {
            TLog.Log("ANDROID ==> SdkCheckObb call.");
            CallSDK("uObbCheck");
        }

        public void SdkSendDeepLink(string url) {
            TLog.Log("ANDROID ==> SdkSendDeepLink call. url --> " + url);
            CallSDK("uSendDeepLink", url);
        }
    }
}
