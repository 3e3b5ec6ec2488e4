/*
 * Boots the game client and keeps it running as a persistent MonoBehaviour. On the first run,
 * Start copies crc.txt and version.txt from streaming assets into the persistent data folder. It
 * then initialises resources, the network client and the cache, and runs the resource update,
 * which reloads data tables and restarts the Lua environment, before opening the login scene.
 * While running, Update drains a queue of method names filled through PushMessage and pumps the
 * network client, so a network disconnect reaches DisconnectFromServer on the main thread and can
 * start a reconnect that first reruns the resource update. If the saved login data or the relogin
 * reply is missing or bad, BackToLogin resets the caches and goes through login again, with the
 * flags isConnecting, isLogining and isDisconnectByServer keeping these paths from overlapping.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.Profiling;
using UnityEngine.SceneManagement;
using UnityEngine.U2D;
using UnityEngine.Networking;
using XLua;
using protobuf;
using UnityEngine.UI;

/// <summary>
/// The XLua Hotfix attribute marks this class for hotfix injection, which lets Lua code replace its
/// methods at run time.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class Engine : MonoBehaviour
{
    // 处理调整图片格式问题
    void OnEnable()
    {
        // Subscribed while enabled and removed in OnDisable, so Unity asks this object for any
        // sprite atlas that was not loaded with the sprites that use it.
        SpriteAtlasManager.atlasRequested += RequestAtlas;
    }

    /// <summary>
    /// Loads the atlas named by the tag from the SpriteAtlas folder through ResourceMgr and hands
    /// it straight to Unity's callback; for tag "Icons" the path is "SpriteAtlas" joined with
    /// "Icons" using the platform separator.
    /// </summary>
    void RequestAtlas(string tag, Action<SpriteAtlas> callback)
    {
        Debug.LogError("RequestAtlas " + tag);
        SpriteAtlas sa = ResourceMgr.LoadUI<SpriteAtlas>(Path.Combine("SpriteAtlas", tag));
        callback(sa);
    }

    void OnDisable()
    {
        SpriteAtlasManager.atlasRequested -= RequestAtlas;
    }

    /// <summary>
    /// Called from ResUpdate right after the 'hotfix' script is required and before 'main'; its own
    /// body only logs the argument.
    /// </summary>
    public void TestLuaHotFix(string arg)
    {
        Debug.Log("Engine.TestLuaHotFix in unity arg:" + arg);
    }

    /// <summary>
    /// Set in Start only after the first-run extraction has succeeded or was already done, so it
    /// stays null if that extraction fails.
    /// </summary>
    public static Engine Instance;

    /// <summary>
    /// NonSerialized keeps these fields out of Unity's serialized scene data, so the initial values
    /// written here are the ones used at run time.
    /// </summary>
    [NonSerialized]
    public string res_update_address = "http://res-server.example/res";

    [NonSerialized]
    public string serverAddress = "http://login-server.example:8900";
    [NonSerialized]
    public int channel_id = 1066;
    [NonSerialized]
    public string os = "andriod";

    /// <summary>
    /// Persistent data folder with a trailing slash; ExtractResource writes the copied files here.
    /// </summary>
    public static string datapath
    {
        get
        {
            return Application.persistentDataPath + "/";
        }
    }

    AsyncOperation async;
    /// <summary>
    /// Versions from the last ResUpdate whose result was Success; a failed check never assigns
    /// them.
    /// </summary>
    string clientVersion;
    string resVersion;
    LuaEnv luaenv;

    /// <summary>
    /// Copies crc.txt and then version.txt in sequence. The callback gets 1 as soon as either copy
    /// fails, so version.txt is not tried after a crc.txt failure, and 0 only when both succeed.
    /// Start treats any non-zero code as fatal.
    /// </summary>
    public IEnumerator OnExtractResource(Action<int> callback)
    {
        bool result = false;
        // The outer yield waits for the nested coroutine to finish, so result holds the value its
        // lambda reported before it is read.
        yield return this.StartCoroutine(ExtractResource("crc.txt", (bool v) =>
        {
            result = v;
        }));
        if (!result)
        {
            if (callback != null)
            {
                callback(1);
            }
            yield break;
        }

        // Reset before the second copy so only that copy's outcome decides the next check.
        result = false;
        yield return this.StartCoroutine(ExtractResource("version.txt", (bool v) =>
        {
            result = v;
        }));
        if (!result)
        {
            if (callback != null)
            {
                callback(1);
            }
            yield break;
        }

        if (callback != null)
        {
            callback(0);
        }
    }

    /// <summary>
    /// Reads the file from streaming assets with WWW, which can read that folder even where it is
    /// packed inside the app archive. It writes the bytes to the same name under datapath and
    /// reports true; on a load error it logs, disposes and reports false without writing.
    /// </summary>
    IEnumerator ExtractResource(string fileName, Action<bool> callback)
    {
        string dest = Path.Combine(datapath, fileName);
        {
            string dir = Path.GetDirectoryName(dest);
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            // Deleting first means a failed load leaves no file at dest rather than an old one.
            if (File.Exists(dest))
            {
                File.Delete(dest);
            }
        }
        string url = Path.Combine(Application.streamingAssetsPath, fileName);
        WWW www = new WWW(url);
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError(www.error);
            www.Dispose();
            if (callback != null)
            {
                callback(false);
            }
            yield break;
        }

        var bytes = www.bytes;
        www.Dispose();
        // OpenOrCreate does not truncate, but the delete above means the file is new, so no old
        // bytes remain past the written length.
        var stream = new FileStream(dest, FileMode.OpenOrCreate, FileAccess.Write);
        stream.Write(bytes, 0, bytes.Length);
        stream.Close();
        // Success is reported only after the end of the current frame.
        yield return new WaitForEndOfFrame();
        if (callback != null)
        {
            callback(true);
        }
    }

    static Setting _setting;

    /// <summary>
    /// Holds the two user toggles; each setter applies its value and stores it in PlayerPrefs as 1
    /// or 0 at once, so no separate save step is needed.
    /// </summary>
    public class Setting
    {
        private bool _music;
        private bool _shake;

        public bool music
        {
            get { return _music; }
            set
            {
                // Turning music off sets the global AudioListener volume to 0, which mutes all
                // audio and not only music.
                _music = value;
                // 音量设置一次
                AudioListener.volume = _music ? 1 : 0;
                PlayerPrefs.SetInt("music", value ? 1 : 0);
            }
        }

        public bool shake
        {
            get { return _shake; }
            set
            {
                _shake = value;

                PlayerPrefs.SetInt("shake", value ? 1 : 0);
            }
        }
    }

    /// <summary>
    /// Builds the settings lazily on first access, reading stored values with a default of 1, so a
    /// fresh install has music and shake on; the setters run here too, which applies the volume and
    /// writes both keys back.
    /// </summary>
    public static Setting setting
    {
        get
        {
            if (_setting == null)
            {
                _setting = new Setting();
                _setting.music = PlayerPrefs.GetInt("music", 1) == 1;
                _setting.shake = PlayerPrefs.GetInt("shake", 1) == 1;
            }
            return _setting;
        }
    }
    
    /// <summary>
    /// The first_time_run key is set only after both files copy; on failure Start stops before
    /// Instance is set or any UI opens, so the next launch tries the extraction again.
    /// </summary>
    IEnumerator Start()
    {
        Debug.LogFormat("setting shake {0} music {1}", setting.shake, setting.music);

        if (!PlayerPrefs.HasKey("first_time_run"))
        {
            Debug.Log("start uncompress res...");
            int result = 0;
            yield return this.StartCoroutine(OnExtractResource((int code) =>
            {
                result = code;
            }));
            if (result == 0)
            {
                Debug.Log("finish uncompress res...");
                PlayerPrefs.SetString("first_time_run", "yes");
            }
            else
            {
                Debug.Log("error uncompress res..." + result);
                yield break;
            }
        }

        // DontDestroyOnLoad keeps this object alive across the LoadScene(1) calls below and in
        // ReLogin.
        UIPanelNetLoading.Open();
        Instance = this;
        Application.runInBackground = true;
        DontDestroyOnLoad(gameObject);
        Application.targetFrameRate = 30;


        // Seeds Unity's random generator with the current tick count modulo 10000, giving one of
        // 10000 seeds from 0 to 9999.
        UnityEngine.Random.InitState((int)(DateTime.Now.Ticks % 10000));
        ResourceMgr.Init();

        // Client 初始化
        Client.Logger = (string msg) => { Debug.LogError(msg); };
        // The client's disconnect event is routed through PushMessage instead of being handled
        // here directly; OnDestroy removes this handler.
        Client.Instance.onDisconnectedFromServer += OnDisconnectedFromServer;

        // 缓存机制初始化
        CacheMgr.Reset();
        // BackToLogin repeats this subscription after its own CacheMgr.Reset.
        CacheMgr.Instance.loginCache.onDisconnect += OnServerReqDisconnect;

        // 更新资源开始游戏
        yield return StartCoroutine(ResUpdate(true));

        // LoadScene takes effect on a later frame, so the 0.1 second wait lets the new scene come
        // in before LoginUI.Open.
        SceneManager.LoadScene(1);
        yield return new WaitForSeconds(0.1f);
        LoginUI.Open();
        yield return true;

    }

    /// <summary>
    /// Runs ResUpdater as a temporary component and keeps its outcome before destroying it. When
    /// init is true, or a new resource version arrived, it clears resources, reloads the manifest
    /// and data tables, and builds a fresh LuaEnv. A reconnect with no new resources stops after
    /// storing the versions.
    /// </summary>
    IEnumerator ResUpdate(bool init)
    {
        ResUpdater updater = this.gameObject.AddComponent<ResUpdater>();
        yield return StartCoroutine(updater.CheckUpdate());

        ResUpdater.EUpdateResult result = updater.result;
        bool hasNewResVersion = updater.hasNewResVersion;
        // These locals shadow the fields and are copied into them only on success.
        string clientVersion = updater.clientVersion;
        string resVersion = updater.resVersion;

        Destroy(updater);

        // On any failure the user must confirm, and then the whole check runs again recursively.
        // The nested call finishes the update, so this one stops once it has returned.
        if (result != ResUpdater.EUpdateResult.Success)
        {
            // ok is set only from the message box callback, so the retry below waits for the user
            // to press Ok.
            bool ok = false;           
            switch (result)
            {
                case ResUpdater.EUpdateResult.Exception:
                    UIPanelMessageBox.OpenMsg("提示", "资源更新异常，开始重新更新！", UIPanelMessageBox.Mode.Ok, (v) => { ok = true; });
                    break;
                case ResUpdater.EUpdateResult.NeedClientUpdate:
                    UIPanelMessageBox.OpenMsg("提示", "需要下载安装最新客户端！", UIPanelMessageBox.Mode.Ok, (v) => { ok = true; });
                    break;
                case ResUpdater.EUpdateResult.NetError:
                    UIPanelMessageBox.OpenMsg("提示", "网络错误，请检查网络后重试！", UIPanelMessageBox.Mode.Ok, (v) => { ok = true; });
                    break;
                case ResUpdater.EUpdateResult.UserCanceled:
                    UIPanelMessageBox.OpenMsg("提示", "有新资源需要更新！", UIPanelMessageBox.Mode.Ok, (v) => { ok = true; });
                    break;
            }
            yield return new WaitUntil(() => ok);

            yield return StartCoroutine(ResUpdate(init));
            yield break;
        }
        this.clientVersion = clientVersion;
        this.resVersion = resVersion;

        Debug.Log("update res success!");
        if (!init && !hasNewResVersion)
        {
            yield break;
        }
        Debug.Log("start load data");
        ResourceMgr.GC(true);
        ResourceMgr.InitLoadManifest();
        Data.Load();

        // The previous Lua environment is disposed before a new one is built, so 'hotfix' and
        // 'main' run again against the reloaded data.
        if (luaenv != null)
        {
            luaenv.Dispose();
        }

        luaenv = new LuaEnv();
        // The custom loader makes require resolve module names through ResourceMgr.LoadLua.
        luaenv.AddLoader((ref string filename) =>
        {
            return ResourceMgr.LoadLua(filename);
        });

        luaenv.DoString("require 'hotfix'");

        TestLuaHotFix("start");
        luaenv.DoString("require 'main'");

    }

    /// <summary>
    /// The lock guards the queue against Update, which drains it on the main thread and calls each
    /// string as a method name on this object through SendMessage.
    /// </summary>
    public void PushMessage(string msg)
    {
        lock (msgList)
        {
            msgList.Enqueue(msg);
        }
    }

    Queue<string> msgList = new Queue<string>();

    /// <summary>
    /// Setting isDisconnectByServer stops DisconnectFromServer from reconnecting, and CancelRelogin
    /// stops any running reconnect; pressing Ok in the box leads to BackToLogin.
    /// </summary>
    void OnServerReqDisconnect(AckDisconnect ackDisconnect)
    {
        Debug.Log("AckDisconnect");
        isDisconnectByServer = true;
        CancelRelogin();
        UIPanelMessageBox.OpenMsg(
            "提示",
            Data.GetTipString(ackDisconnect.code),
            UIPanelMessageBox.Mode.Ok,
            (r) =>
            {
                this.BackToLogin();
            });
    }

    /// <summary>
    /// Only queues the name; the real handling runs later in Update, where SendMessage calls the
    /// public DisconnectFromServer below on the main thread.
    /// </summary>
    void OnDisconnectedFromServer(Client client)
    {
        PushMessage("DisconnectFromServer");
    }

    /// <summary>
    /// Ignores the call while a reconnect or login is running, after the server asked to
    /// disconnect, or while the client is connected or connecting; otherwise it starts
    /// StartReconnect.
    /// </summary>
    public void DisconnectFromServer()
    {
        Debug.Log("从服务器断开");
        if (isConnecting)
        {
            Debug.Log("正在重连，返回");
            return;
        }
        if (isDisconnectByServer)
        {
            Debug.Log("服务器主动断开，不再重连");
            return;
        }

        if (isLogining)
        {
            Debug.Log("正在登录，返回");
            return;
        }

        if (Client.Instance.isConnected || Client.Instance.isConnecting)
        {
            Debug.LogFormat("Client isConnected {0} isConnecting {1}", Client.Instance.isConnected, Client.Instance.isConnecting);
            return;
        }

        Debug.Log("StartReconnect");
        StartCoroutine(StartReconnect());
    }

    bool isLogining = false;
    bool isConnecting = false;
    bool isDisconnectByServer;
    /// <summary>
    /// isConnecting stays true through the whole resource update and reconnect; CancelRelogin
    /// clears it when it stops coroutines, because the line after the yields never runs then.
    /// </summary>
    IEnumerator StartReconnect()
    {
        isConnecting = true;
        yield return StartCoroutine(ResUpdate(false));
        yield return StartCoroutine(Reconnect());
        isConnecting = false;
    }

    /// <summary>
    /// Needs a successful saved login reply, and otherwise offers only a return to login. It
    /// connects to the ip and port held in the static ack and waits for the connect callback.
    /// </summary>
    IEnumerator Reconnect()
    {
        if (CacheMgr.Instance.loginCache.ackLogin == null || CacheMgr.Instance.loginCache.ackLogin.code != 0)
        {
            UIPanelMessageBox.OpenMsg(
                "提示",
                Data.GetTipString(table_tips.INVALID_LOGIN_DATA),
                UIPanelMessageBox.Mode.Ok,
                r =>
                {
                    this.BackToLogin();
                });
            yield break;
        }

        // 准备连接

        bool connecting = true;
        bool connectResult = false;
        Debug.Log("自动重连");
        Client.Instance.BeginConnect(ack.ip, ack.port, (bool v) => {
            connecting = false;
            connectResult = v;
        });

        yield return new WaitUntil(() => !connecting);

        // After a failed connect the user is asked, and then the whole reconnect starts again,
        // including the resource update.
        if (!connectResult)
        {
            Debug.Log("连接失败");
            UIPanelMessageBox.OpenMsg(
                "提示",
                Data.GetTipString(table_tips.CAN_NOT_CONNECT_TOSERVER),
                UIPanelMessageBox.Mode.Ok,
                r =>
                {
                    this.StartCoroutine(this.StartReconnect());
                }
            );
            yield break;
        }

        // 发送重连协议

        this.ackReLogin = null;
        // Update adds unscaled seconds to _timer, so the wait below ends after about 10 seconds
        // with no reply; ackReLogin is cleared first so an old reply cannot end the wait early.
        _timer = 0;
        CacheMgr.Instance.loginCache.onRelogin += OnRelogin;
        CacheMgr.Instance.loginCache.SendRelogin();

        // 等待重连
        yield return new WaitUntil(() => this.ackReLogin != null || _timer > 10);

        // Removed whichever way the wait ended, so later replies do not overwrite ackReLogin.
        CacheMgr.Instance.loginCache.onRelogin -= OnRelogin;

        // 重连错误处理
        if (this.ackReLogin == null)
        {
            this.BackToLogin();
            yield break;
        }

        // 登录出错处理
        if (this.ackReLogin.code != 0)
        {
            // A RECONNECT_FAILED code goes back to login at once; any other non-zero code shows
            // the RECONNECT_FAILED tip first and goes back after Ok.
            if (this.ackReLogin.code == table_tips.RECONNECT_FAILED)
            {
                Debug.Log("ackReLogin.code == 2002");
                this.BackToLogin();
                yield break;
            }

            UIPanelMessageBox.OpenMsg(
                "提示",
                Data.GetTipString(table_tips.RECONNECT_FAILED),
                UIPanelMessageBox.Mode.Ok,
                r =>
                {
                    this.BackToLogin();
                }
            );
            yield break;
        }

        // 重连成功
        Debug.Log("重连成功 recvSequenceNo " + this.ackReLogin.recvSequenceNo);
        // A recvSequenceNo of 0 resets the client for login; any other value is passed to the
        // client to update its cached packages, which are then sent.
        if (this.ackReLogin.recvSequenceNo == 0)
        {
            Client.Instance.ResetStateForLogin();
        }
        else
        {
            // 更新缓存包
            Client.Instance.UpdateCachedPackages(this.ackReLogin.recvSequenceNo);
            Client.Instance.SendCachedPackages();
        }

        yield break;
    }

    /// <summary>
    /// Filled by OnRelogin from the cache's relogin event and polled by Reconnect.
    /// </summary>
    AckReLogin ackReLogin = null;

    void OnRelogin(AckReLogin ackReLogin)
    {
        this.ackReLogin = ackReLogin;
    }

    /// <summary>
    /// StopAllCoroutines stops every coroutine on this object, including Reconnect, StartReconnect
    /// and any ResUpdate or ReLogin in progress, before a new flow starts.
    /// </summary>
    void CancelRelogin()
    {
        isConnecting = false;
        Client.Instance.Disconnect();
        StopAllCoroutines();
    }

    /// <summary>
    /// Re-enables raycasts on the UI root and closes all UI. It then rebuilds the cache and its
    /// disconnect handler, clears the server-disconnect flag and marks a login in progress until
    /// ReLogin sees a successful login.
    /// </summary>
    void BackToLogin()
    {
        Debug.Log("BackToLogin");
        CancelRelogin();

        UIMgr.Instance.GetComponent<GraphicRaycaster>().enabled = true;
        // 关闭所有UI
        UIMgr.Instance.CloseAll();
        CacheMgr.Reset();
        CacheMgr.Instance.loginCache.onDisconnect += OnServerReqDisconnect;
        isDisconnectByServer = false;
        isLogining = true;
        StartCoroutine(ReLogin());
    }

    /// <summary>
    /// 重连失败的时候才用
    /// </summary>
    /// <returns></returns>
    IEnumerator ReLogin()
    {
        Debug.Log("Start ReLogin");
        yield return StartCoroutine(ResUpdate(false));
        SceneManager.LoadScene(1, LoadSceneMode.Single);

        yield return new WaitForSeconds(0.1f);
        LoginUI.Open();
        yield return new WaitUntil(() => CacheMgr.Instance.loginCache.ackLogin != null && CacheMgr.Instance.loginCache.ackLogin.code == 0);

        isLogining = false;
        Debug.Log("End ReLogin");
    }

    /// <summary>
    /// Fields of a login reply; Reconnect reads ip and port from the static ack.
    /// </summary>
    public class loginAck
    {
        public int code;
        public string name;
        public int id;
        public string ip;
        public int port;
        public int status;
        public string sessionKey;
        public string username;
        public string webip;
        public string webport;
        public string tips;
        public int accId;

        public string inputName;
    }


    public class serverAck
    {
        public int id;
        public string ip;
        public string name;
        public int old;
        public int port;
        public int showid;
        public int status;
    }

    public static loginAck ack;

    /// <summary>
    /// lastUpdateTime and frameCount feed the once-per-second sample in Update.
    /// </summary>
    private float lastUpdateTime;
    private int frameCount;
    int showFrame;
    uint showMem;
    float _timer;

    /// <summary>
    /// Each frame advances _timer and the cache and time managers, drains queued messages, and then
    /// lets the client process network messages and ping.
    /// </summary>
    void Update()
    {
        _timer += Time.unscaledDeltaTime;
        CacheMgr.Instance.Update();
        TimeManager.Instance.Update(Time.deltaTime, Time.realtimeSinceStartup);

        // 消息处理
        lock (msgList)
        {
            while (msgList.Count > 0)
            {
                try
                {
                    var msg = msgList.Dequeue();
                    // The try/catch wraps each message on its own, so the loop goes on with the
                    // next message after a caught exception.
                    this.SendMessage(msg);
                }
                catch (Exception e)
                {
                    Debug.LogError(e.Message);
                }
            }
        }

        Client.Instance.UpdateNetMessage();
        Client.Instance.UpdatePing(Time.unscaledDeltaTime);

        frameCount++;
        // After more than one second since the last sample, showFrame takes the frames counted,
        // for example 30 at the target rate. showMem takes the allocated memory in whole
        // megabytes, so 52428800 bytes gives 50.
        if (Time.realtimeSinceStartup - lastUpdateTime > 1)
        {
            showFrame = frameCount;
            frameCount = 0;
            showMem = (uint)Profiler.GetTotalAllocatedMemoryLong() / 1024 / 1024;
            lastUpdateTime = Time.realtimeSinceStartup;
        }
        // F1 toggles the GM panel, using whether its static Instance is null to tell if it is
        // open.
        if (Input.GetKeyDown(KeyCode.F1))
        {
            if(UIPanelGM.Instance==null)
            {
                UIPanelGM.Open();
            }
            else
            {
                UIPanelGM.Close();
            }
        }
    }

    /// <summary>
    /// Clears the logger, removes the disconnect handler and closes the connection when this object
    /// is destroyed.
    /// </summary>
    void OnDestroy()
    {
        Client.Logger = null;
        Client.Instance.onDisconnectedFromServer -= OnDisconnectedFromServer;
        Client.Instance.Disconnect();
    }

    void OnGUI()
    {

    }

}
