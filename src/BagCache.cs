/*
 * Keeps the client-side copy of the player's bag, split into four lists by item kind (rods, lines,
 * floats, props), plus a parallel set of four lists for items in use, and keeps them current from
 * server pushes. The constructor registers every network handler, so the lists start filling as
 * soon as the instance exists; CacheMgr owns the instance, and Instance reads it from there.
 * Update messages merge into the lists in place, delete messages remove entries by id, and the
 * getters search the lists one entry at a time. The Send methods fire requests whose replies are
 * forwarded to the public Action fields, and the fish tag list is stored whole before its
 * listeners run.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using PBProtocol;
using protobuf;

public class BagCache
{
    /// <summary>
    /// OnItemLevelUp, OnItemChangeSkin, OnSellItem and OnFishTagList are invoked with the raw reply
    /// by the handlers in RegistNetMessage; when no listener is attached, the ?.Invoke calls do
    /// nothing.
    /// </summary>
    public Action<AckItemLevelUp> OnItemLevelUp;
    public Action<AckItemChangeSkin> OnItemChangeSkin;
    public Action<AckSellItem> OnSellItem;
    public Action<AckRodRepair> OnRodRepair;
    public Action<AckFishTagList> OnFishTagList;
    /// <summary>
    /// Set by SendItemChangeSkin to the id of the last item a skin change was requested for;
    /// nothing in this class clears it when the reply arrives.
    /// </summary>
    public int last_change_skin_item_id;//最近
    /// <summary>
    /// Reads through CacheMgr on every access, so after CacheMgr.Reset it returns whatever bagCache
    /// the new manager holds.
    /// </summary>
    public static BagCache Instance { get { return CacheMgr.Instance.bagCache; } }
    /// <summary>
    /// Each list holds the message objects received from the server, and later updates overwrite
    /// their fields in place.
    /// </summary>
    public List<RodItemInfo> rods = new List<RodItemInfo>();
    public List<LineItemInfo> lines = new List<LineItemInfo>();
    public List<FloatItemInfo> floats = new List<FloatItemInfo>();
    public List<PropItemInfo> props = new List<PropItemInfo>();

    /// <summary>
    /// In-use items, maintained by AckUpdateUsed and AckDelUsedItem the same way the bag lists are
    /// maintained by their own messages, with no link between the two sets here.
    /// </summary>
    public List<RodItemInfo> usedrods = new List<RodItemInfo>();
    public List<LineItemInfo> usedlines = new List<LineItemInfo>();
    public List<FloatItemInfo> usedfloats = new List<FloatItemInfo>();
    public List<PropItemInfo> usedprops = new List<PropItemInfo>();

    /// <summary>
    /// Last fish tag list received; each AckFishTagList replaces it as a whole, and GetaFishTag
    /// searches it.
    /// </summary>
    public AckFishTagList ackFishTagList = new AckFishTagList();


    /// <summary>
    /// Building an instance calls RegistCallback for every message again, so handlers exist as soon
    /// as the object does.
    /// </summary>
    public BagCache()
    {
        RegistNetMessage();
    }

    /// <summary>
    /// 注册消息
    /// </summary>
    public void RegistNetMessage()
    {
        // Bag update: merges each incoming item into the matching list instead of replacing the
        // list, so entries missing from the message stay cached; only the delete handler removes
        // them.
        Client.RegistCallback<AckUpdateBag>(PBProtocol.PBProtocol.AckUpdateBag, (AckUpdateBag info) =>
        {
            Debug.Log(ColorStr.Yellow("PBProtocol.PBProtocol.AckUpdate"+ info.props.Count + " " + info.rods.Count + " " + info.lines.Count + " " + info.floats.Count + " "));
            // For each incoming prop, every cached prop with the same id gets its config_id and
            // count overwritten; if none matched, the incoming object itself is appended. Example:
            // cached ids {5} and incoming {5, 7} leave {5, 7}, with 5 updated in place and 7
            // added. Because 5 is updated in place, anyone holding a reference to that entry sees
            // the new count.
            for (int i = 0; i < info.props.Count; i++)
            { 
                bool bAdd = false;
                for (int j = 0; j < props.Count; j++)
                {
                    if (props[j].id == info.props[i].id)
                    {
                        props[j].config_id = info.props[i].config_id;
                        props[j].count = info.props[i].count;
                        bAdd = true;
                    }
                }
                if (!bAdd)
                {
                    props.Add(info.props[i]);
                }
            }
            // Floats merge the same way but copy config_id, level and skin_index instead of count.
            for (int i = 0; i < info.floats.Count; i++)
            {
                bool bAdd = false;
                for (int j = 0; j < floats.Count; j++)
                {
                    if (floats[j].id == info.floats[i].id)
                    {
                        floats[j].config_id = info.floats[i].config_id;
                        floats[j].level = info.floats[i].level;
                        floats[j].skin_index = info.floats[i].skin_index;
                        bAdd = true;
                    }
                }
                if (!bAdd)
                {
                    floats.Add(info.floats[i]);
                }
            }
            // Lines copy the same three fields as floats.
            for (int i = 0; i < info.lines.Count; i++)
            {
                bool bAdd = false;
                for (int j = 0; j < lines.Count; j++)
                {
                    if (lines[j].id == info.lines[i].id)
                    {
                        lines[j].config_id = info.lines[i].config_id;
                        lines[j].level = info.lines[i].level;
                        lines[j].skin_index = info.lines[i].skin_index;
                        bAdd = true;
                    }
                }
                if (!bAdd)
                {
                    lines.Add(info.lines[i]);
                }
            }
            // Rods also copy durability on top of the float and line fields.
            for (int i = 0; i < info.rods.Count; i++)
            {
                bool bAdd = false;
                for (int j = 0; j < rods.Count; j++)
                {
                    if (rods[j].id == info.rods[i].id)
                    {
                        rods[j].config_id = info.rods[i].config_id;
                        rods[j].level = info.rods[i].level;
                        rods[j].skin_index = info.rods[i].skin_index;
                        rods[j].durability = info.rods[i].durability;
                        bAdd = true;
                    }
                }
                if (!bAdd)
                {
                    rods.Add(info.rods[i]);
                }
            }
        });

        // Bag delete: each id in itemIds is looked up in all four lists, since the message does
        // not say which kind it is; ids found nowhere are ignored.
        Client.RegistCallback<AckDelBagItem>(PBProtocol.PBProtocol.AckDelBagItem, (AckDelBagItem info) =>
        {
            Debug.Log(ColorStr.Yellow("PBProtocol.PBProtocol.AckDelBagItem"));
            foreach (int v in info.itemIds)
            {
                // The break stops after the first match, so at most one entry per list is removed
                // for each id, and no indexing continues after RemoveAt has shifted the list.
                for (int i = 0; i < rods.Count; i++)
                {
                    if (rods[i].id == v)
                    {
                        rods.RemoveAt(i);
                        break;
                    }
                }
                for (int i = 0; i < lines.Count; i++)
                {
                    if (lines[i].id == v)
                    {
                        lines.RemoveAt(i);
                        break;
                    }
                }
                for (int i = 0; i < floats.Count; i++)
                {
                    if (floats[i].id == v)
                    {
                        floats.RemoveAt(i);
                        break;
                    }
                }
                for (int i = 0; i < props.Count; i++)
                {
                    if (props[i].id == v)
                    {
                        props.RemoveAt(i);
                        break;
                    }
                }
            }
        });


        // Used-item update with the same merge rules as the bag update, applied to the four used
        // lists: props copy config_id and count, floats and lines copy level and skin_index, and
        // rods also copy durability.
        Client.RegistCallback<AckUpdateUsed>(PBProtocol.PBProtocol.AckUpdateUsed, (AckUpdateUsed info) =>
        {
            Debug.Log(ColorStr.Yellow("PBProtocol.PBProtocol.AckUpdateUsed" + info.props.Count + " " + info.rods.Count + " " + info.lines.Count + " " + info.floats.Count + " "));
            for (int i = 0; i < info.props.Count; i++)
            { 
                bool bAdd = false;
                for (int j = 0; j < usedprops.Count; j++)
                {
                    if (usedprops[j].id == info.props[i].id)
                    {
                        usedprops[j].config_id = info.props[i].config_id;
                        usedprops[j].count = info.props[i].count;
                        bAdd = true;
                    }
                }
                if (!bAdd)
                {
                    usedprops.Add(info.props[i]);
                }
            }
            for (int i = 0; i < info.floats.Count; i++)
            {
                bool bAdd = false;
                for (int j = 0; j < usedfloats.Count; j++)
                {
                    if (usedfloats[j].id == info.floats[i].id)
                    {
                        usedfloats[j].config_id = info.floats[i].config_id;
                        usedfloats[j].level = info.floats[i].level;
                        usedfloats[j].skin_index = info.floats[i].skin_index;
                        bAdd = true;
                    }
                }
                if (!bAdd)
                {
                    usedfloats.Add(info.floats[i]);
                }
            }
            for (int i = 0; i < info.lines.Count; i++)
            {
                bool bAdd = false;
                for (int j = 0; j < usedlines.Count; j++)
                {
                    if (usedlines[j].id == info.lines[i].id)
                    {
                        usedlines[j].config_id = info.lines[i].config_id;
                        usedlines[j].level = info.lines[i].level;
                        usedlines[j].skin_index = info.lines[i].skin_index;
                        bAdd = true;
                    }
                }
                if (!bAdd)
                {
                    usedlines.Add(info.lines[i]);
                }
            }
            for (int i = 0; i < info.rods.Count; i++)
            {
                bool bAdd = false;
                for (int j = 0; j < usedrods.Count; j++)
                {
                    if (usedrods[j].id == info.rods[i].id)
                    {
                        usedrods[j].config_id = info.rods[i].config_id;
                        usedrods[j].level = info.rods[i].level;
                        usedrods[j].skin_index = info.rods[i].skin_index;
                        usedrods[j].durability = info.rods[i].durability;
                        bAdd = true;
                    }
                }
                if (!bAdd)
                {
                    usedrods.Add(info.rods[i]);
                }
            }
        });

        // Reuses the AckDelBagItem message type under the AckDelUsedItem id, removing at most one
        // matching entry per used list for each id, as the bag delete does.
        Client.RegistCallback<AckDelBagItem>(PBProtocol.PBProtocol.AckDelUsedItem, (AckDelBagItem info) =>
        {
            Debug.Log(ColorStr.Yellow("PBProtocol.PBProtocol.AckDelUsedItem"));
            foreach (int v in info.itemIds)
            {
                for (int i = 0; i < usedrods.Count; i++)
                {
                    if (usedrods[i].id == v)
                    {
                        usedrods.RemoveAt(i);
                        break;
                    }
                }
                for (int i = 0; i < usedlines.Count; i++)
                {
                    if (usedlines[i].id == v)
                    {
                        usedlines.RemoveAt(i);
                        break;
                    }
                }
                for (int i = 0; i < usedfloats.Count; i++)
                {
                    if (usedfloats[i].id == v)
                    {
                        usedfloats.RemoveAt(i);
                        break;
                    }
                }
                for (int i = 0; i < usedprops.Count; i++)
                {
                    if (usedprops[i].id == v)
                    {
                        usedprops.RemoveAt(i);
                        break;
                    }
                }
            }
        });





        // The remaining handlers change no item lists; they only pass the reply on to the listener
        // fields.
        Client.RegistCallback<AckItemLevelUp>(PBProtocol.PBProtocol.AckItemLevelUp, (AckItemLevelUp info) => {
           OnItemLevelUp?.Invoke(info);
        });
        Client.RegistCallback<AckItemChangeSkin>(PBProtocol.PBProtocol.AckItemChangeSkin, (AckItemChangeSkin info) => {
            Debug.Log("PBProtocol.PBProtocol.AckItemChangeSkin");
            OnItemChangeSkin?.Invoke(info);
        });
        Client.RegistCallback<AckSellItem>(PBProtocol.PBProtocol.AckSellItem, (AckSellItem info) => {
            OnSellItem?.Invoke(info);
        });
        // The tag list is stored before listeners run, so a listener can already look tags up
        // through GetaFishTag.
        Client.RegistCallback<AckFishTagList>(PBProtocol.PBProtocol.AckFishTagList, (AckFishTagList info) => {
            Debug.Log(ColorStr.Magenta("PBProtocol.PBProtocol.AckFishTagList"));
            ackFishTagList = info;
            OnFishTagList?.Invoke(info);
        });
    }

    /// <summary>
    /// Returns the first bag rod with this id, or null when there is none, including when the id
    /// exists only in usedrods.
    /// </summary>
    public RodItemInfo GetRod(int id)
    {
        for (int i = 0; i < rods.Count; i++)
        {
            if (rods[i].id == id)
            {
                return rods[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Picks the list by the exact type of T, so GetItem&lt;LineItemInfo&gt;(3) searches only
    /// lines; any other T, including a derived type, matches no branch and gets null.
    /// </summary>
    public T GetItem<T>(int id)
        where T : class
    {
        if(typeof(T) == typeof(RodItemInfo))
        {
            foreach (var item in rods)
            {
                if (item.id == id)
                    return item as T;
            }
            return null;
        }else if(typeof(T) == typeof(LineItemInfo))
        {
            foreach (var item in lines)
            {
                if (item.id == id)
                    return item as T;
            }
            return null;
        }else if(typeof(T) == typeof(FloatItemInfo))
        {
            foreach (var item in floats)
            {
                if (item.id == id)
                    return item as T;
            }
            return null;
        }else if(typeof(T) == typeof(PropItemInfo))
        {
            foreach (var item in props)
            {
                if (item.id == id)
                    return item as T;
            }
            return null;
        }
        return null;
    }
    /// <summary>
    /// Same lookup as GetRod but over usedrods only; the bag and used sets are never searched
    /// together.
    /// </summary>
    public RodItemInfo GetUsedRod(int id)
    {
        for (int i = 0; i < usedrods.Count; i++)
        {
            if (usedrods[i].id == id)
            {
                return usedrods[i];
            }
        }
        return null;
    }

    public LineItemInfo GetLine(int id)
    {
        for (int i = 0; i < lines.Count; i++)
        {
            if (lines[i].id == id)
            {
                return lines[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Like the other used-list lookups, returns null when the id is present only in the bag list.
    /// </summary>
    public LineItemInfo GetUsedLine(int id)
    {
        for (int i = 0; i < usedlines.Count; i++)
        {
            if (usedlines[i].id == id)
            {
                return usedlines[i];
            }
        }
        return null;
    }
    public FloatItemInfo GetFloat(int id)
    {
        for (int i = 0; i < floats.Count; i++)
        {
            if (floats[i].id == id)
            {
                return floats[i];
            }
        }
        return null;
    }
    public FloatItemInfo GetUsedFloat(int id)
    {
        for (int i = 0; i < usedfloats.Count; i++)
        {
            if (usedfloats[i].id == id)
            {
                return usedfloats[i];
            }
        }
        return null;
    }
    public PropItemInfo GetProp(int id)
    {
        for (int i = 0; i < props.Count; i++)
        {
            if (props[i].id == id)
            {
                return props[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Matches on config_id rather than id; when several props share a config, the first in list
    /// order is returned.
    /// </summary>
    public PropItemInfo GetPropByConfigId(int id)
    {
        for (int i = 0; i < props.Count; i++)
        {
            if (props[i].config_id == id)
            {
                return props[i];
            }
        }
        return null;
    }

    public PropItemInfo GetUsedProp(int id)
    {
        for (int i = 0; i < usedprops.Count; i++)
        {
            if (usedprops[i].id == id)
            {
                return usedprops[i];
            }
        }
        return null;
    }


    /// <summary>
    /// Records the item id before sending. The reply reaches OnItemChangeSkin, and the cached lists
    /// in this class change only through the update and delete handlers.
    /// </summary>
    public void SendItemChangeSkin(int id,int skinId)
    {
        Debug.Log("SendItemChangeSkin" + id + " " + skinId);
        last_change_skin_item_id = id;
        ReqItemChangeSkin req = new ReqItemChangeSkin();
        req.id = id;
        req.skin_id = skinId;
        Client.Instance.SendMessage<ReqItemChangeSkin>(PBProtocol.PBProtocol.ReqItemChangeSkin, req, needLog:true);
    }
    /// <summary>
    /// Sends the request only; the reply goes to OnItemLevelUp, and no cached level is changed
    /// here.
    /// </summary>
    public void SendItemLevelUp(int id)
    {
        Debug.Log("SendItemLevelUp" + id);
        ReqItemLevelUp req = new ReqItemLevelUp();
        req.id = id;
        Client.Instance.SendMessage<ReqItemLevelUp>(PBProtocol.PBProtocol.ReqItemLevelUp, req, needLog: true);
    }
    /// <summary>
    /// The reply goes to OnSellItem; the sold item leaves the lists only through a delete message.
    /// </summary>
    public void SendSellItem(int id)
    {
        Debug.Log("SendSellItem" + id);
        ReqSellItem req = new ReqSellItem();
        req.id = id;
        Client.Instance.SendMessage<ReqSellItem>(PBProtocol.PBProtocol.ReqSellItem, req, needLog: true);
    }
    /// <summary>
    /// type is copied into the request as given.
    /// </summary>
    public void SendRodRepair(int id,int type)
    {
        Debug.Log("SendRodRepair" + id);
        ReqRodRepair req = new ReqRodRepair();
        req.id = id;
        req.type = type;
        Client.Instance.SendMessage<ReqRodRepair>(PBProtocol.PBProtocol.ReqRodRepair, req, needLog: true);
    }

    /// <summary>
    /// 发送 获取鱼图册信息 
    /// </summary>
    public void SendFishTagList()
    {
        // The reply replaces ackFishTagList through the AckFishTagList handler.
        Debug.Log(ColorStr.Magenta("SendFishTagList"));
        ReqFishTagList req = new ReqFishTagList();
        Client.Instance.SendMessage<ReqFishTagList>(PBProtocol.PBProtocol.ReqFishTagList, req, needLog: true);
    }
    /// <summary>
    /// Sends the tag's config_id; this class registers no handler for a reply to this request.
    /// </summary>
    public void SendDetailFishTag(int id)
    {
        Debug.Log(ColorStr.Magenta("SendDetailFishTag id=" + id));
        ReqDetailFishTag req = new ReqDetailFishTag();
        req.config_id = id;
        Client.Instance.SendMessage<ReqDetailFishTag>(PBProtocol.PBProtocol.ReqDetailFishTag, req, needLog: true);
    }
    /// <summary>
    /// Searches only the last received tag list and returns null when the config id is not in it.
    /// </summary>
    public FishTagInfo GetaFishTag(int configId)
    {
        foreach (var v in ackFishTagList.tags)
        {
            if(v.config_id == configId)
            {
                return v;
            }
        }
        return null;
    }
}
