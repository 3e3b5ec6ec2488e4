/*
 * Sends chat messages and forwards each AckChat from the server to onChatAck, keeping no chat
 * history.
 */
using PBProtocol;
using PBChat;
using System;

public class ChatCache
{
    public Action<AckChat> onChatAck;
    public ChatCache()
    {
        RegistNetMessage();
    }

    public void RegistNetMessage()
    {
        Client.RegistCallback<AckChat>(PBProtocol.PBProtocol.AckChat, (AckChat v) =>
        {
            onChatAck?.Invoke(v);
        });
    }

    /// <summary>
    /// channel and msg go into the request unchanged.
    /// </summary>
    public void SendChat(int channel, string msg)
    {
        ReqChat req = new ReqChat();
        req.content = msg;
        req.channel = channel;
        Client.Instance.SendMessage<ReqChat>(PBProtocol.PBProtocol.ReqChat, req);
    }
}
