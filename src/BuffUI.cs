/*
 * Shows the player's active buffs over a blurred background, one row per buff, and refreshes about
 * once a second. Time left is the server's remain_second minus the seconds since BufferCache
 * received the list; buffs that reach zero are reported to the server and dropped from the cached
 * list. Rows reuse the grid's existing children, are cloned from a template when there are more
 * buffs than rows, and are hidden when there are fewer.
 */
using Eel.UGUI;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BuffUI : UIPanelSingletonBase<BuffUI>
{
    UIBuffUIView view;

    /// <summary>
    /// Seconds accumulated since the last refresh in Update.
    /// </summary>
    float time;

    public RawImage imageBG;

    protected override void Awake()
    {
        view = gameObject.GetComponent<UIBuffUIView>();
        view.closebuttonClickedCallback = OnClose;

        // Turns on the blur render-to-texture and shows its texture as the background; OnDestroy
        // turns it off again.
        SimpleBlurEffect.Instance.SetRenderToTexture(true);
        imageBG.texture = SimpleBlurEffect.Instance.renderToTex;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Checked because the blur instance may already be null when this panel is destroyed.
        if (SimpleBlurEffect.Instance != null)
        {
            SimpleBlurEffect.Instance.SetRenderToTexture(false);
        }
    }

    private void OnClose(GameObject go)
    {
        Close();
    }

    void Start()
    {
        Reflesh();
    }

    void Reflesh()
    {
        List<protobuf.PBBufferInfo> lists = CacheMgr.Instance.bufferCache.ackBuffers.buffers;
        // Walks backwards so that RemoveAt does not shift entries not yet visited; lists is the
        // same list object, so the drawing loop below sees the removals.
        for (int i = CacheMgr.Instance.bufferCache.ackBuffers.buffers.Count - 1; i >= 0; i--)
        {
            // Example: a remain_second of 30 received 12 seconds ago leaves 18; once 30 or more
            // seconds have passed, the buff is timed out.
            int elapsed = (int)(Time.timeSinceLevelLoad - CacheMgr.Instance.bufferCache.beginTime);
            if (CacheMgr.Instance.bufferCache.ackBuffers.buffers[i].remain_second.Value - elapsed <= 0){
                CacheMgr.Instance.bufferCache.SendBufferTimeout(CacheMgr.Instance.bufferCache.ackBuffers.buffers[i].id);
                CacheMgr.Instance.bufferCache.ackBuffers.buffers.RemoveAt(i);
            }
            
        }
        
        int row = 0;
        // Reuses existing grid children first, adding the view component where a child lacks it,
        // and instantiates a copy of the template row once the children run out.
        for (; row < lists.Count; row++)
        {
            UIBuffItemView itemView = null;
            if (row < view.scrollview_viewport_content_gridlayoutgroup.transform.childCount)
            {
                itemView = view.scrollview_viewport_content_gridlayoutgroup.transform.GetChild(row).GetComponent<UIBuffItemView>();
                if(itemView == null)
                {
                    itemView = view.scrollview_viewport_content_gridlayoutgroup.transform.GetChild(row).gameObject.AddComponent<UIBuffItemView>();                 
                    view.scrollview_viewport_content_buffitem_uibuffitemview = itemView;
                }
            } else
            {
                itemView = GameObject.Instantiate(view.scrollview_viewport_content_buffitem_uibuffitemview.gameObject, view.scrollview_viewport_content_gridlayoutgroup.transform).GetComponent<UIBuffItemView>();
            }
            RefleshItem(itemView, lists[row],row);
        }

        // Rows beyond the buff count are hidden by passing a null buff.
        for (; row < view.scrollview_viewport_content_gridlayoutgroup.transform.childCount; row++)
        {
            UIBuffItemView itemView = null;
            if (row < view.scrollview_viewport_content_gridlayoutgroup.transform.childCount)
            {
                itemView = view.scrollview_viewport_content_gridlayoutgroup.transform.GetChild(row).GetComponent<UIBuffItemView>();
                if (itemView == null)
                {
                    itemView = view.scrollview_viewport_content_gridlayoutgroup.transform.GetChild(row).gameObject.AddComponent<UIBuffItemView>();
                    view.scrollview_viewport_content_buffitem_uibuffitemview = itemView;
                }
            }
            else
            {
                itemView = GameObject.Instantiate(view.scrollview_viewport_content_buffitem_uibuffitemview.gameObject, view.scrollview_viewport_content_gridlayoutgroup.transform).GetComponent<UIBuffItemView>();
            }
            RefleshItem(itemView, null, 0);
        }
    }
    void RefleshItem(UIBuffItemView itemView, protobuf.PBBufferInfo pBBufferInfo,int i)
    {
        if(pBBufferInfo == null)
        {
            itemView.gameObject.SetActive(false);
            return;
        }
        itemView.gameObject.SetActive(true);

        // Name, icon and description all come from the wheel table entry keyed by the buff id.
        itemView.name_text.text = Data.GetWheel(pBBufferInfo.id).name_result;
        table_wheel config_wheel = Data.GetWheel(pBBufferInfo.id);
        itemView.icon_image.sprite = ResourceMgr.LoadUI<Sprite>(config_wheel.buff_image);
        // desc is a format string filled with one or two params; any other count leaves the row's
        // previous text in place.
        if (pBBufferInfo.@params.Count == 1)
        {
            itemView.desc_text.text = String.Format(config_wheel.desc, pBBufferInfo.@params[0]);
        }else if (pBBufferInfo.@params.Count == 2)
        {
            itemView.desc_text.text = String.Format(config_wheel.desc, pBBufferInfo.@params[0], pBBufferInfo.@params[1]);
        }
        int elapsed = (int)(Time.timeSinceLevelLoad - CacheMgr.Instance.bufferCache.beginTime);
        itemView.time_text.text = GetTime(pBBufferInfo.remain_second.Value - elapsed)+"";
        // Also hides a row whose time ran out after the removal pass in Reflesh.
        if (pBBufferInfo.remain_second - elapsed <= 0)
            itemView.gameObject.SetActive(false);
    }
    /// <summary>
    /// Formats seconds as h:m:ss, dropping the hour when it is zero and padding only the seconds:
    /// 3725 gives "1:2:05", and 65 gives "1:05".
    /// </summary>
    string GetTime(int second)
    {
        int h = second / 3600;
        int minute = second % 3600 /60;
        int s = second % 60;
        string msg = "";
        if(h > 0)
        {
            msg += h + ":";
        }
        msg += minute + ":";
        if(s >= 10)
        {
            msg += s;
        }else
        {
            msg += "0"+ s;
        }
        return msg;
    }

    public static new BuffUI Open()
    {
        return Open("UI/BuffUI");
    }

    protected void Update()
    {
        // Subtracting 1 instead of zeroing keeps the leftover fraction, so refreshes stay close to
        // one per second.
        time += Time.deltaTime;
        if (time >= 1)
        {
            time -= 1;
            Reflesh();
        }

    }


}
