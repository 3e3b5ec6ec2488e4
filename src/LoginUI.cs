/*
 * Runs the login screen. Start restores the saved account fields and fetches the server list for a
 * saved account. It also starts a guest auto-login under a device guid kept in PlayerPrefs. The
 * HTTP coroutines store their reply in the static Engine.ack through the ack property, and later
 * steps read the ip, port, session key and account ids from it. Login connects the Client, sends a
 * ReqLogin through the login cache, and waits until OnLogin stores the reply in _ackLogin.
 * OnEnterGame then swaps this panel for the main UI, and every failure dialog restarts AutoLogin
 * when confirmed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;
using UnityEngine;
using UnityEngine.UI;
using protobuf;
using fastJSON;

public class LoginUI : UIPanelSingletonBase<LoginUI>
{
    public Button btnStartGame;
    public Button btnLogin;
    public InputField inputField;
    public InputField passwordField;
    public Text tip;
    /// <summary>
    /// Game server id sent as ReqLogin.gId; set from the HTTP reply's id or from a dropdown choice.
    /// </summary>
    private int gameServerId = 0;
    /// <summary>
    /// Stays null until GetSelectServer succeeds; dropdown option indices map one to one onto this
    /// array.
    /// </summary>
    private Engine.serverAck[] serverList = null;


    public Dropdown dropdownServers;
    public static string username;

    /// <summary>
    /// Replaced by the reply's inputName, or the SDK user name, before any login request is built.
    /// </summary>
    private string nickName = "随机名随机名";

    public static LoginUI Open()
    {
        return UIPanelSingletonBase<LoginUI>.Open("ui/LoginUI") ;
    }

    /// <summary>
    /// Every coroutine and both SelectServer overloads share this one static reply, so assigning it
    /// replaces it for all of them.
    /// </summary>
    Engine.loginAck ack { get { return Engine.ack; } set { Engine.ack = value; } }

    public string os
    {
        get
        {
            return Engine.Instance.os;
        }
    }

    // Use this for initialization
    protected override void Awake()
    {
        base.Awake();
        // Clearing the reply here stops a later wait on _ackLogin from passing on an old value.
        _ackLogin = null;
    }

    void Start()
    {
        inputField.text = PlayerPrefs.GetString("account");
        passwordField.text = PlayerPrefs.GetString("password");
        ShowServerList(false);

        btnLogin.onClick.AddListener(() =>
            {
                if (inputField.text.Equals("") || passwordField.text.Equals(""))
                {
                    tip.text = "用户名和密码不能为空!";
                    return;
                }
                // A fresh HTTP login runs when there is no usable reply or the typed account or
                // password differs from the saved ones; for example, saved "a" and typed "b" runs
                // FirstLogin. Otherwise the existing reply is reused and only the socket login
                // runs.
                if (ack == null
                  || ack.code == 0
                    || ack.name == null
                   || !inputField.text.Equals(PlayerPrefs.GetString("account"))
                   || !passwordField.text.Equals(PlayerPrefs.GetString("password"))
                   )
                {
                    StartCoroutine(FirstLogin(inputField.text, passwordField.text));
                }
                else
                {
                    StartCoroutine(Login());
                }
            }
        );

        dropdownServers.onValueChanged.AddListener((int v) =>
        {
            // Setting the dropdown value in SelectServer(int) also lands here and copies that
            // server's ip and port into ack.
            SelectServer(serverList[v]);
        }
        );

        // The server list is looked up by account name, so it is only requested when an account
        // was saved.
        if (!string.IsNullOrEmpty(inputField.text))
        {
            StartCoroutine(GetSelectServer(inputField.text));
        }
        // The guest login starts whether or not the list request above has finished.
        StartCoroutine(AutoLogin());
    }

    public  void OnEnable()
    {
        if (CacheMgr.Instance!=null){
            // Both handlers are needed by the login waits and by the switch to the game UI;
            // OnDisable removes them again.
            CacheMgr.Instance.loginCache.onLogin += OnLogin;
			CacheMgr.Instance.loginCache.onEnterGame += this.OnEnterGame;
        }
        
    }
    public void OnDisable(){
        if (CacheMgr.Instance!=null){
            CacheMgr.Instance.loginCache.onLogin -= OnLogin;
            CacheMgr.Instance.loginCache.onEnterGame -= this.OnEnterGame;
        }
    }

    /// <summary>
    /// The uName argument is not sent and is only kept as the nickname. A failed request shows the
    /// start button again. Unlike GetServer, the reply code is not checked.
    /// </summary>
    IEnumerator GetSDKServer(string uid, string uName, string token)
    {
        yield return new WaitUntil(() => Engine.Instance != null);
        // The placeholders fill out of order: {3} is the uid, {4} the token, {1} the channel and
        // {2} the os.
        string url = string.Format("{0}/tiny/login?channelUname={3}&os={2}&ch={1}&token={4}", Engine.Instance.serverAddress, Engine.Instance.channel_id, os, uid, token);
        UnityWebRequest reqLogin = UnityWebRequest.Get(url);
        yield return reqLogin.SendWebRequest();
        if (!reqLogin.isHttpError && !reqLogin.isNetworkError)
        {
            Debug.Log("login ok " + reqLogin.downloadHandler.text);
            ack = JsonUtility.FromJson<Engine.loginAck>(reqLogin.downloadHandler.text);
            tip.text = "";
            gameServerId = ack.id;
            nickName = uName;

            PlayerPrefs.SetString("account", uid);
            PlayerPrefs.SetString("password", token);
        }
        else
        {
            Debug.LogError(reqLogin.error);
            btnStartGame.gameObject.SetActive(true);
        }
        reqLogin.Dispose();
    }

    IEnumerator GetServer(string account, string password)
    {
        yield return new WaitUntil(() => Engine.Instance != null);
        // The account and password are URL-escaped before being placed at {3} and {4}.
        string url = string.Format("{0}/official/login?channelUname={3}&os={2}&ch={1}&pwd={4}", Engine.Instance.serverAddress, Engine.Instance.channel_id, os, System.Uri.EscapeDataString(account), System.Uri.EscapeDataString(password));
        UnityWebRequest reqLogin = UnityWebRequest.Get(url);
        yield return reqLogin.SendWebRequest();
        if (!reqLogin.isHttpError && !reqLogin.isNetworkError)
        {
            Debug.Log("login ok " + reqLogin.downloadHandler.text);
            ack = JsonUtility.FromJson<Engine.loginAck>(reqLogin.downloadHandler.text);
            // Only code 1 stores the account and selects the server. Any other code is shown as a
            // tip text.
            if (ack.code == 1)
            {
                tip.text = "";
                gameServerId = ack.id;
                nickName = ack.inputName;

                PlayerPrefs.SetString("account", account);
                PlayerPrefs.SetString("password", password);

                // Moves the dropdown to the server the login reply chose, if the list is already
                // loaded.
                SelectServer(ack.id);
            }
            else
            {
                UIPanelMessageBox.OpenMsg("提示", Data.GetTipString(ack.code));
            }
        }
        else
        {
            Debug.LogError(reqLogin.error);
        }
        reqLogin.Dispose();
    }

    /// <summary>
    /// Only sets ack, and AutoLogin checks the result. On a failed request ack keeps its earlier
    /// value, so the caller's null test catches only the case where no reply existed before.
    /// </summary>
    IEnumerator GetServerWithGuid(string guid, string password)
    {
        yield return new WaitUntil(() => Engine.Instance != null);
        string url = string.Format("{0}/official/login?channelUname={3}&os={2}&ch={1}&pwd={4}", Engine.Instance.serverAddress, Engine.Instance.channel_id, os, guid, password);
        Debug.Log(url);
        UnityWebRequest reqLogin = UnityWebRequest.Get(url);
        yield return reqLogin.SendWebRequest();
        if (!reqLogin.isHttpError && !reqLogin.isNetworkError)
        {
            Debug.Log("===========login ok " + reqLogin.downloadHandler.text);
            ack = JsonUtility.FromJson<Engine.loginAck>(reqLogin.downloadHandler.text);
        }
        else
        {
            Debug.LogError(reqLogin.error);
        }
        reqLogin.Dispose();
    }

    IEnumerator GetSelectServer(string account)
    {
        yield return new WaitUntil(() => Engine.Instance != null);
        string url = string.Format("{0}/serverAction/list?username={3}&os={2}&ch={1}", Engine.Instance.serverAddress, Engine.Instance.channel_id, os, System.Uri.EscapeDataString(account));
        Debug.Log(url);
        UnityWebRequest reqLogin = UnityWebRequest.Get(url);
        yield return reqLogin.SendWebRequest();
        if (!reqLogin.isHttpError && !reqLogin.isNetworkError)
        {
            string raw = reqLogin.downloadHandler.text;
            Debug.Log("serverAction ok " + raw);
            // The list is parsed as an array with fastJSON, while single replies use JsonUtility.
            serverList = fastJSON.JSON.ToObject<Engine.serverAck[]>(raw);
            ShowServerList(true);
            // Preselects the server of a login that finished before the list arrived.
            if (ack != null)
            {
                SelectServer(ack.id);
            }
        }
        else
        {
            Debug.LogError(reqLogin.error);
        }
        reqLogin.Dispose();
    }

	/// <summary>
	/// Set by OnLogin and cleared before each SendLogin, so the WaitUntil that follows waits for
	/// the new reply.
	/// </summary>
	protobuf.AckLogin _ackLogin;

	void OnLogin(protobuf.AckLogin ack){
		_ackLogin = ack;
	}

	IEnumerator AutoLogin(){
        // The panel stays invisible and lets clicks through during the guest attempt; it is shown
        // again only if the server refuses the guest.
        gameObject.GetComponent<CanvasGroup>().blocksRaycasts = false;
        gameObject.GetComponent<CanvasGroup>().alpha = 0;

        string guid = PlayerPrefs.GetString("guid");
        if (guid.Equals("")){
            // The guid is created once and saved, so later launches log in as the same guest.
            guid = System.Guid.NewGuid().ToString();
            PlayerPrefs.SetString("guid", guid);
        }
        string password = "y";

		// Yielding the nested coroutine runs it to the end before ack is checked.
		yield return GetServerWithGuid(guid, password);
        if (ack == null)
        {
            // Confirming the dialog starts the whole guest login again.
            UIPanelMessageBox.OpenMsg("提示", Data.GetTipString(table_tips.CAN_NOT_CONNECT_TOSERVER2), UIPanelMessageBox.Mode.Ok, (v) => { StartCoroutine(AutoLogin()); });
            yield break;
        }
        if (ack.code != 1)
		{
            // A refused guest may log in with an account: the panel is shown again for it.
            gameObject.GetComponent<CanvasGroup>().blocksRaycasts = true;
            gameObject.GetComponent<CanvasGroup>().alpha = 1;
            UIPanelMessageBox.OpenMsg("提示", Data.GetTipString(ack.code), UIPanelMessageBox.Mode.Ok, (v) => { StartCoroutine(AutoLogin()); });
			yield break;
		}
		tip.text = "";
		gameServerId = ack.id;
		nickName = ack.inputName;
		PlayerPrefs.SetString("guid", guid);
		PlayerPrefs.SetString("guid_password", password);

        // The connect callback clears this flag, and the WaitUntil below polls it each frame.
        bool connecting = true;
        bool connectResult = false;

        Client.Instance.ResetStateForLogin();
        Client.Instance.BeginConnect(ack.ip, ack.port, (bool v) =>
        {
            connecting = false;
            connectResult = v;
        });

        yield return new WaitUntil(() => !connecting);

        if (!connectResult)
        {
            UIPanelMessageBox.OpenMsg("提示", Data.GetTipString(table_tips.CAN_NOT_CONNECT_TOSERVER2), UIPanelMessageBox.Mode.Ok, (v) => { StartCoroutine(AutoLogin()); });
            yield break;
        }

        Debug.Log("connect succeed");

        // The request combines the HTTP reply's session and account fields with the chosen
        // gameServerId.
        ReqLogin req = new ReqLogin();
        req.sessionKey = ack.sessionKey;
        req.userName = ack.username;
        req.channel = Engine.Instance.channel_id;
        req.gId = gameServerId;
        req.accId = ack.accId;



        Debug.Log("++++++++++++ack.userName = " + ack.username
        + " nickName= " + nickName);
        username = ack.username;

        ThinkingAnalytics.ThinkingAnalyticsAPI.Login(username, "");

        req.nickName = nickName;
        _ackLogin = null;
        CacheMgr.Instance.loginCache.SendLogin(req);

        // Resumes only once OnLogin has stored a reply, which needs the OnEnable subscription.
        yield return new WaitUntil(() => _ackLogin != null);
        Debug.Log("ackLogin.status " + _ackLogin.status);
		// Here code 0 is the only value that continues, while the HTTP step continues only on code
		// 1.
		if (_ackLogin.code != 0)
		{
            UIPanelMessageBox.OpenMsg("提示", Data.GetTipString(_ackLogin.code), UIPanelMessageBox.Mode.Ok, (v) => { StartCoroutine(AutoLogin()); });
			yield break;
		}
		// Leaving this screen happens later, in OnEnterGame.
		Debug.Log("login succeed");
    }

    /// <summary>
    /// The socket login runs only after the HTTP login has succeeded with code 1.
    /// </summary>
    IEnumerator FirstLogin(string account, string password){
        yield return GetServer(account, password);
        if (ack != null && ack.code == 1)
            yield return StartCoroutine(Login());
    }

	/// <summary>
	/// Repeats AutoLogin's connect and request steps using the current ack. On failure the retry
	/// dialog starts AutoLogin, not this method.
	/// </summary>
	IEnumerator Login()
	{
        bool connecting = true;
        bool connectResult = false;
        Client.Instance.ResetStateForLogin();
        Client.Instance.BeginConnect(ack.ip, ack.port, (bool v) =>
        {
            connecting = false;
            connectResult = v;
        });

        yield return new WaitUntil(() => !connecting);

        if (!connectResult)
        {
            UIPanelMessageBox.OpenMsg("提示", Data.GetTipString(table_tips.CAN_NOT_CONNECT_TOSERVER2), UIPanelMessageBox.Mode.Ok, (v) => { StartCoroutine(AutoLogin()); });
            yield break;
        }

        Debug.Log("connect succeed");

        ReqLogin req = new ReqLogin();
        req.sessionKey = ack.sessionKey;
        req.userName = ack.username;
        req.channel = Engine.Instance.channel_id;
        req.gId = gameServerId;
        req.accId = ack.accId;

		Debug.Log("accId" + ack.accId);
        Debug.Log("gId" + req.gId);
		Debug.Log("++++++++++++ack.userName = " + ack.username +" nickName= " + nickName);
        username = ack.username;
        ThinkingAnalytics.ThinkingAnalyticsAPI.Login(username, "");
        req.nickName = nickName;
        _ackLogin = null;
        CacheMgr.Instance.loginCache.SendLogin(req);

        yield return new WaitUntil(() => _ackLogin != null);
        Debug.Log("ackLogin.status " + _ackLogin.status);
        if (_ackLogin.code != 0)
        {
            UIPanelMessageBox.OpenMsg("提示", Data.GetTipString(_ackLogin.code), UIPanelMessageBox.Mode.Ok, (v) => { StartCoroutine(AutoLogin()); });
            yield break;
        }
        Debug.Log("login succeed");
    }

	private void OnEnterGame(AckEnterGame ack)
	{
		Debug.Log(ColorStr.Blue("OnEnterGame "+ack));
		LoginUI.Close();
		UI.Open();
	}

	/// <summary>
	/// Serializes any object to indented JSON with fastJSON extensions turned on.
	/// </summary>
	public static string ToStringWithfastJSON (object data)
	{
        JSONParameters parameters = new JSONParameters();
        parameters.UseExtensions = true;
		return JSON.ToNiceJSON(data, parameters);
	}

	//显示隐藏服务器列表
	private void ShowServerList(bool show)
	{
		// Hides the dropdown when false; when true, serverList must already be filled.
		dropdownServers.gameObject.SetActive(show);
		if (show)
		{
			dropdownServers.ClearOptions();
			List<string> options = new List<string>();
			foreach (Engine.serverAck ack in serverList)
			{
                var name = ack.name;
                // Statuses 0, 1 and 2 add the new, busy and maintenance labels; any other status
                // leaves the plain name.
                if (ack.status == 0)
                {
                    name += " [新服]";
                }
                else if (ack.status == 1)
                {
                    name += " [火爆]";
                } else if (ack.status == 2)
                {
                    name += " [维护]";
                }
				options.Add(name);
			}
			dropdownServers.AddOptions(options);
		}
	}

	/// <summary>
	/// Finds the list index with the given id and selects it; if there is no list or no match,
	/// nothing changes.
	/// </summary>
	private void SelectServer(int id)
	{
		if (serverList != null)
		{
			for (int i = 0; i < serverList.Length; i++)
			{
				if (serverList[i].id == id)
				{
					// The Unity Dropdown raises onValueChanged when its value changes, which runs
					// SelectServer(serverAck).
					dropdownServers.value = i;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Writes the server's address into the shared reply, and Login then connects to it. The reply
	/// must already exist.
	/// </summary>
	private void SelectServer(Engine.serverAck ack)
	{
        gameServerId = ack.id;
        this.ack.ip = ack.ip;
        this.ack.port = ack.port;
	}
}
