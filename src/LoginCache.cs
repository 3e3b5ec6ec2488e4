/*
 * Keeps the login handshake state for the session. The constructor registers network callbacks
 * with Client, and each handler stores the latest server reply in a public field and then raises
 * the matching event so other code can react. SendLogin must run before SendRelogin, because the
 * relogin request copies its credentials from the saved login request. Tip messages are shown
 * directly in a message box instead of going through an event.
 */
using PBProtocol;
using protobuf;
using System;

public class LoginCache 
{
    public AckLogin ackLogin;
    public AckEnterGame ackEnterGame;

    public Action<AckLogin> onLogin;
    public Action<AckEnterGame> onEnterGame;
    public Action<AckReLogin> onRelogin;
    public Action<AckDisconnect> onDisconnect;
    public Action<AckReddot> onReddot;

    /// <summary>
    /// Last request passed to SendLogin and read by SendRelogin. It is never cleared, so a relogin
    /// reuses the credentials of the most recent login.
    /// </summary>
    private ReqLogin _data;

    public AckReddot reddot;

    public LoginCache()
    {
        RegistNetMessage();
    }

    public void RegistNetMessage()
    {
        Client.RegistCallback<AckLogin>((PBProtocol.PBProtocol.AckLogin), LoginHandle);
        Client.RegistCallback<AckEnterGame>((PBProtocol.PBProtocol.AckEnterGame), EnterGameHandle);
        Client.RegistCallback<AckReLogin>((PBProtocol.PBProtocol.AckReLogin), Relogin);
        Client.RegistCallback<AckDisconnect>((PBProtocol.PBProtocol.AckDisconnect),
                                                                   (ack) => { onDisconnect?.Invoke(ack); });
        Client.RegistCallback<AckReddot>((PBProtocol.PBProtocol.AckReddot), 
                                                                   (ack) => {
                                                                       UnityEngine.Debug.Log(ColorStr.White("PBProtocol.PBProtocol.AckReddot" + ack.ui_id + " " + ack.state));
                                                                       reddot = ack;
                                                                       onReddot?.Invoke(ack);
                                                                   });
        Client.RegistCallback<AckTips>((PBProtocol.PBProtocol.AckTips), (ack) =>
        {
            UnityEngine.Debug.Log(ColorStr.Black("PBProtocol.PBProtocol.AckTips" + ack.tips_id + " " + ack.tips_content));
            // Text sent by the server wins. Otherwise the tip id is resolved through the local tip
            // table, which needs tips_id to be set or Value throws.
            if(ack.tips_contentSpecified == true)
            {
                UIPanelMessageBox.OpenMsg("提示", ack.tips_content);
            }
            else
            {
                UIPanelMessageBox.OpenMsg("提示", Data.GetTipString(ack.tips_id.Value));
            }
        });
    }

	public void SendLogin(ReqLogin data)
    {
        this._data = data;
        Client.Instance.SendMessage(PBProtocol.PBProtocol.ReqLogin, data, false, true);
    }

    public void SendRelogin()
    {
        ReqReLogin req = new ReqReLogin();
        req.userName = _data.userName;
        req.sessionKey = _data.sessionKey;
        // Tells the server the last sequence number this client received, alongside the saved
        // identity fields.
        req.recvSequenceNo = Client.Instance.receivedServerSequenceNo;
        req.channel = _data.channel;
        req.accId = _data.accId;
        req.gId = _data.gId;
        Client.Instance.SendMessage(PBProtocol.PBProtocol.ReqReLogin, req, false, true);
    }

    private void LoginHandle(AckLogin data)
    {
        ackLogin = data;
        // Listeners run before the server time is synced below.
        onLogin?.Invoke(ackLogin);
        UnityEngine.Debug.Log("data.time_stamp = " + data.time_stamp);
        TimeManager.Instance.UpdateServerTime(data.time_stamp, UnityEngine.Time.realtimeSinceStartup);
    }

    private void EnterGameHandle(AckEnterGame data)
    {
        ackEnterGame = data;
        onEnterGame?.Invoke(ackEnterGame);
    }

    private void Relogin(AckReLogin ackReLogin)
    {
        onRelogin?.Invoke(ackReLogin);
    }
}
