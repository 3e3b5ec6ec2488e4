/*
 * Relays map, scene and fishing-fight traffic between the game and the server. The constructor
 * registers one callback per reply that forwards it to a public event, and the Send methods build
 * and send the matching requests. Only the fight result is also kept, in fightResult, which is
 * cleared when a new result is requested so it stays null until the reply arrives.
 */
using PBProtocol;
using protobuf;
using System;
using UnityEngine;

public class MapCache 
{
    public Action<AckAddFish> onAddFish;
    public Action<AckEnterDungeon> onEnterDungeon;
    public Action<AckRefreshScene> onRefreshScene;
    public Action<AckFightResult> onFightResult;
    public Action<AckFightDoResult> onFightDoResult;
    public Action<AckFightBreak> onFightRodBreak;

    public AckFightResult fightResult;
    public MapCache()
    {
        RegistNetMessage();
    }

    public void RegistNetMessage()
    {
        Client.RegistCallback<AckEnterDungeon>((PBProtocol.PBProtocol.AckEnterDungeon), (ack) => { onEnterDungeon?.Invoke(ack);});
        Client.RegistCallback<AckRefreshScene>((PBProtocol.PBProtocol.AckRefreshScene), (ack) => { onRefreshScene?.Invoke(ack);});
        Client.RegistCallback<AckFightResult>((PBProtocol.PBProtocol.AckFightResult), (ack) => 
        {
            fightResult = ack;
            onFightResult?.Invoke(ack);
        });
        Client.RegistCallback<AckFightDoResult>((PBProtocol.PBProtocol.AckFightDoResult), (ack) => { onFightDoResult?.Invoke(ack); });
        // The catch notification opens the result screen directly with the fish id and a fixed 0
        // argument, and no event is raised for it.
        Client.RegistCallback<AckNotifyFish>((PBProtocol.PBProtocol.AckNotifyFish), (ack) => { ResultUI.Open(ack.fish_id.Value, 0); });
        Client.RegistCallback<AckFightBreak>((PBProtocol.PBProtocol.AckFightBreak), (ack) => { onFightRodBreak?.Invoke(ack);});
        Client.RegistCallback<AckAddFish>((PBProtocol.PBProtocol.AckAddFish), (ack) => { onAddFish?.Invoke(ack); });
    }

    public void SendReqEnterDungeon()
    {
        Client.Instance.SendMessage(PBProtocol.PBProtocol.ReqEnterDungeon, new ReqEnterDungeon());
    }

    public void SendReqRefreshScene(int type)
    {
        Client.Instance.SendMessage(PBProtocol.PBProtocol.ReqRefreshScene, new ReqRefreshScene(){type=type});
    }
    

    public void SendReqFightResult(int fish_size,int type)
    {
        // Cleared before sending so code checking fightResult cannot read the previous fight's
        // outcome while this request is pending.
        fightResult = null;
        ReqFightResult req = new ReqFightResult();
        req.fish_size = fish_size;
        req.type = type;
        Client.Instance.SendMessage(PBProtocol.PBProtocol.ReqFightResult, req);
    }

    public void SendReqFightDoResult(int type)
    {
        ReqFightDoResult req = new ReqFightDoResult();
        req.type = type;
        Client.Instance.SendMessage(PBProtocol.PBProtocol.ReqFightDoResult, req);
    }
    public void SendReqFightBreak(int size)
    {
        ReqFightBreak req = new ReqFightBreak();
        req.fish_size = size;
        Client.Instance.SendMessage(PBProtocol.PBProtocol.ReqFightBreak, req);
    }
}
