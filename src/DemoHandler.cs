/*
 * Drives a test screen for the TUManger SDK wrapper and the PolyBaseApi ad library. Awake
 * registers a handler for each TUManger event, and each handler only forwards to a method that
 * logs the result; Awake then starts the ad setup. OnGUI draws immediate-mode buttons, and each
 * button makes one TUManger or PolyBaseApi call with fixed sample data. Results of login, bind,
 * pay, notice, product and OBB calls come back later through the registered handlers rather than
 * as return values. Ad setup reads the stored privacy consent status, may ask whether the user is
 * in the EU, and only then initializes the ad SDK and assigns the reward callbacks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Polymer;
using ALRILIN;

public class DemoHandler : MonoBehaviour {

    /// <summary>
    /// Every handler and query result in this class is written through here with the same fixed
    /// prefix.
    /// </summary>
    private void sendLog(string msg) {
        TLog.Log("USDKHandler --> " + msg);
    }

    private void Awake() {
        ALRILINCallBack.InitCallback();

        // Each handler is set with = rather than +=, and each lambda captures this, so events are
        // logged through this component.
        TUManger.initSucHandler = () => {
            this.OnSdkInitSuc();
        };

        TUManger.loginSucHandler = (TUser user) => {
            this.OnSdkLoginSuc(user);
        };

        TUManger.loginFailHandler = (int code, string msg) => {
            this.OnSdkLoginFail(code, msg);
        };

        TUManger.bindSucHandler = (TUser user) => {
            this.OnSdkBindSucc(user);
        };

        TUManger.bindFailHandler = (int code, string msg) => {
            this.OnSdkBindFail(code, msg);
        };

        TUManger.logoutHandler = () => {
            this.OnSdkLogout();
        };

        TUManger.paySucHandler = () => {
            this.OnSdkPaySucc();
        };

        TUManger.payFailHandler = (int code, string msg) => {
            this.OnSdkPayFail(code, msg);
        };

        TUManger.getNoticeHandle = (string url) => {
            this.OnSdkGetNotice(url);
        };

        TUManger.showNoticeHandle = (string url) => {
            this.OnSdkShowNotice(url);
        };

        TUManger.getProductDetailHandle = (Dictionary<string, object> payInfo) => {
            this.OnSdkGetProductDetail(payInfo);
        };

        TUManger.checkObbSucHandle = () => {
            this.OnSdkCheckObbSuc();
        };

        TUManger.checkObbFailHandle = (string msg) => {
            this.OnSdkCheckObbFail(msg);
        };

        // Runs last in Awake, after all TUManger handlers are set; initUpLtv decides whether the
        // ad SDK starts now or after one or two asynchronous callbacks.
        initUpLtv();
    }

    /// <summary>
    /// GUI.Button returns true only on the event that completes a click, so each branch fires once
    /// per click even though OnGUI runs several times per frame.
    /// </summary>
    private void OnGUI() {
        // Rect arguments are x, y, width and height in pixels from the top-left of the screen.
        if (GUI.Button(new Rect(80, 50, 120, 50), "SDK登录")) {
            TUManger.SdkLogin();
        }

        if (GUI.Button(new Rect(50, 120, 120, 50), "绑定帐号")) {
            TUManger.SdKBindAccount(AccountType.LOCAL);
        }

        if (GUI.Button(new Rect(200, 120, 120, 50), "绑定Facebook")) {
            TUManger.SdKBindAccount(AccountType.FACEBOOK);
        }

        if (GUI.Button(new Rect(340, 120, 120, 50), "绑定Google")) {
            TUManger.SdKBindAccount(AccountType.GOOGLE);
        }

        // The overseas sample sends goods id 6 with no PayMoney or PayOrderName, while the
        // domestic sample below adds an amount of 1.0 and an order name and uses goods id 2.
        if (GUI.Button(new Rect(50, 200, 120, 50), "SDK海外支付")) {
            TPayInfo info = new TPayInfo();
            info.PayGoodsId = 6;
            info.PayOrderId = "100000";
            info.PayExt = "支付扩展字段";
            info.PayRoleId = "101010";
            info.PayRoleName = "炖土豆";
            info.PayRoleLevel = 10;
            info.PayServerId = "100";
            info.PayServerName = "全球征战";
            info.PayRoleVip = 10;
            info.PayRoleBalance = 100;

            // Success or failure arrives through paySucHandler or payFailHandler.
            TUManger.SdkPay(info);
        }

        if (GUI.Button(new Rect(190, 200, 120, 50), "SDK国内支付")) {
            TPayInfo info = new TPayInfo();
            info.PayGoodsId = 2;
            info.PayMoney = 1.0f;
            info.PayOrderName = "1元支付测试";
            info.PayOrderId = "100000";
            info.PayExt = "支付扩展字段";
            info.PayRoleId = "101010";
            info.PayRoleName = "炖土豆";
            info.PayRoleLevel = 10;
            info.PayServerId = "100";
            info.PayServerName = "全球征战";
            info.PayRoleVip = 10;
            info.PayRoleBalance = 100;

            TUManger.SdkPay(info);
        }

        if (GUI.Button(new Rect(330, 200, 120, 50), "SDK退出游戏")) {
            TUManger.SdkExit();
        }

        // All four role buttons submit the same sample role and differ mainly in SubmitType.
        if (GUI.Button(new Rect(30, 280, 100, 50), "角色创建")) {
            TSubmitInfo info = new TSubmitInfo();
            info.RoleId = "101010";
            info.RoleName = "炖土豆";
            info.RoleLevel = 10;
            info.ServerId = "100";
            info.ServerName = "全球征战";
            info.RoleBalance = 100;
            info.RoleVip = 10;
            info.RoleParty = "土豆是一家";
            info.RoleTimeCreate = 154627200L;
            info.Ext = "游戏扩展字段";

            TUManger.SdkSubmitInfo(info, SubmitType.TYPE_CREATE);
        }

        if (GUI.Button(new Rect(150, 280, 100, 50), "角色进入游戏")) {
            TSubmitInfo info = new TSubmitInfo();
            info.RoleId = "101010";
            info.RoleName = "炖土豆";
            info.RoleLevel = 10;
            info.ServerId = "100";
            info.ServerName = "全球征战";
            info.RoleBalance = 100;
            info.RoleVip = 10;
            info.RoleParty = "土豆是一家";
            info.RoleTimeCreate = 154627200L;
            info.Ext = "游戏扩展字段";

            TUManger.SdkSubmitInfo(info, SubmitType.TYPE_ENTER);
        }

        if (GUI.Button(new Rect(270, 280, 100, 50), "角色升级")) {
            TSubmitInfo info = new TSubmitInfo();
            info.RoleId = "101010";
            info.RoleName = "炖土豆";
            info.RoleLevel = 10;
            info.ServerId = "100";
            info.ServerName = "全球征战";
            info.RoleBalance = 100;
            info.RoleVip = 10;
            info.RoleParty = "土豆是一家";
            info.RoleTimeCreate = 154627200L;
            info.Ext = "游戏扩展字段";
            // Only the level-up submission sets RoleTimeUp.
            info.RoleTimeUp = 154627211L;

            TUManger.SdkSubmitInfo(info, SubmitType.TYPE_LEVEL_UP);
        }

        if (GUI.Button(new Rect(390, 280, 100, 50), "角色改名")) {
            TSubmitInfo info = new TSubmitInfo();
            info.RoleId = "101010";
            info.RoleName = "炖大鹅";
            info.RoleLevel = 10;
            info.ServerId = "100";
            info.ServerName = "全球征战";
            info.RoleBalance = 100;
            info.RoleVip = 10;
            info.RoleParty = "土豆是一家";
            info.RoleTimeCreate = 154627200L;
            info.Ext = "游戏扩展字段";
            // The rename submission carries the new name in RoleName and the previous one in
            // LastRoleName.
            info.LastRoleName = "炖土豆";

            TUManger.SdkSubmitInfo(info, SubmitType.TYPE_RENAME);
        }

        if (GUI.Button(new Rect(100, 360, 120, 50), "获取公告")) {
            // Getting and showing a notice use the same type and id; the resulting url arrives
            // through getNoticeHandle or showNoticeHandle.
            TUManger.SdkGetNotice(TNoticeType.GAME, "demo01");
        }

        if (GUI.Button(new Rect(260, 360, 120, 50), "展示公告")) {
            TUManger.SdkShowNotice(TNoticeType.GAME, "demo01");
        }

        if (GUI.Button(new Rect(100, 430, 120, 50), "获取SDK配置")) {
            // Unlike login or pay, the config is returned directly and logged in the same click.
            TSDKConfig config = TUManger.SdkGetConfig();
            this.sendLog(config.print());
        }

        if (GUI.Button(new Rect(240, 430, 120, 50), "打开帮助")) {
            TUManger.SdkToHelpCenter();
        }

        if (GUI.Button(new Rect(380, 430, 120, 50), "设置简体语言")) {
            // The language is passed as a code string: "zh-Hans" here and "en" on the next button.
            TUManger.SdkSetLangCode("zh-Hans");
        }

        if (GUI.Button(new Rect(520, 430, 120, 50), "设置英文语言")) {
            TUManger.SdkSetLangCode("en");
        }

        if (GUI.Button(new Rect(100, 500, 120, 50), "获取设备ID")) {
            // Device id, network type and language code are each read synchronously and logged as
            // plain strings.
            string deviceId = TUManger.SdkGetDev();
            this.sendLog(deviceId);
        }

        if (GUI.Button(new Rect(240, 500, 120, 50), "获取网络类型")) {
            string netType = TUManger.SdkGetNetType();
            this.sendLog(netType);
        }

        if (GUI.Button(new Rect(380, 500, 120, 50), "获取语言代码")) {
            string langCode = TUManger.SdkGetLangCode();
            this.sendLog(langCode);
        }

        if (GUI.Button(new Rect(100, 640, 200, 50), "获取产品详情")) {
            // Starts as ids "5" to "16"; the next two lines overwrite indices 10 and 11, so the
            // request is "5" to "14", then "18" and "17", in that order.
            string[] productIds = { "5", "6", "7", "8", "9", "10", "11", "12", "13", "14", "15", "16"};
            productIds[10] = "18";
            productIds[11] = "17";
            TUManger.SdkGetProductDetail(productIds);
        }

        if (GUI.Button(new Rect(100, 710, 200, 50), "检测OBB" )) {
            // The result comes back through checkObbSucHandle or checkObbFailHandle.
            TUManger.SdkCheckObb();
        }

        if (GUI.Button(new Rect(340, 710, 200, 50), "发送深链" )) {
            TUManger.SdkSendDeepLink("https://play.google.com/store/account/subscriptions?sku=com.jallavik.cube.googleplay.12&package=com.jallavik.cube.googleplay");
        }

        //广告变现部分...
        if (GUI.Button(new Rect(100, 570, 150, 50), "显示激励视频广告01")) {
            // When no reward ad is ready, the button only logs and does not call showRewardAd; the
            // two buttons differ only in placement id.
            if (PolyBaseApi.isRewardReady()) {
                PolyBaseApi.showRewardAd("reward_test_01");
            } else {
                this.sendLog("reward --> not ready !");
            }
        }

        if (GUI.Button(new Rect(270, 570, 150, 50), "显示激励视频广告02")) {
            if (PolyBaseApi.isRewardReady()) {
                PolyBaseApi.showRewardAd("reward_test_02");
            } else {
                this.sendLog("reward --> not ready !");
            }
        }
        if (GUI.Button(new Rect(320, 640, 200, 50), "广告变现步骤转化追踪" )) {
            // Reports four steps for one placement in a single click, in the order page open,
            // entrance click, show and reward.
            TUManger.SdkTrackAds("reward_test_01", TAdsStep.ADS_PAGE_OPEN);
            TUManger.SdkTrackAds("reward_test_01", TAdsStep.ADS_ENTRANCE_CLICK);
            TUManger.SdkTrackAds("reward_test_01", TAdsStep.ADS_SHOW);
            TUManger.SdkTrackAds("reward_test_01", TAdsStep.ADS_REWARD);
        }
    }

    private void OnSdkInitSuc() {
        sendLog("OnInitSuc.");
    }

    private void OnSdkLoginSuc(TUser user) {
        sendLog("OnLoginSuc.\nuser --> " + user.print());
    }

    private void OnSdkLoginFail(int code, string msg) {
        sendLog("OnLoginFail.\ncode --> " + code + "\nmsg --> " + msg);
    }

    private void OnSdkLogout() {
        sendLog("onSdkLogout.");
    }

    private void OnSdkBindSucc(TUser user) {
        sendLog("OnSdkBindSucc.\nuser --> " + user.print());
    }

    public void OnSdkBindFail(int code, string msg) {
        sendLog("OnSdkBindFail.\ncode --> " + code + "\nmsg --> " + msg);
    }

    public void OnSdkPaySucc() {
        sendLog("OnSdkPaySucc.");
    }

    public void OnSdkPayFail(int code, string msg) {
        sendLog("OnSdkPayFail.\ncode --> " + code + "\nmsg --> " + msg);
    }

    public void OnSdkGetNotice(string url) {
        sendLog("OnSdkGetNotice.\nurl --> " + url);
    }

    public void OnSdkShowNotice(string url) {
        sendLog("OnSdkShowNotice.\nurl --> " + url);
    }

    /// <summary>
    /// Each entry maps a product id to its detail object, and each entry is handled separately by
    /// parseProductDetail.
    /// </summary>
    public void OnSdkGetProductDetail(Dictionary<string, object> detailInfo) {
        sendLog("OnSdkGetProductPrice. \n");
        foreach (KeyValuePair<string, object> pair in detailInfo) {
            parseProductDetail(pair.Key, pair.Value);
        }
    }

    /// <summary>
    /// The detail must be a Dictionary&lt;string, object&gt; holding "type", "price", "title" and
    /// "description"; otherwise the as cast yields null, or a missing key makes the indexer throw
    /// KeyNotFoundException.
    /// </summary>
    private void parseProductDetail(string productId, object detail) {
        var dictInfo = detail as Dictionary<string, object>;
        string type = Convert.ToString(dictInfo["type"]);

        // An "inapp" product logs five fields joined by "|", such as
        // id|inapp|price|title|description; any other type also reads "subscriptionPeriod" and
        // appends it as a sixth field.
        if (type.Equals("inapp")) {
            string price = Convert.ToString(dictInfo["price"]);
            string title = Convert.ToString(dictInfo["title"]);
            string description = Convert.ToString(dictInfo["description"]);

            sendLog(productId + "|" + type + "|" + price + "|" + title + "|" + description);
        } else {
            string price = Convert.ToString(dictInfo["price"]);
            string title = Convert.ToString(dictInfo["title"]);
            string description = Convert.ToString(dictInfo["description"]);
            string subscriptionPeriod = Convert.ToString(dictInfo["subscriptionPeriod"]);
            sendLog(productId + "|" + type + "|" + price + "|" + title + "|" + description + "|" + subscriptionPeriod);
        }
    }

    public void OnSdkCheckObbSuc() {
        sendLog("OnSdkCheckObbSuc.");
    }

    public void OnSdkCheckObbFail(string msg) {
        sendLog("OnSdkCheckObbFail.\nmsg --> " + msg);
    }

    // 广告变现...
    public void onUPRewardWillOpen(string placeId, string msg) {
        if (string.IsNullOrEmpty(placeId)) {
            return;
        }
        sendLog("onUPRewardWillOpen.\nplaceId --> " + placeId);
    }

    public void onUPRewardDidOpen(string placeId, string msg) {
        if (string.IsNullOrEmpty(placeId)) {
            return;
        }
        sendLog("onUPRewardDidOpen.\nplaceId --> " + placeId);
    }

    public void onUPRewardDidClick(string placeId, string msg) {
        if (string.IsNullOrEmpty(placeId)) {
            return;
        }
        sendLog("onUPRewardDidClick.\nplaceId --> " + placeId);
    }

    public void onUPRewardDidGiven(string placeId, string msg) {
        if (string.IsNullOrEmpty(placeId)) {
            return;
        }
        sendLog("onUPRewardDidGiven.\nplaceId --> " + placeId);
    }

    public void onUPRewardDidAbandon(string placeId, string msg) {
        if (string.IsNullOrEmpty(placeId)) {
            return;
        }
        sendLog("onUPRewardDidAbandon.\nplaceId --> " + placeId);
    }

    public void onUPRewardDidClose(string placeId, string msg) {
        if (string.IsNullOrEmpty(placeId)) {
            return;
        }
        sendLog("onUPRewardDidClose.\nplaceId --> " + placeId);
    }

    /// <summary>
    /// A consent status of NotDetermined or Failed sends the flow to the EU check; any other status
    /// initializes the ad SDK at DEBUG log level and assigns the reward callbacks straight away.
    /// </summary>
    private void initUpLtv() {
        UPConstant.UPAccessPrivacyInfoStatusEnum result = PolyBaseApi.getAccessPrivacyInfoStatus();
        if (result == UPConstant.UPAccessPrivacyInfoStatusEnum.UPAccessPrivacyInfoStatusNotDetermined
             || result == UPConstant.UPAccessPrivacyInfoStatusEnum.UPAccessPrivacyInfoStatusFailed) {
            PolyBaseApi.isEuropeanUnionUser(isEuropeanUserCallback);
        } else {
            PolyBaseApi.initPolyAdSDK((int)UPConstant.UPLogLevel.DEBUG);
            initAwardCallback();
        }
    }

    // isEu --> true .
    private void isEuropeanUserCallback(bool result, string msg) {
        // An EU user first goes through notifyAccessPrivacyInfoStatus, which continues in
        // accessPrivacyInforCallback; a non-EU user gets the SDK initialized right here.
        if (result) {
            PolyBaseApi.notifyAccessPrivacyInfoStatus(accessPrivacyInforCallback);
        } else {
            PolyBaseApi.initPolyAdSDK((int)UPConstant.UPLogLevel.DEBUG);
            initAwardCallback();
        }
    }

    // GDPR check result..
    private void accessPrivacyInforCallback(UPConstant.UPAccessPrivacyInfoStatusEnum result, string msg) {
        // Initializes whatever status is returned, so every path from initUpLtv ends in the same
        // two calls.
        PolyBaseApi.initPolyAdSDK((int)UPConstant.UPLogLevel.DEBUG);
        initAwardCallback();
    }

    /// <summary>
    /// Runs only after initPolyAdSDK on each path; before that, none of this class's reward methods
    /// are assigned to UPSDK.
    /// </summary>
    private void initAwardCallback() {
        UPSDK.UPRewardWillOpenCallback = this.onUPRewardWillOpen;
        UPSDK.UPRewardDidOpenCallback = this.onUPRewardDidOpen;
        UPSDK.UPRewardDidClickCallback = this.onUPRewardDidClick;
        UPSDK.UPRewardDidGivenCallback = this.onUPRewardDidGiven;
        UPSDK.UPRewardDidAbandonCallback = this.onUPRewardDidAbandon;
        UPSDK.UPRewardDidCloseCallback = this.onUPRewardDidClose;
    }
}
