/*
 * Debug chat panel. The send button passes the input text to the chat cache on channel 1, and the
 * dropdown copies its selected option's text into the input. The messages in each chat
 * acknowledgement are written to the log.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using protobuf;
public class UIPanelGM : UIPanelSingletonBase<UIPanelGM>
{
    public InputField input;
    public Button btnSend;
    public Dropdown dropdownChannel;
    public static UIPanelGM Open()
    {
        return Open("ui/gm");
    }
    void Start()
    {
        btnSend.onClick.AddListener(()=> {
            CacheMgr.Instance.chatCache.SendChat (1, input.text);
        });
        CacheMgr.Instance.chatCache.onChatAck += new Action<PBChat.AckChat>(ChatAck);
        input.text = dropdownChannel.options[dropdownChannel.value].text;
        dropdownChannel.onValueChanged.AddListener((v)=> {
            input.text = dropdownChannel.options[dropdownChannel.value].text;
        });
    }

    protected override void OnDestroy()
    {
        // Removes the handler added in Start; delegate equality lets a fresh Action on the same
        // method match it.
        CacheMgr.Instance.chatCache.onChatAck -= new Action<PBChat.AckChat>(ChatAck);
        base.OnDestroy();
    }
    void ChatAck(PBChat.AckChat ack)
    {
        foreach (var item in ack.chats) {
            Debug.Log(item.content);           
        }
    }
}
