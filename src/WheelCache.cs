/*
 * Caches the wheel replies from the server, storing each of the three acks in its field and
 * forwarding it to its event. isWheelUIOpening is set when a wheel items request is sent and
 * cleared when AckWheelItems arrives, so it marks a request in flight. GetResultIndex reads the
 * stored items and result, so it needs an AckWheelItems first.
 */
using PBProtocol;
using protobuf;
using System;
using UnityEngine;

public class WheelCache
{
    public Action<AckWheelInfo> onWheelInfo;
    public bool isWheelUIOpening = false;
    public Action<AckWheelItems> onWheelItems;
    public Action<AckWheelResult> onWheelResult;
    public AckWheelInfo ackWheelInfo;
    public AckWheelItems ackWheelItems;
    public AckWheelResult ackWheelResult;
    /// <summary>
    /// Progress saved by ReStorePreWheelProgress; it stays 0 until that is first called with wheel
    /// info present.
    /// </summary>
    public int preWheelProgress;
    public WheelCache()
    {
        RegistNetMessage();
    }

    public void RegistNetMessage()
    {

        Client.RegistCallback<AckWheelInfo>((PBProtocol.PBProtocol.AckWheelInfo), (AckWheelInfo info) =>
        {
            UnityEngine.Debug.Log(ColorStr.Magenta("On Receive AckWheelInfo op_state=" + info.op_state
                    + " progress=" + info.progress));
            ackWheelInfo = info;
            onWheelInfo?.Invoke(info);
        });

        Client.RegistCallback<AckWheelItems>((PBProtocol.PBProtocol.AckWheelItems), (AckWheelItems info) =>
        {
            UnityEngine.Debug.Log(ColorStr.Magenta("On Receive AckWheelItems code=" + info.code + "result=" + info.result
                + " config_id=" + info.items));
            ackWheelItems = info;
            isWheelUIOpening = false;
            onWheelItems?.Invoke(info);
        });
        Client.RegistCallback<AckWheelResult>((PBProtocol.PBProtocol.AckWheelResult), (AckWheelResult info) =>
        {
            UnityEngine.Debug.Log(ColorStr.Magenta("On Receive AckWheelResult code=" + info.code));
            ackWheelResult = info;
            onWheelResult?.Invoke(info);
        });
    }

    public void SendWheelResult()
    {
        UnityEngine.Debug.Log(ColorStr.Magenta("On Send WheelResult"));
        ReqWheelResult req = new ReqWheelResult();
        Client.Instance.SendMessage(PBProtocol.PBProtocol.ReqWheelResult, req);
    }

    public void SendWheelItems(int type)
    {
        UnityEngine.Debug.Log(ColorStr.Magenta("On Send WheelItems " + type));
        isWheelUIOpening = true;
        ReqWheelItems req = new ReqWheelItems();
        req.type = type;
        Client.Instance.SendMessage(PBProtocol.PBProtocol.ReqWheelItems, req);
    }

    /// <summary>
    /// Returns the 1-based position of the result id among the items, or 0 if absent; items with
    /// ids 7, 3, 9 and result 3 give 2.
    /// </summary>
    public int GetResultIndex()
    {
        for(int i = 0; i < ackWheelItems.items.Count; i++)
        {
            if (ackWheelItems.items[i].id == ackWheelItems.result)
            {
                return i + 1;
            }
        }
        return 0;
    }

    /// <summary>
    /// Snapshots the current progress so later AckWheelInfo progress can be compared with it. It
    /// does nothing before the first AckWheelInfo.
    /// </summary>
    public void ReStorePreWheelProgress()
    {
        if(ackWheelInfo != null)
        {
            preWheelProgress = ackWheelInfo.progress;
        }
    }
}
