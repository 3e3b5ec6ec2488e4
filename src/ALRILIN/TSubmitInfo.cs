/*
 * Holds one role's data for a report to the SDK. InfoToJson turns it into a flat JSON object whose
 * keys come from the TConstants submit names.
 */
using System.Collections.Generic;
using ALRILIN.MiniJSON;

namespace ALRILIN {
    /// <summary>
    /// The role data reported to the SDK on create, enter, level-up and rename; the kind of report
    /// is passed beside it (SubmitType).
    /// </summary>
    public class TSubmitInfo {
        public string RoleId;
        public string RoleName;
        public int RoleLevel;
        public string ServerId;
        public string ServerName;
        public int RoleBalance;
        public int RoleVip;
        public string RoleParty;
        public long RoleTimeCreate;
        public long RoleTimeUp;
        public string LastRoleName;
        public string Ext;

        /// <summary>
        /// Every field is written on each call, so unset strings appear as null and unset numbers
        /// as 0. RoleTimeCreate and RoleTimeUp are longs, written as whole numbers with no decimal
        /// part.
        /// </summary>
        public string InfoToJson() {
            var dict = new Dictionary<string, object>();
            dict[TConstants.SUBMIT_ROLE_ID] = RoleId;
            dict[TConstants.SUBMIT_ROLE_NAME] = RoleName;
            dict[TConstants.SUBMIT_ROLE_LEVEL] = RoleLevel;
            dict[TConstants.SUBMIT_SERVER_ID] = ServerId;
            dict[TConstants.SUBMIT_SERVER_NAME] = ServerName;
            dict[TConstants.SUBMIT_BALANCE] = RoleBalance;
            dict[TConstants.SUBMIT_VIP] = RoleVip;
            dict[TConstants.SUBMIT_PARTY_NAME] = RoleParty;
            dict[TConstants.SUBMIT_CREATE_TIME] = RoleTimeCreate;
            dict[TConstants.SUBMIT_UP_TIME] = RoleTimeUp;
            dict[TConstants.SUBMIT_LAST_ROLE_NAME] = LastRoleName;
            dict[TConstants.SUBMIT_EXT] = Ext;
            return Json.Serialize(dict);
        }
    }
}
