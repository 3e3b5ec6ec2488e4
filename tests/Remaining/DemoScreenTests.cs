/*
 * Drives the SDK demo screen through its IMGUI buttons and through faked native replies, checking
 * each step by the log lines a LogRecorder collects. The constructor adds a DemoHandler and runs
 * one frame before any test, and Dispose stops the recording and resets the host. A test reaches a
 * handler only by the method name and JSON text the native side would send, so the assertions
 * cover both the parsing and the handler's logging.
 */
using System;
using ALRILIN;
using UnityEngine;
using Xunit;

namespace Tests.Remaining
{
    // The SDK test screen: its IMGUI buttons call TUManger, which here goes to UsdkDefaultApi; the
    // native side answers by UnitySendMessage to the "UsdkCallBack" object, whose ALRILINCallBack parses
    // the JSON and calls the screen's handlers. Every result is a log line.
    public class DemoScreenTests : IDisposable
    {
        /// <summary>
        /// Created with the instance, so it records from the constructor's frame on, including the
        /// init call.
        /// </summary>
        readonly LogRecorder log = new LogRecorder();

        public DemoScreenTests()
        {
            new GameObject("Demo").AddComponent<DemoHandler>();
            // One frame lets the new handler start before any test presses a button or sends a
            // reply.
            Host.Frame(0.02f);
        }

        public void Dispose()
        {
            log.Dispose();
            Host.Reset();
        }

        void Press(string label)
        {
            Host.ClickGUI(label);
            // A frame after the click lets the button's handler run before the log is checked.
            Host.Frame(0.02f);
        }

        /// <summary>A reply from the native SDK, as its plugin sends it to the callback object.</summary>
        static void Native(string method, string json)
        {
            // Asserted true, so a reply that finds no receiver fails the test instead of passing
            // silently.
            Assert.True(Host.SendNativeMessage("UsdkCallBack", method, json));
        }

        [Fact]
        public void LoginButtonCallsTheSdkAndTheNativeReplyReachesTheScreen()
        {
            Press("SDK登录");
            Assert.Equal(1, log.Count("default ==> SdkLogin call."));

            Native("OnSdkLoginSuc", "{\"uId\": \"10086\", \"uName\": \"渔夫\", \"uToken\": \"tk\", \"uBindType\": 1}");
            // The success handler logs each user field on its own line in this order, so the whole
            // block is matched at once.
            Assert.Equal(1, log.Count("USDKHandler --> OnLoginSuc.\nuser --> uId --> 10086\nuName --> 渔夫\nuToken --> tk\nuBindType --> 1"));
        }

        [Fact]
        public void TheCallbackObjectIsMadeOnceAndReportsInitOnce()
        {
            ALRILINCallBack first = ALRILINCallBack.InitCallback();
            new GameObject("Demo2").AddComponent<DemoHandler>();
            // A second DemoHandler and a second InitCallback call both get the first callback
            // object, and the init call is logged once only.
            Assert.Same(first, ALRILINCallBack.InitCallback());
            Assert.Same(first.gameObject, GameObject.Find("UsdkCallBack"));
            Assert.Equal(1, log.Count("default ==> SdkInitCallback call."));
        }

        [Theory]
        [InlineData("OnSdkLoginFail", "{\"code\": 3, \"msg\": \"refused\"}", "OnLoginFail.\ncode --> 3\nmsg --> refused")]
        [InlineData("OnSdkLoginFail", "not json", "OnLoginFail.\ncode --> 10000\nmsg --> USDK inside error.")]
        [InlineData("OnSdkBindSucc", "[1]", "OnSdkBindFail.\ncode --> 10000")]
        [InlineData("OnSdkBindFail", "{\"msg\": \"taken\"}", "OnSdkBindFail.\ncode --> 10000\nmsg --> taken")]
        public void FailedOrUnreadableRepliesReachTheFailureHandlers(string method, string json, string shown)
        {
            Native(method, json);
            Assert.Equal(1, log.Count("USDKHandler --> " + shown));
        }

        [Fact]
        public void APurchaseStaysUnpaidUntilTheNativeSideReportsItsSuccess()
        {
            Press("SDK国内支付");
            Host.Frame(0.02f);
            Assert.Equal(1, log.Count("default ==> SdkPay call."));
            // The pay call's log line carries the order the screen builds, which includes a
            // payMoney field.
            Assert.Contains(log.Lines, l => l.Contains("default ==> SdkPay call.") && l.Contains("\"payMoney\""));
            // Nothing marks the purchase as paid until the native side replies.
            Assert.Equal(0, log.Count("OnSdkPaySucc"));

            Native("OnSdkPayFail", "{\"code\": 7, \"msg\": \"cancelled\"}");
            Assert.Equal(1, log.Count("USDKHandler --> OnSdkPayFail.\ncode --> 7\nmsg --> cancelled"));

            // The success carries nothing: its receiver takes no argument.
            Native("OnSdkPaySucc", "");
            Assert.Equal(1, log.Count("USDKHandler --> OnSdkPaySucc."));
        }

        [Fact]
        public void ProductDetailsAreLoggedOnePerProduct()
        {
            Native("OnGetProductDetail", "not an object");
            // Text that is not a JSON object logs no product at all.
            Assert.Equal(0, log.Count("OnSdkGetProductPrice"));

            Native("OnGetProductDetail",
                "{\"5\": {\"type\": \"inapp\", \"price\": \"6元\", \"title\": \"金币\", \"description\": \"一袋\"}," +
                " \"18\": {\"type\": \"subs\", \"price\": \"30元\", \"title\": \"月卡\", \"description\": \"每日\", \"subscriptionPeriod\": \"P1M\"}}");
            // Each product is logged as its key and fields joined by |, with subscriptionPeriod
            // added only for the product that has one.
            Assert.Equal(1, log.Count("USDKHandler --> 5|inapp|6元|金币|一袋"));
            Assert.Equal(1, log.Count("USDKHandler --> 18|subs|30元|月卡|每日|P1M"));
        }

        [Fact]
        public void AReadyRewardAdPlaysThroughItsCallbacks()
        {
            Press("显示激励视频广告02");
            Assert.Equal(0, log.Count("reward --> not ready !"));
            // The placement reward_test_02 is ready, so its given and close callbacks both run.
            Assert.Equal(1, log.Count("onUPRewardDidGiven.\nplaceId --> reward_test_02"));
            Assert.Equal(1, log.Count("onUPRewardDidClose.\nplaceId --> reward_test_02"));
        }

        [Fact]
        public void TheProductListAndTrackingButtonsSendWhatTheScreenBuilds()
        {
            Press("获取产品详情");
            Press("广告变现步骤转化追踪");
            Assert.Equal(1, log.Count("productIds --> 5,6,7,8,9,10,11,12,13,14,18,17"));
            // The tracking button logs four SdkTrackAds calls for reward_test_01.
            Assert.Equal(4, log.Count("default ==> SdkTrackAds call.\nadsId --> reward_test_01"));
        }
    }
}
