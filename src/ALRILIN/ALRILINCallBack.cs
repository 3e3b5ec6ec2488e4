/*
 * Receives results from the native SDK and hands them to the game. InitCallback creates or finds
 * the single GameObject that the native side sends messages to by name, and the public methods
 * below are the targets of those messages. Each target logs, then turns its string payload into a
 * typed value (a parsed user, a code and message pair, or a dictionary) and invokes the matching
 * static handler on TUManger if one is assigned. Payloads that cannot be read are reported through
 * the same fail handlers, using the fallback code and message from TConstants. InitCallback must
 * run before the native SDK reports anything, or its messages find no object to reach.
 */
using UnityEngine;
using ALRILIN.MiniJSON;
using System.Collections.Generic;

namespace ALRILIN {
    /// <summary>
    /// The native side calls the public methods by name, so renaming one breaks that callback.
    /// </summary>
    public class ALRILINCallBack : MonoBehaviour {
        /// <summary>
        /// _lock guards the check-and-create step in InitCallback. _instance holds the component
        /// once it is found or created, and later calls return it directly.
        /// </summary>
        private static readonly object _lock = new object();
        private static ALRILINCallBack _instance;

        /// <summary>
        /// Returns the shared component and creates it on first use. If a GameObject with the
        /// expected name already exists, its component is taken as is and SdkInitCallback is not
        /// sent. The native side is asked to start calling back only when this method creates the
        /// object itself.
        /// </summary>
        public static ALRILINCallBack InitCallback() {
            sendLog("initCallback.");

            lock (ALRILINCallBack._lock) {
                if (ALRILINCallBack._instance == null) {
                    var obj = GameObject.Find (TConstants.USDK_ANDROID_OBJECT);

                    if (obj == null) {
                        obj = new GameObject (TConstants.USDK_ANDROID_OBJECT);
                        ALRILINCallBack._instance = obj.AddComponent<ALRILINCallBack> ();
                        // DontDestroyOnLoad keeps the receiver alive across scene loads, so
                        // callbacks that arrive later still find it. The object and its component
                        // exist before SdkInitCallback tells the native side it may call back.
                        // Touching TUManger.usdkApi also runs TUManger's static constructor if it
                        // has not run yet.
                        GameObject.DontDestroyOnLoad (obj);

                        //Call Sdk Init Callback
                        TUManger.usdkApi.SdkInitCallback();
                    } else {
                        ALRILINCallBack._instance = obj.GetComponent<ALRILINCallBack> ();
                    }
                }

                return ALRILINCallBack._instance;
            }
        }

        private static void sendLog(string msg) {
            TLog.Log ("ALRILINCallback --> Call --> " + msg);
        }

        public void OnSdkInitSuc() {
            sendLog ("OnInitSuc.");
            if (TUManger.initSucHandler != null) {
                TUManger.initSucHandler ();
            }
        }

        //						登录帐号回调
        //        ************    用户帐号回调    *************
        //                        登录推送数据
        //		  parameter -> {"uid":"xxxx", "uName":"xxxx", "uToken":"xxxx", "bindType":int}
        //			code  说明 
        //			uid  平台唯一标志，切换账号时请使用uid
        //			uName 登录帐号，可用在个人中心界面
        //			uToken 登录会话ID，可使用此数据加密验证
        //        ************    用户帐号回调    *************
        public void OnSdkLoginSuc(string userData) {
            sendLog ("OnLoginSuc.\nuserData --> " + userData);
		    // A null parse result is reported as a login failure with code 10000 and the fallback
		    // message. The game therefore sees a failure instead of a success with no user.
		    var loginRet = TUser.parseLoginRet(userData);

		    if (loginRet == null) {
				var loginFailCode = TConstants.USDK_ERR_CODE;
				var loginFailMsg = TConstants.USDK_ERR;

				if (TUManger.loginFailHandler != null) {
					TUManger.loginFailHandler (loginFailCode, loginFailMsg);
				}

				return;
		    }

			if (TUManger.loginSucHandler != null) {
				TUManger.loginSucHandler (loginRet);
			}
        }

        //						登录失败回调
        //			parameter -> code(请求结果)、msg(数据解析异常或者错误信息)
        //			code  说明 
        //			10000   数据解析异常
        //			>0  SDK请求错误码（游戏服务器或者接口服务器），详见错误码文档
        public void OnSdkLoginFail(string callData) {
            // The defaults stay in place when the payload is not a JSON object or a key is
            // missing. For example, {"code":401,"msg":"expired"} yields 401 and "expired", while
            // plain text yields 10000 and "USDK inside error.".
            int code = TConstants.USDK_ERR_CODE;
            string msg = TConstants.USDK_ERR;

            Dictionary<string, object> errDict = Json.Deserialize(callData) as Dictionary<string, object>;

            if (errDict != null) {
                if (errDict.ContainsKey(TConstants.USDK_CODE)) {
                    // The value is read through its text form and int.Parse, so a JSON number such
                    // as 401 becomes the int 401.
                    code = int.Parse(errDict[TConstants.USDK_CODE].ToString());
                }

                if (errDict.ContainsKey(TConstants.USDK_MSG)) {
                    msg = errDict[TConstants.USDK_MSG].ToString();
                }
            }

            sendLog ("OnLoginFail.\ncode --> " + code + "\nmsg --> " + msg);
            
            if (TUManger.loginFailHandler != null) {
                TUManger.loginFailHandler(code, msg);
            }
        }

        //						注销账号回调
        //			当用户点击退出帐号时， SDK提供按钮直接选择退出或者切换账号，请在此方法中调用
        //			SDK 的“显示登录界面”的接口
        public void OnSdkLogout() {
            sendLog ("onSdkLogout.");

            if (TUManger.logoutHandler != null) {
                TUManger.logoutHandler ();
            }
        }

        //						绑定成功回调
        //        ************    用户帐号回调    *************
        //                        登录推送数据
        //			parameter -> {"uid":"xxxx", "uName":"xxxx", "uToken":"xxxx", "bindType":int}
        //			code  说明 
        //			uid  平台唯一标志，切换账号时请使用uid
        //			uName 登录帐号，可用在个人中心界面
        //			uToken 登录会话ID，可使用此数据加密验证
        //        ************    用户帐号回调    *************
        public void OnSdkBindSucc(string userData) {
            sendLog ("OnSdkBindSucc.\nuserData --> " + userData);
		    // This is the same parse as login: a null result goes to bindFailHandler with the
		    // fallback code and message, and bindSucHandler is not called.
		    var loginRet = TUser.parseLoginRet(userData);

		    if (loginRet == null) {
				var bindFailCode = TConstants.USDK_ERR_CODE;
				var bindFailMsg = TConstants.USDK_ERR;

				if (TUManger.bindFailHandler != null) {
					TUManger.bindFailHandler (bindFailCode, bindFailMsg);
				}

				return;
		    }

			if (TUManger.bindSucHandler != null) {
				TUManger.bindSucHandler (loginRet);
			}
        }

        //						绑定失败回调
        //			parameter -> code(请求结果)、msg(数据解析异常或者错误信息)
        //			code  说明 
        //			10000   数据解析异常
        //			>0  SDK请求错误码（游戏服务器或者接口服务器），详见错误码文档
        public void OnSdkBindFail(string callData) {
			// Parsing matches OnSdkLoginFail: code and msg start at the fallbacks and are
			// overwritten only by keys present in a JSON object.
			int code = TConstants.USDK_ERR_CODE;
			string msg = TConstants.USDK_ERR;

			Dictionary<string, object> errDict = Json.Deserialize(callData) as Dictionary<string, object>;

			if (errDict != null) {
				if (errDict.ContainsKey(TConstants.USDK_CODE)) {
					code = int.Parse(errDict[TConstants.USDK_CODE].ToString());
				}

				if (errDict.ContainsKey(TConstants.USDK_MSG)) {
					msg = errDict[TConstants.USDK_MSG].ToString();
				}
			}

			sendLog ("OnSdkBindFail.\ncode --> " + code + "\nmsg --> " + msg);
		    if (TUManger.bindFailHandler != null) {
				TUManger.bindFailHandler (code, msg);
			}
        }

        //							支付成功回调
        public void OnSdkPaySucc() {
            sendLog ("OnSdkPaySucc.");

            if (TUManger.paySucHandler != null) {
                TUManger.paySucHandler ();
            }
        }

        //							支付失败回调
        //			成功回调表示唤起SDK成功，并非最终支付成功，如需知道最后支付结果，请查看服务器接口通知
        //			code  说明 
        //			10000   数据解析异常
        //			>0  SDK请求错误码
        public void OnSdkPayFail(string callData) {
			// Code and msg are extracted the same way as for login and bind failures, and the pair
			// then goes to payFailHandler.
			int code = TConstants.USDK_ERR_CODE;
			string msg = TConstants.USDK_ERR;

			Dictionary<string, object> errDict = Json.Deserialize(callData) as Dictionary<string, object>;

			if (errDict != null) {
				if (errDict.ContainsKey(TConstants.USDK_CODE)) {
					code = int.Parse(errDict[TConstants.USDK_CODE].ToString());
				}

				if (errDict.ContainsKey(TConstants.USDK_MSG)) {
					msg = errDict[TConstants.USDK_MSG].ToString();
				}
			}

			sendLog ("OnSdkPayFail.\ncode --> " + code + "\nmsg --> " + msg);

			if (TUManger.payFailHandler != null) {
				TUManger.payFailHandler (code, msg);
			}
        }

        //							游戏退出
        public void OnSdKExitGame() {
            // This only logs, because TUManger defines no handler for this event and nothing
            // reaches the game.
            sendLog ("OnSdKExitGame.");
        }

        public void OnSdkGetNotice(string url) {
            sendLog ("OnSdkGetNotice.\nurl --> " + url);

            if (TUManger.getNoticeHandle != null) {
                TUManger.getNoticeHandle (url);
            }
        }

        public void OnSdkShowNotice(string url) {
            sendLog ("OnSdkShowNotice.\nurl --> " + url);

            if (TUManger.showNoticeHandle != null) {
                TUManger.showNoticeHandle (url);
            }
        }

        public void OnGetProductDetail(string priceInfo) {
            sendLog ("OnGetProductDetail.\npriceInfo --> " + priceInfo);
            // The handler runs only when the payload parses to a JSON object. Anything else is
            // dropped after logging, and no failure callback is made.
            Dictionary<string, object> priceDict = Json.Deserialize(priceInfo) as Dictionary<string, object>;

            if (priceDict != null) {
                if (TUManger.getProductDetailHandle != null) {
                    TUManger.getProductDetailHandle (priceDict);
                }
            }
        }

        public void OnObbCheckSuc() {
            sendLog ("OnObbCheckSuc.");

            if (TUManger.checkObbSucHandle != null) {
                TUManger.checkObbSucHandle ();
            }
        }

        public void OnObbCheckFail(string msg) {
            sendLog ("OnObbCheckFail.");

            if (TUManger.checkObbFailHandle != null) {
                // The message text is passed on as received, with no JSON parsing, unlike the
                // other failure callbacks.
                TUManger.checkObbFailHandle (msg);
            }
        }
    }
}
