using System.Collections.Generic;
using ALRILIN.MiniJSON;

namespace ALRILIN {
    /// <summary>
    /// The SDK's configuration: {"sdkGameId":..., "sdkPtId":..., "sdkRefer":..., "sdkVersion":...}.
    /// </summary>
    public class TSDKConfig {
        public string gameId;
        public string ptId;
        public string refer;
        public string sdkVersion;

        /// <summary>
        /// A payload that is not a JSON object gives an empty config, as the iOS bridge returns;
        /// a missing key leaves its field null.
        /// </summary>
        public static TSDKConfig parseSDKConfig(string json) {
            var config = new TSDKConfig();
            var dict = Json.Deserialize(json) as Dictionary<string, object>;
            if (dict == null) {
                return config;
            }
            config.gameId = TUser.ReadString(dict, TConstants.SDK_GID);
            config.ptId = TUser.ReadString(dict, TConstants.SDK_PTID);
            config.refer = TUser.ReadString(dict, TConstants.SDK_REFER);
            config.sdkVersion = TUser.ReadString(dict, TConstants.SDK_VERSION);
            return config;
        }

        public string print() {
            return "gameId --> " + gameId + "\nptId --> " + ptId + "\nrefer --> " + refer + "\nsdkVersion --> " + sdkVersion;
        }
    }
}
