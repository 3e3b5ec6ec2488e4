using System;
using System.Collections.Generic;
using System.Globalization;
using ALRILIN.MiniJSON;

namespace ALRILIN {
    /// <summary>
    /// The account the SDK reports after a login or bind:
    /// {"uId":"xxxx", "uName":"xxxx", "uToken":"xxxx", "uBindType":int}.
    /// </summary>
    public class TUser {
        public string uId;
        public string uName;
        public string uToken;
        public int uBindType;

        /// <summary>
        /// Null when the payload is not a JSON object, has no user id or token, or has a bind type
        /// that is not a whole number; a missing name is empty and a missing bind type is 0.
        /// </summary>
        public static TUser parseLoginRet(string json) {
            var dict = Json.Deserialize(json) as Dictionary<string, object>;
            if (dict == null) {
                return null;
            }

            var user = new TUser();
            user.uId = ReadString(dict, TConstants.USER_ID);
            user.uToken = ReadString(dict, TConstants.USER_TOKEN);
            user.uName = ReadString(dict, TConstants.USER_NAME) ?? "";
            if (string.IsNullOrEmpty(user.uId) || string.IsNullOrEmpty(user.uToken)) {
                return null;
            }

            object bindType;
            if (dict.TryGetValue(TConstants.USER_BIND_TYPE, out bindType) && bindType != null) {
                int value;
                if (!int.TryParse(Convert.ToString(bindType, CultureInfo.InvariantCulture), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out value)) {
                    return null;
                }
                user.uBindType = value;
            }
            return user;
        }

        public string print() {
            return "uId --> " + uId + "\nuName --> " + uName + "\nuToken --> " + uToken + "\nuBindType --> " + uBindType;
        }

        static string ReadString(Dictionary<string, object> dict, string key) {
            object value;
            if (!dict.TryGetValue(key, out value) || value == null) {
                return null;
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
