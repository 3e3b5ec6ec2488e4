/*
 * Holds the constant sets and the interface a game calls to reach an SDK layer for login, account
 * binding, payment, data reporting, notices, ads and device queries. Each constant class holds
 * values shaped for one IUsdkApi parameter: TLang strings for SdkSetLangCode, TAdsStep ints for
 * the stepId of SdkTrackAds, TSubmitAction for the submitAction of SdkSubmitInfo, TBindAction for
 * SdKBindAccount and TNoticeType for the notice type argument. Only SdkGetConfig, SdkGetDev,
 * SdkGetNetType and SdkGetLangCode return a value; every other method is void.
 */
namespace ALRILIN
{
    public static class TLang{
            //中文简体
            public const string CH_S = "zh-Hans";
            //中文繁体
            public const string CH_T = "zh-Hant";
            //英语
            public const string EN = "en";
            //自适应
            public const string AUTO = "auto";
    }

    public static class TAdsStep{
            //广告页开关
            public const  int ADS_PAGE_OPEN=1;
            //广告入口点击
            public const int ADS_ENTRANCE_CLICK =2;
            //广告展示
            public const int ADS_SHOW=3;
            //广告奖励
            public const int ADS_REWARD=4;
    }

    /// <summary>
    /// These are strings, not ints, the same type that SdkGetNetType returns.
    /// </summary>
    public static class TNetType
    {
        public const string _WIFI = "wifi";
        public const string _4G = "4G";
        public const string _3G = "3G";
        public const string _2G = "2G";
        public const string _UNKNOWN = "uknown";
        public const string _NOTNET = "notNet";
    }
    public static class TSubmitAction
        {
            //创建角色
            public const  int CREATE = 1;
            //进入游戏
            public const int ENTER=2;
            //角色升级
            public const int UPGRADE=3;
            //角色信息更新
            public const int UPDATE=4;
        }

    public static class TBindAction{
            //全部
            public const int ALL = 1;
            //fb
            public const int FACEBOOK = 2;
            //谷歌
            public const int GOOGLE =3;
            //twitter
            public const int TWITTER =4;
    }

    public static class TNoticeType
    {
            //登录页
            public const int LOGIN = 1;
            //进入游戏页
            public const int GAME = 2;
            //进入问答页
            public const int QUESTION = 3;
            //进入扩展页
            public const int EXT = 4;
    }

    /// <summary>
    /// The codes run from 10000 to 10006, one per error source, so they never overlap the values 1
    /// to 4 used by the other constant classes.
    /// </summary>
    public static class TStatus
    {
        //USDK错误
        public const int USDK_ERR = 10000;
        //服务器错误
        public const int SERVER_ERR = 10001;
        //Http错误
        public const int HTTP_ERR = 10002;
        //渠道错误
        public const int CHANNEL_ERR = 10003;
        //解析错误
        public const int PARSE_ERR = 10004;
        //sdk错误
        public const int SDK_ERR = 10005;
        //用户取消
        public const int USER_CANCEL = 10006;
    }

    public interface IUsdkApi
    {

        //初始化
        void SdkInitCallback();

        //登录
        void SdkLogin();

        //绑定账号
        void SdKBindAccount(int bindAction);

        //支付
        void SdkPay(TPayInfo payInfo);

        //数据上报
        void SdkSubmitInfo(TSubmitInfo submitInfo, int submitAction);

        //退出登录
        void SdkExit();

        //获取配置文件
        TSDKConfig SdkGetConfig();

        //显示Notice
        void SdkShowNotice(int type, string serverId);

        void SdkShowNotice(int type, string serverId, string ext);

        /// <summary>
        /// Both SdkGetNotice overloads return void, so the notice content is not handed back by the
        /// call itself.
        /// </summary>
        void SdkGetNotice(int type, string serverId);
        void SdkGetNotice(int type, string serverId, string ext);

        //显示悬浮按钮
        void SdkShowBallView();

        //隐藏悬浮按钮
        void SdkHideBallView();

        //跳转用户中心
        void SdkToUserCenter();

        //跳转帮助中心
        void SdkToHelpCenter();

        //设置国际化语言
        void SdkSetLangCode(string langCode);

        //广告数据上报
        void SdkTrackAds(string adsId, int stepId);
        //获取设备信息
        string SdkGetDev();
        //获取网络类型
        string SdkGetNetType();
        //获取当前系统语言
        string SdkGetLangCode();


        /// <summary>
        /// Takes a batch of product ids in one call and returns nothing directly.
        /// </summary>
        void SdkGetProductDetail(string[] productIds);

        //检测并拉起obb补丁下载
        void SdkCheckObb();

        void SdkSendDeepLink(string url);
    }
}
