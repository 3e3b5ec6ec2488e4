/*
 * Holds one payment order filled in by the caller. InfoToJson turns it into a flat JSON object,
 * with one key named by a TConstants field for each public field.
 */
using System.Collections.Generic;
using ALRILIN.MiniJSON;

namespace ALRILIN {
    /// <summary>
    /// One payment order handed to the SDK; InfoToJson gives the JSON the native side reads.
    /// </summary>
    public class TPayInfo {
        public int PayGoodsId;
        public float PayMoney;
        public string PayOrderId;
        public string PayOrderName;
        public string PayExt;
        public string PayRoleId;
        public string PayRoleName;
        public int PayRoleLevel;
        public string PayServerId;
        public string PayServerName;
        public int PayRoleVip;
        public int PayRoleBalance;

        /// <summary>
        /// Every field is written, even when unset: a null string becomes null rather than being
        /// left out. The ints become JSON numbers, and PayMoney goes through the float round-trip
        /// format, so 6f is written as 6.
        /// </summary>
        public string InfoToJson() {
            var dict = new Dictionary<string, object>();
            dict[TConstants.PAY_GOODS_ID] = PayGoodsId;
            dict[TConstants.PAY_MONEY] = PayMoney;
            dict[TConstants.PAY_ORDER_ID] = PayOrderId;
            dict[TConstants.PAY_ORDER_NAME] = PayOrderName;
            dict[TConstants.PAY_EXT] = PayExt;
            dict[TConstants.PAY_ROLE_ID] = PayRoleId;
            dict[TConstants.PAY_ROLE_NAME] = PayRoleName;
            dict[TConstants.PAY_ROLE_LEVEL] = PayRoleLevel;
            dict[TConstants.PAY_SERVER_ID] = PayServerId;
            dict[TConstants.PAY_SERVER_NAME] = PayServerName;
            dict[TConstants.PAY_ROLE_VIP] = PayRoleVip;
            dict[TConstants.PAY_ROLE_BALANCE] = PayRoleBalance;
            return Json.Serialize(dict);
        }
    }
}
