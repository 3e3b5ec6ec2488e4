/*
 * IUsdkApi selected on iOS players. As in the default stub, each method only logs, and the getters
 * return the same fixed values as that stub. No messages are sent to ALRILINCallBack, so handlers
 * set on TUManger do not fire from these calls.
 */
using UnityEngine;

namespace ALRILIN {
	public class UsdkiOSApi : IUsdkApi {
		public void SdkInitCallback() {
			TLog.Log ("iOS ==> SdkInitCallback call.");
		}

		public void SdkLogin() {
			TLog.Log ("iOS ==> SdkLogin call.");
		}

		/// <summary>
		/// Logs only the call name; bindAction is left out, unlike in the default stub.
		/// </summary>
		public void SdKBindAccount(int bindAction) {
			TLog.Log ("iOS ==> SdKBindAccount call.");
		}

		public void SdkPay(TPayInfo payInfo) {
			TLog.Log ("iOS ==> SdkPay call.\npayInfo ==> " + payInfo.InfoToJson());
		}

		public void SdkSubmitInfo(TSubmitInfo submitInfo, int submitAction) {
			TLog.Log ("iOS ==> SdkSubmitInfo call.\nsubmitInfo ==> " + submitInfo.InfoToJson() + "\nsubmitAction ==> " + submitAction);
		}

		public void SdkExit() {
			TLog.Log ("iOS ==> SdkExit call.");
		}

		/// <summary>
		/// Unlike the default stub, this returns a new TSDKConfig with its fields left at their
		/// initial values rather than filled with "1".
		/// </summary>
		public TSDKConfig SdkGetConfig() {
			TLog.Log ("iOS ==> SdkGetConfig call.");
			return new TSDKConfig ();
		}

		public void SdkGetNotice(int type, string serverId) {
			TLog.Log ("iOS ==> SdkGetNotice call.\ntype ==> " + type + "\nserverId ==>" + serverId);
		}

		public void SdkGetNotice(int type, string serverId, string ext) {
			TLog.Log ("iOS ==> SdkGetNotice call.\ntype ==> " + type + "\nserverId ==>" + serverId + "\next ==> " + ext);
		}

		public void SdkShowNotice(int type, string serverId) {
			TLog.Log ("iOS ==> SdkShowNotice call.\ntype ==> " + type + "\nserverId ==>" + serverId);
		}

		public void SdkShowNotice(int type, string serverId, string ext) {
			TLog.Log ("iOS ==> SdkShowNotice call.\ntype ==> " + type + "\nserverId ==>" + serverId + "\next ==> " + ext);
		}

		public void SdkHideBallView() {
			TLog.Log ("iOS ==> SdkHideBallView call.");
		}

		public void SdkShowBallView() {
			TLog.Log ("iOS ==> SdkShowBallView call.");
		}

		public void SdkToHelpCenter() {
			TLog.Log ("iOS ==> SdkToHelpCenter call.");
		}

		public void SdkToUserCenter() {
			TLog.Log ("iOS ==> SdkToUserCenter call.");
		}

		/// <summary>
		/// langCode is ignored, so SdkGetLangCode keeps returning "zh-Hans" after a set.
		/// </summary>
		public void SdkSetLangCode(string langCode) {
			TLog.Log ("iOS ==> SdkSetLandCode call.");
		}

		public void SdkTrackAds(string adsId, int stepId) {
			TLog.Log ("iOS ==> SdkTrackAds call.\nadsId --> " + adsId + "\nstepId --> " + stepId);
		}

		public string SdkGetDev() {
			TLog.Log ("iOS ==> SdkGetDev call.");
			return "00000000";
		}

		public string SdkGetNetType() {
			TLog.Log ("iOS ==> SdkGetNetType call.");
			return "uknown";
		}

		public string SdkGetLangCode() {
			TLog.Log ("iOS ==> SdkGetLangCode call.");
			return "zh-Hans";
		}

		/// <summary>
		/// When reached through TUManger, productIds is never null or empty, so the join here
		/// always has at least one id.
		/// </summary>
		public void SdkGetProductDetail(string[] productIds) {
			TLog.Log ("iOS ==> SdkGetProductPrice call.\nproductIds --> " + string.Join(",", productIds));
		}

		public void SdkCheckObb() {
			TLog.Log("iOS ==> SdkCheckObb call.");
		}

		public void SdkSendDeepLink(string url) {
			TLog.Log ("iOS ==> SdkSendDeepLink call. url --> " + url);
		}
	}
}
