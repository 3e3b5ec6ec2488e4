/*
 * IUsdkApi used on platforms other than Android and iOS, such as the editor. Every method only
 * logs its arguments, and the getters return fixed values, so game code can run without a native
 * SDK. Nothing here sends messages to ALRILINCallBack, so no TUManger handler is triggered by
 * these calls; SdkLogin, for example, never leads to loginSucHandler.
 */
using UnityEngine;

namespace ALRILIN {
    public class UsdkDefaultApi : IUsdkApi
    {
        /// <summary>
        /// Unlike the Android version, this starts no callbacks, even though
        /// ALRILINCallBack.InitCallback still calls it.
        /// </summary>
        public void SdkInitCallback () {
            TLog.Log ("default ==> SdkInitCallback call.");
        }

        public void SdkLogin () {
            TLog.Log ("default ==> SdkLogin call.");
        }

        public void SdKBindAccount (int bindAction) {
            TLog.Log ("default ==> SdKBindAccount call.\nbindAction --> " + bindAction);
        }

        /// <summary>
        /// InfoToJson is still called for the log, so pay and submit data are serialized even
        /// though nothing is sent.
        /// </summary>
        public void SdkPay (TPayInfo payInfo) {
            TLog.Log ("default ==> SdkPay call.\npayInfo ==> " + payInfo.InfoToJson());
        }

        public void SdkSubmitInfo (TSubmitInfo submitInfo, int submitAction) {
            TLog.Log ("default ==> SdkSubmitInfo call.\nsubmitInfo ==> " + submitInfo.InfoToJson() + "\nsubmitAction ==> " + submitAction);
        }

        public void SdkExit () {
            TLog.Log ("default ==> SdkExit call.");
        }

        /// <summary>
        /// Returns a config with every field set to "1", so callers reading it get non-empty
        /// values.
        /// </summary>
        public TSDKConfig SdkGetConfig() {
            TLog.Log ("default ==> SdkGetConfig call.");
            return new TSDKConfig { gameId = "1", ptId = "1", refer = "1", sdkVersion = "1" };
        }

        public void SdkGetNotice(int type, string serverId) {
            TLog.Log ("default ==> SdkGetNotice call.\ntype ==> " + type + "\nserverId ==>" + serverId);
        }

        public void SdkGetNotice(int type, string serverId, string ext) {
            TLog.Log ("default ==> SdkGetNotice call.\ntype ==> " + type + "\nserverId ==>" + serverId + "\next ==> " + ext);
        }

        public void SdkShowNotice(int type, string serverId) {
            TLog.Log ("default ==> SdkShowNotice call.\ntype ==> " + type + "\nserverId ==>" + serverId);
        }

        public void SdkShowNotice(int type, string serverId, string ext) {
            TLog.Log ("default ==> SdkShowNotice call.\ntype ==> " + type + "\nserverId ==>" + serverId + "\next ==> " + ext);
        }

        public void SdkHideBallView () {
            TLog.Log ("default ==> SdkHideBallView call.");
        }

        public void SdkShowBallView () {
            TLog.Log ("default ==> SdkShowBallView call.");
        }

        public void SdkToHelpCenter() {
            TLog.Log ("default ==> SdkToHelpCenter call.");
        }

        public void SdkToUserCenter () {
            TLog.Log ("default ==> SdkToUserCenter call.");
        }

        public void SdkSetLangCode(string langCode) {
            TLog.Log ("default ==> SdkSetLandCode call.");
        }

        public void SdkTrackAds(string adsId, int stepId) {
            TLog.Log ("default ==> SdkTrackAds call.\nadsId --> " + adsId + "\nstepId --> " + stepId);
        }

        /// <summary>
        /// The getters return constants rather than device data. A real device, network or language
        /// value is only available through the Android implementation.
        /// </summary>
        public string SdkGetDev() {
            TLog.Log ("default ==> SdkGetDev call.");
            return "00000000";
        }

        public string SdkGetNetType() {
            TLog.Log ("default ==> SdkGetNetType call.");
            return "uknown";
        }

        public string SdkGetLangCode() {
            TLog.Log ("default ==> SdkGetLangCode call.");
            return "zh-Hans";
        }

        /// <summary>
        /// When called through TUManger, productIds is never null or empty, because TUManger
        /// filters that input first.
        /// </summary>
        public void SdkGetProductDetail(string[] productIds) {
            TLog.Log ("default ==> SdkGetProductPrice call.\nproductIds --> " + string.Join(",", productIds));
        }

        public void SdkCheckObb() {
            TLog.Log("default ==> SdkCheckObb call.");
        }

        public void SdkSendDeepLink(string url) {
            TLog.Log("default ==> SdkSendDeepLink call. url --> " + url);
        }
    }
}
