/*
 * Static entry point the game uses for every SDK call and callback. The static constructor picks
 * one IUsdkApi by Application.platform: the Android bridge, the iOS stub, or the default stub
 * everywhere else. Every call method logs its arguments and forwards to that object. Results
 * arrive separately, when ALRILINCallBack invokes the static handler fields below, which the game
 * assigns before making the matching call. Handlers are plain delegate fields, so assigning one
 * with = replaces any handler already set.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

namespace ALRILIN {
    /// <summary>
    /// Tiny Unity SDK API.
    /// </summary>
    public class TUManger
    {
        #region SDK Handler
        /// <summary>
        /// These are the delegate types for the callbacks. The fail variants receive either the
        /// code and message taken from the native payload or the fallback 10000 pair.
        /// </summary>
        public delegate void InitSucHandler();
        public delegate void LoginSucHandler(TUser userRet);
        public delegate void LoginFailHandler(int code, string msg);
        public delegate void LogoutHandler();
        public delegate void BindSucHandler(TUser userRet);
        public delegate void BindFailHandler(int code, string msg);
        public delegate void PaySucHandler();
        public delegate void PayFailHandler(int code, string msg);
        public delegate void GetNoticeHandle(string url);
        public delegate void ShowNoticeHandle(string url);
        public delegate void GetProductDetailHandle(Dictionary<string, object> detailInfo);
        public delegate void CheckObbSucHandle();
        public delegate void CheckObbFailHandle(string msg);
        #endregion

        #region SDK Events
        /// 初始化
        public static InitSucHandler initSucHandler;

        /// 登录
        public static LoginSucHandler loginSucHandler;
        /// <summary>
        /// Called both for login failure messages from the native side and when a login success
        /// payload cannot be parsed.
        /// </summary>
        public static LoginFailHandler loginFailHandler;

        /// 退出
        public static LogoutHandler logoutHandler;

        /// 绑定
        public static BindSucHandler bindSucHandler;
        /// <summary>
        /// Also called when a bind success payload fails to parse into a user.
        /// </summary>
        public static BindFailHandler bindFailHandler;

        /// 支付
        public static PaySucHandler paySucHandler;
        /// <summary>
        /// Only failure messages reach this handler; the pay success message carries no data and
        /// goes to paySucHandler.
        /// </summary>
        public static PayFailHandler payFailHandler;

        /// 公告
        public static GetNoticeHandle getNoticeHandle;
        public static ShowNoticeHandle showNoticeHandle;

        /// 获取产品详情
        public static GetProductDetailHandle getProductDetailHandle;

        /// obb 检查
        public static CheckObbSucHandle checkObbSucHandle;
        public static CheckObbFailHandle checkObbFailHandle;
        #endregion

        /// <summary>
        /// Set once by the static constructor, which runs before the first use of any static member
        /// of this class, including ALRILINCallBack's access during InitCallback.
        /// </summary>
        public static IUsdkApi usdkApi = null;

        static TUManger() {
            // Unity players other than Android and iOS, including the editor, get the default
            // stub, which only logs and returns fixed values.
            if (Application.platform == RuntimePlatform.Android) {
                usdkApi = new UsdkAndroidApi();
            } else if (Application.platform == RuntimePlatform.IPhonePlayer) {
                usdkApi = new UsdkiOSApi();
            } else {
                usdkApi = new UsdkDefaultApi();
            }
        }

        /// <summary>
        /// Login this instance.
        /// </summary>
        public static void SdkLogin() {
            TLog.Log ("call api --> SdkLogin.");
            usdkApi.SdkLogin();
        }

        public static void SdKBindAccount(int bindAction) {
            TLog.Log ("call api --> SdkBindAccount.\nbindAction --> " + bindAction);
            usdkApi.SdKBindAccount(bindAction);
        }

        public static void SdkPay(TPayInfo payInfo) {
            // payInfo must not be null, because its InfoToJson is called here for the log before
            // forwarding; the same applies to submitInfo below.
            TLog.Log ("call api --> SdkPay.\npayInfo --> " + payInfo.InfoToJson());
            usdkApi.SdkPay(payInfo);
        }

        public static void SdkSubmitInfo(TSubmitInfo submitInfo, int submitAction) {
            TLog.Log ("call api --> SdkSubmitInfo.\nsubmitInfo --> " + submitInfo.InfoToJson() + "\nsubmitAction --> " + submitAction);
            usdkApi.SdkSubmitInfo(submitInfo, submitAction);
        }

        public static void SdkExit() {
            TLog.Log ("call api --> SdkExit.");
            usdkApi.SdkExit();
        }

        /// <summary>
        /// The returned config depends on the platform. On Android it is parsed from the native
        /// string, the default stub gives fixed "1" values, and on iOS it is a fresh TSDKConfig
        /// with untouched fields.
        /// </summary>
        public static TSDKConfig SdkGetConfig() {
            TLog.Log ("call api --> TSDKConfig.");
            return usdkApi.SdkGetConfig();
        }

        public static void SdkShowNotice(int type, string serverId) {
            TLog.Log ("call api --> SdkShowNotice.\ntype --> " + type + "\nserverId --> " + serverId);
            usdkApi.SdkShowNotice(type, serverId);
        }

        /// <summary>
        /// The overload with ext forwards to the three-argument platform call. The overload without
        /// ext sends no extra value.
        /// </summary>
        public static void SdkShowNotice(int type, string serverId, string ext) {
            TLog.Log ("call api --> SdkShowNotice.\ntype --> " + type + "\nserverId --> " + serverId + "\next --> " + ext);
            usdkApi.SdkShowNotice(type, serverId, ext);
        }

        public static void SdkGetNotice(int type, string serverId) {
            TLog.Log ("call api --> SdkShowNotice.\ntype --> " + type + "\nserverId --> " + serverId);
            usdkApi.SdkGetNotice(type, serverId);
        }

        public static void SdkGetNotice(int type, string serverId, string ext) {
            TLog.Log ("call api --> SdkGetNotice.\ntype --> " + type + "\nserverId --> " + serverId + "\next --> " + ext);
            usdkApi.SdkGetNotice(type, serverId, ext);
        }

        public static void SdkShowBallView() {
            TLog.Log ("call api --> SdkShowBallView.");
            usdkApi.SdkShowBallView();
        }

        public static void SdkHideBallView() {
            TLog.Log ("call api --> SdkHideBallView.");
            usdkApi.SdkHideBallView();
        }

        public static void SdkToUserCenter() {
            TLog.Log ("call api --> SdkToUserCenter.");
            usdkApi.SdkToUserCenter();
        }

        public static void SdkToHelpCenter() {
            TLog.Log ("call api --> SdkToHelpCenter.");
            usdkApi.SdkToHelpCenter();
        }

        public static void SdkSetLangCode(string langCode) {
            TLog.Log ("call api --> SdkSetLangCode.\nlandCode --> " + langCode);
            usdkApi.SdkSetLangCode(langCode);
        }

        public static void SdkTrackAds(string adsId, int stepId) {
            TLog.Log ("call api --> SdkTrackAds.\nadsId --> " + adsId + "\nstepId --> " + stepId);
            usdkApi.SdkTrackAds(adsId, stepId);
        }

        /// <summary>
        /// Return values come straight from the platform object, and on Android a failed native
        /// call yields null.
        /// </summary>
        public static string SdkGetDev() {
            TLog.Log ("call api --> SdkGetDev.");
            return usdkApi.SdkGetDev();
        }

        public static string SdkGetNetType() {
            TLog.Log ("call api --> SdkGetNetType.");
            return usdkApi.SdkGetNetType();
        }

        public static string SdkGetLangCode() {
            TLog.Log ("call api --> SdkGetLangCode.");
            return usdkApi.SdkGetLangCode();
        }

        /// <summary>
        /// A null or empty id list returns here without logging or forwarding, so every
        /// implementation receives at least one id. No product detail callback follows in that
        /// case.
        /// </summary>
        public static void SdkGetProductDetail(string[] productIds) {
            if (productIds == null || productIds.Length == 0) {
                return;
            }
                
            TLog.Log ("call api --> SdkGetProductDetail.\nproductId --> " + string.Join(",", productIds));
            usdkApi.SdkGetProductDetail(productIds);
        }

        public static void SdkCheckObb() {
            TLog.Log ("call api --> SdkCheckObb.");
            usdkApi.SdkCheckObb();
        }

        public static void SdkSendDeepLink(string url) {
            TLog.Log ("call api --> SdkSendDeepLink. url --> " + url);
            usdkApi.SdkSendDeepLink(url);
        }
    }
}
