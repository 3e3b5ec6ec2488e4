/*
 * Shows the fish collection panel. It has four category grids for item qualities 0 to 3, a total
 * progress bar, and a detail view with a 3D model and effects for an owned fish. Start fills the
 * panel through Reflesh, which calls RefleshCategory per category and RefleshItem per fish,
 * accumulating totals in fields. Clicking an entry passes its table row, tag and view to
 * OnFishItemClick as an object array. The main UI is hidden while the panel is open and shown
 * again when the panel is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Eel.UGUI;
using protobuf;
using DG.Tweening;

public class CollectUI : UIPanelSingletonBase<CollectUI>
{
    private UICollectUIView view;

    private float time = 0;

    /// <summary>
    /// Running totals that RefleshCategory adds to, starting from zero. totalOwnFish counts only
    /// fish whose tag state is 2, while totalFish counts every listed fish; e.g. categories of 10,
    /// 8, 6 and 4 fish with 3 in state 2 show 3/28.
    /// </summary>
    int totalOwnFish = 0;
    int totalFish = 0;

    protected override void Awake()
    {
        view = gameObject.GetComponent<UICollectUIView>();
        view.closebuttonClickedCallback = OnClose;
        // Closing the detail view only hides it; the model and effects under it stay until the
        // next fish click clears them.
        view.detailClosebuttonClickedCallback = _ => 
        {
            UI.Instance.au.Play();
            view.detail_image.gameObject.SetActive(false);
        };
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Restores the main UI that Start hid, so it reappears however the panel is destroyed.
        UI.Instance.SetActive(true);
    }

    void OnClose(GameObject go)
    {
        UI.Instance.au.Play();

        Close();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Builds the grids before hiding the main UI; ReSize then keeps the list invisible until
        // the end of this frame.
        Reflesh();

        StartCoroutine(ReSize());
        view.detail_image.gameObject.SetActive(false);

        UI.Instance.SetActive(false);
    }

    /// <summary>
    /// Sets the list's CanvasGroup alpha to 0 and back to 1 after WaitForEndOfFrame, so entries
    /// created this frame are not seen before the end of the frame. The content object must carry a
    /// CanvasGroup, or GetComponent returns null here.
    /// </summary>
    IEnumerator ReSize()
    {

        view.scrollview2_viewport_content_verticallayoutgroup.GetComponent<CanvasGroup>().alpha = 0;
        yield return new WaitForEndOfFrame();

        view.scrollview2_viewport_content_verticallayoutgroup.GetComponent<CanvasGroup>().alpha = 1;
    }

    /// <summary>
    /// Category views are paired with qualities 0 to 3 in order; each call adds to the running
    /// totals before the total bar is set.
    /// </summary>
    void Reflesh()
    {
        RefleshCategory(view.scrollview2_viewport_content_categoryitem_uicategoryitemview, 0);
        RefleshCategory(view.scrollview2_viewport_content_categoryitem2_uicategoryitemview, 1);
        RefleshCategory(view.scrollview2_viewport_content_categoryitem3_uicategoryitemview, 2);
        RefleshCategory(view.scrollview2_viewport_content_categoryitem4_uicategoryitemview, 3);

        // Multiplying by 1.0f makes this float division: 3/28 gives about 0.107, where integer
        // division would give 0.
        view.total_slider_slider.value = totalOwnFish * 1.0f / totalFish;
        view.total_slider_value_text.text = totalOwnFish + "/" + totalFish;
    }

    void RefleshCategory(UICategoryItemView categoryItemView, int quality)
    {
        int ownFish = 0;
        int ownSanGuangFish = 0;
        List<table_item> table_itemList = Data.GetItemByQualityAndType(quality, (int)table_item.EItemType.Fish);
        // Walks backward so that RemoveAt does not shift entries not yet visited. It drops fish
        // whose twinkle field is nonzero; RefleshItem shows such a variant through its base fish
        // when the tag state is 2.
        for(int i=table_itemList.Count-1;i>=0;i--)
        {
            table_fish fish = Data.GetFish(table_itemList[i].sub_id);
            if (fish.twinkle != 0)
            {
                table_itemList.RemoveAt(i);
            }
        }

        for (int i = 0; i < table_itemList.Count; i++)
        {
            UIFishItemView fishItemView = null;
            // Reuses existing grid children and clones child 0 as a template for extra entries, so
            // each grid needs at least one child. Children beyond the list count are left as they
            // are.
            if (i < categoryItemView.content_gridlayoutgroup.transform.childCount)
            {
                fishItemView = categoryItemView.content_gridlayoutgroup.transform.GetChild(i).GetComponent<UIFishItemView>();
            }
            else
            {
                fishItemView = GameObject.Instantiate(categoryItemView.content_gridlayoutgroup.transform.GetChild(0).gameObject, categoryItemView.content_gridlayoutgroup.transform).GetComponent<UIFishItemView>();
            }

            FishTagInfo fishTag = CacheMgr.Instance.bagCache.GetaFishTag(table_itemList[i].id);

            // A non-null tag counts the fish as owned, whatever its state.
            if (fishTag != null)
            {
                ownFish++;
            }

            if (fishTag != null && fishTag.state == 2)
            {
                ownSanGuangFish++;
            }

            RefleshItem(fishItemView, table_itemList[i], fishTag, i);
        }

        // The category bar counts every owned fish, unlike the total bar, which counts only
        // state-2 fish.
        categoryItemView.slider_slider.value = ownFish * 1.0f / table_itemList.Count;
        categoryItemView.slider_value_text.text = ownFish + "/" + table_itemList.Count;

        totalOwnFish += ownSanGuangFish;
        totalFish += table_itemList.Count;
    }

    /// <summary>
    /// When the tag state is 2, the row is swapped for the item named by the fish's fish_twinkle
    /// id, so the name and icon come from that item. The click handler receives the swapped row
    /// too.
    /// </summary>
    void RefleshItem(UIFishItemView itemView, table_item table_item,FishTagInfo fishTag, int i)
    {
        if (fishTag != null && fishTag.state == 2)
        {
            table_item = Data.GetItem(Data.GetFish(table_item.sub_id).fish_twinkle);
        }

        itemView.name_text.text = table_item.name;

        itemView.sanguang_image.gameObject.SetActive(fishTag != null && fishTag.state == 2);

        itemView.icon_image.sprite = ResourceMgr.LoadUI<Sprite>(table_item.icon);

        // Reads red_dot.Value, so an owned tag needs a red_dot value here.
        itemView.redpos_image.gameObject.SetActive(fishTag != null && fishTag.red_dot.Value != 0);

        // Unowned fish are drawn black at alpha 55/255 (about 0.22), with grey names; owned ones
        // use white icons and black names.
        itemView.icon_image.color = fishTag == null ? new Color(0,0,0,55.0f/255):Color.white;
        itemView.name_text.color = fishTag == null ? new Color(0.65f, 0.658f, 0.662f, 1) : new Color(0, 0, 0, 1);

        // The array order (row, tag, view) must match the casts in OnFishItemClick.
        UIInterfaceScript.AddClickEventTrigger(itemView.gameObject, OnFishItemClick, new object[] { table_item, fishTag, itemView });
        view.detail_image.gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows the detail view for an owned fish, replacing any model and effects from the previous
    /// click. For an unowned fish it shows tip 3001 and leaves the view unchanged.
    /// </summary>
    void OnFishItemClick(object obj)
    {
        UI.Instance.au.Play();

        object[] param = (object[])obj;

        table_item table_item = (table_item)param[0];
        FishTagInfo fishTag = (FishTagInfo)param[1];
        UIFishItemView fishItem = (UIFishItemView)param[2];

        table_fish table_fish = Data.GetFish(table_item.sub_id);

        if (fishTag == null)
        {
            PanelTip.OpenTip(Data.GetTipString(3001));
            return;
        }

        //清空之前创建的鱼
        for (int i = view.detail_image.transform.Find("Camera/Pos").childCount - 1; i >= 0; i--)
        {
            // DestroyImmediate removes the child at once and lowers childCount; iterating downward
            // keeps the remaining indices valid.
            GameObject.DestroyImmediate(view.detail_image.transform.Find("Camera/Pos").GetChild(i).gameObject);
        }
        for (int i = view.detail_image.transform.Find("Eff").childCount - 1; i >= 0; i--)
        {
            GameObject.DestroyImmediate(view.detail_image.transform.Find("Eff").GetChild(i).gameObject);
        }

        view.detail_text_text.text = table_item.name;

        view.detail_image.gameObject.SetActive(true);

        // The model is placed under Camera/Pos with position, scale and rotation from the fish
        // table, each of which needs at least three entries.
        GameObject modelGo = GameObject.Instantiate(ResourceMgr.LoadRes<GameObject>(table_fish.model), view.detail_image.transform.Find("Camera/Pos"));


        modelGo.transform.localPosition = new Vector3(table_fish.resultui_pos[0], table_fish.resultui_pos[1], table_fish.resultui_pos[2]);
        modelGo.transform.localScale = new Vector3(table_fish.resultui_scale[0], table_fish.resultui_scale[1], table_fish.resultui_scale[2]);
        modelGo.transform.localEulerAngles = new Vector3(table_fish.resultui_rot[0], table_fish.resultui_rot[1], table_fish.resultui_rot[2]);
        int UILayer = LayerMask.NameToLayer("UI");
        // Applied recursively so that every child of the model, not just its root, uses the UI
        // layer.
        SetGameObjectLayer(modelGo, UILayer);


        Fish fish = modelGo.GetComponent<Fish>();
        if (fish != null)
        {
            // Disabling the Fish component stops its Update-style callbacks on this display copy.
            fish.enabled = false;
        }


        // The twinkle check comes first regardless of quality. Otherwise qualities 0, 1 and 2 pick
        // their own effect pair, and any other quality falls to the violet pair.
        if (table_fish.twinkle != 0)
        {
            GameObject goEff = GameObject.Instantiate(ResourceMgr.LoadRes<GameObject>("Effects/Fx_ShanGuangYu"), view.detail_image.transform.Find("Eff"));
            goEff.transform.localPosition = Vector3.zero;
            GameObject goEff2 = GameObject.Instantiate(ResourceMgr.LoadRes<GameObject>("Effects/Fx_ShanGuangYu_ChuXian"), view.detail_image.transform.Find("Eff"));
            goEff2.transform.localPosition = Vector3.zero;
        }
        else if (table_item.quality == 0)
        {
           GameObject goEff =  GameObject.Instantiate(ResourceMgr.LoadRes<GameObject>("Effects/FX_UI_ChangZhu_white"), view.detail_image.transform.Find("Eff"));
            goEff.transform.localPosition = Vector3.zero;
            GameObject goEff2 = GameObject.Instantiate(ResourceMgr.LoadRes<GameObject>("Effects/FX_UI_DiaoYu_white"), view.detail_image.transform.Find("Eff"));
            goEff2.transform.localPosition = Vector3.zero;
        }
        else if (table_item.quality == 1)
        {
            GameObject goEff = GameObject.Instantiate(ResourceMgr.LoadRes<GameObject>("Effects/FX_UI_ChangZhu_Green"), view.detail_image.transform.Find("Eff"));
            goEff.transform.localPosition = Vector3.zero;
            GameObject goEff2 = GameObject.Instantiate(ResourceMgr.LoadRes<GameObject>("Effects/FX_UI_DiaoYu_Green"), view.detail_image.transform.Find("Eff"));
            goEff2.transform.localPosition = Vector3.zero;
        }
        else if (table_item.quality == 2)//blue
        {
            GameObject goEff = GameObject.Instantiate(ResourceMgr.LoadRes<GameObject>("Effects/FX_UI_ChangZhu_blue"), view.detail_image.transform.Find("Eff"));
            goEff.transform.localPosition = Vector3.zero;
            GameObject goEff2 = GameObject.Instantiate(ResourceMgr.LoadRes<GameObject>("Effects/FX_UI_DiaoYu_blue"), view.detail_image.transform.Find("Eff"));
            goEff2.transform.localPosition = Vector3.zero;
        }
        else
        {
            GameObject goEff = GameObject.Instantiate(ResourceMgr.LoadRes<GameObject>("Effects/FX_UI_ChangZhu_Violet"), view.detail_image.transform.Find("Eff"));
            goEff.transform.localPosition = Vector3.zero;
            GameObject goEff2 = GameObject.Instantiate(ResourceMgr.LoadRes<GameObject>("Effects/FX_UI_DiaoYu_Violet"), view.detail_image.transform.Find("Eff"));
            goEff2.transform.localPosition = Vector3.zero;
        }

        // The count is converted with + "" and null strings fall back to empty, so missing time or
        // place shows blank text.
        view.detail_scrollview_viewport_content_v1_text.text = fishTag.count + ""; //""抓获次数
        view.detail_scrollview_viewport_content_v2_text.text = fishTag.time ?? "";//"时间日期
        view.detail_scrollview_viewport_content_v3_text.text = table_fish.mass + "";//"质量
        view.detail_scrollview_viewport_content_v4_text.text = fishTag.place ?? "";//"鱼的位置

        // The server is notified only while the red dot is visible; hiding it first means a second
        // click does not send the request again.
        if (fishItem.redpos_image.gameObject.activeSelf)
        {
            fishItem.redpos_image.gameObject.SetActive(false);

            CacheMgr.Instance.bagCache.SendDetailFishTag(fishTag.config_id);
        }
    }

    ///
    /// 设置游戏物体的层级
    ///
    public static void SetGameObjectLayer(GameObject go, int layer)
    {
        if (go == null)
        {
            return;
        }
        go.layer = layer;
        for (int i = 0; i < go.transform.childCount; i++)
        {
            SetGameObjectLayer(go.transform.GetChild(i).gameObject, layer);
        }
    }

    #region 

    /// <summary>
    /// Records an open_interface event with "3" through ThinkingDataHelper, then opens the panel
    /// from the UI/CollectUI resource path; new hides the base class Open.
    /// </summary>
    public static new CollectUI Open()
    {
        ThinkingDataHelper.open_interface("3");
        return Open("UI/CollectUI");
    }



    #endregion
}
