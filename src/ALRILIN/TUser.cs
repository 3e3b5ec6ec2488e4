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
        /// Null when the payload is not a JSON object; a missing name is empty and a missing bind
        /// type is 0.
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
            object bindType;
            if (dict.TryGetValue(TConstants.USER_BIND_TYPE, out bindType) && bindType != null) {
                user.uBindType = Convert.ToInt32(bindType, CultureInfo.InvariantCulture);
            }
            return user;
        }

        public string print() {
            return "uId --> " + uId + "\nuName --> " + uName + "\nuToken --> " + uToken + "\nuBindType --> " + uBindType;
        }

        internal static string ReadString(Dictionary<string, object> dict, string key) {
            object value;
            if (!dict.TryGetValue(key, out value) || value == null) {
                return null;
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
