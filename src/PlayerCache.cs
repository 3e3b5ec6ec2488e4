/*
 * Holds the player's profile from the server and keeps its ad cooldowns counting down locally. The
 * initial profile replaces playerInfo, and later updates are applied onto it between before and
 * after events. The equipment properties resolve the equipped rod, line and float ids through the
 * bag cache. Update, called through IDataUpdater, ticks the cooldowns each frame.
 */
using System;
using System.Linq;
using UnityEngine;
using PBProtocol;
using protobuf;

public class PlayerCache : IDataUpdater
{
    public PBPlayerInfo playerInfo;
    public Action<PBPlayerInfo> onInitPlayerInfo;
    public Action<PBPlayerInfo,PBPlayerInfo> onBeforeUpdatePlayerInfo;
    public Action<PBPlayerInfo, PBPlayerInfo> onAfterUpdatePlayerInfo;

    public Action<AckRodRepair> onRodRepairAck;

    /// <summary>
    /// Needs playerInfo from AckInitPlayerInfo and a set useRod, since reading before that throws.
    /// </summary>
    public RodItemInfo rodItem { get { return CacheMgr.Instance.bagCache.GetRod(playerInfo.useRod.Value); } }
    public LineItemInfo lineItem { get { return CacheMgr.Instance.bagCache.GetLine(playerInfo.useLine.Value); } }
    public FloatItemInfo floatItem { get { return CacheMgr.Instance.bagCache.GetFloat(playerInfo.useFloat.Value); } }
    public PlayerCache()
    {
        RegistNetMessage();
    }

    public void RegistNetMessage()
    {
        Client.RegistCallback<AckInitPlayerInfo>((PBProtocol.PBProtocol.AckInitPlayerInfo), (AckInitPlayerInfo ack) => 
        {
            UnityEngine.Debug.Log(ColorStr.Magenta("AckInitPlayerInfo" + ack.playinfo.gold + " " + ack.playinfo.useRod + " " + ack.playinfo.useLine + " " + ack.playinfo.useFloat));
            this.playerInfo = ack.playinfo;
            onInitPlayerInfo?.Invoke(this.playerInfo);
        });
        Client.RegistCallback<AckUpdatePlayerInfo>((PBProtocol.PBProtocol.AckUpdatePlayerInfo), (AckUpdatePlayerInfo ack) =>
        {
            // Before-listeners get the stored profile in its pre-update state together with the
            // incoming data. After-listeners receive the same stored instance once
            // Utils.IncUpdateData has run on it.
            onBeforeUpdatePlayerInfo?.Invoke(this.playerInfo,ack.playinfo);
            Utils.IncUpdateData(this.playerInfo, ack.playinfo);
            onAfterUpdatePlayerInfo?.Invoke(this.playerInfo, ack.playinfo);
        });

        Client.RegistCallback<AckRodRepair>((PBProtocol.PBProtocol.AckRodRepair),
                                                                (ack) =>
                                                                {
                                                                    onRodRepairAck?.Invoke(ack);
                                                                });
    }

    public void SendRepairRod()
    {
        ReqRodRepair req = new ReqRodRepair();
        req.id = CacheMgr.Instance.player.playerInfo.useRod.Value;
        Client.Instance.SendMessage(PBProtocol.PBProtocol.ReqRodRepair, req);
    }

    /// <summary>
    /// Subtracts unscaled frame time and clamps at zero, leaving null untouched; for example 0.5
    /// with a 0.8 second frame gives 0, not -0.3.
    /// </summary>
    static float? UpdateData(float? v)
    {
        if (v != null)
        {
            v -= Time.unscaledDeltaTime;
            v = Mathf.Max(v.Value, 0);
            return v ;
        }
        return v;
    }

    public void Update()
    {
        if (playerInfo != null)
        {
            playerInfo.ad_refresh_scene_cd = UpdateData(playerInfo.ad_refresh_scene_cd);
            playerInfo.ad_refresh_task_cd = UpdateData(playerInfo.ad_refresh_task_cd);
            playerInfo.ad_refresh_wheel_cd = UpdateData(playerInfo.ad_refresh_wheel_cd);
            playerInfo.ad_repair_rod_cd = UpdateData(playerInfo.ad_repair_rod_cd);
        }
    }

}
