/*
 * Holds the string keys and fallback values shared across the SDK bridge. USDK_ANDROID_OBJECT
 * names the receiver GameObject. USDK_CODE and USDK_MSG are the keys ALRILINCallBack reads from
 * failure payloads, and USDK_ERR with USDK_ERR_CODE are what it reports when a payload cannot be
 * read.
 */
namespace ALRILIN {
    internal class TConstants {
        public const string USDK_VERSION = "1.0.0";
        /// <summary>
        /// Must match the GameObject name the native side sends messages to; ALRILINCallBack creates
        /// its object with this name.
        /// </summary>
        public const string USDK_ANDROID_OBJECT = "UsdkCallBack";

        /// <summary>
        /// Each value here is a key name, not data, and any code reading these fields must use the
        /// same spelling.
        /// </summary>
        public const string PAY_GOODS_ID = "payGoodsId";
        public const string PAY_MONEY = "payMoney";
        public const string PAY_ORDER_ID = "payOrderId";
        public const string PAY_ORDER_NAME = "payOrderName";
        public const string PAY_RATE = "payRate";
        public const string PAY_EXT = "payExt";
        public const string PAY_ROLE_ID = "payRoleId";
        public const string PAY_ROLE_NAME = "payRoleName";
        public const string PAY_ROLE_LEVEL = "payRoleLevel";
        public const string PAY_SERVER_ID = "payServerId";
        public const string PAY_SERVER_NAME = "payServerName";
        public const string PAY_ROLE_VIP = "payRoleVip";
        public const string PAY_ROLE_BALANCE = "payRoleBalance";

        /// <summary>
        /// The group prefix is not part of the value; for example, SUBMIT_ROLE_ID is just "roleId"
        /// and SUBMIT_ACTION is "submitType".
        /// </summary>
        public const string SUBMIT_ROLE_ID = "roleId";
        public const string SUBMIT_ROLE_NAME = "roleName";
        public const string SUBMIT_ROLE_LEVEL = "roleLevel";
        public const string SUBMIT_SERVER_ID = "serverId";
        public const string SUBMIT_SERVER_NAME = "serverName";
        public const string SUBMIT_BALANCE = "balance";
        public const string SUBMIT_VIP = "vip";
        public const string SUBMIT_PARTY_NAME = "partyName";
        public const string SUBMIT_EXT = "ext";
        public const string SUBMIT_CREATE_TIME = "createTime";
        public const string SUBMIT_UP_TIME = "upTime";
        public const string SUBMIT_LAST_ROLE_NAME = "lastRoleName";
        public const string SUBMIT_ACTION = "submitType";

        public const string SDK_GID = "sdkGameId";
        public const string SDK_PTID = "sdkPtId";
        public const string SDK_REFER = "sdkRefer";
        public const string SDK_VERSION = "sdkVersion";

        public const string USER_ID = "uId";
        public const string USER_NAME = "uName";
        public const string USER_TOKEN = "uToken";
        public const string USER_BIND_TYPE = "uBindType";

        public const string USDK_CODE = "code";
        public const string USDK_MSG = "msg";
        /// <summary>
        /// ALRILINCallBack uses this fallback pair when a result payload is not a JSON object,
        /// lacks the code or msg key, or cannot be parsed into a user. Code 10000 is reported in
        /// each of those cases.
        /// </summary>
        public const string USDK_ERR = "USDK inside error.";
        public const int USDK_ERR_CODE = 10000;
    }
}
