/*
 * Shows a repair prompt that offers two ways to restore the equipped rod: pay gold or watch a
 * rewarded ad. Open(tip, cost) gets the panel and stores the tip and cost. Start copies them into
 * the view and marks the price red when gold is short. OnSpend checks gold again, then asks the
 * player object to repair and closes. A successful ad sends a rod repair, logs the result and
 * closes. Update passes the ad cooldown and the loading flag to the button every frame.
 */
using DG.Tweening;
using Eel.UGUI;
using UnityEngine;
using UnityEngine.UI;

public class SpendUI : UIPanelSingletonBase<SpendUI>
{
    private string tip;

    private int cost;
    
    Eel.UGUI.UISpendUIView view;
    [SerializeField] public UIButtonAd btnAdRepair;
    public Text textAdRepairNum;
    /// <summary>
    /// Set when an ad is requested and cleared by the loading callback; Update hands it to the
    /// button.
    /// </summary>
    bool isAdLoading = false;
    protected override void Awake()
    {
        view = this.gameObject.GetComponent<UISpendUIView>();
        view.bgClosebuttonClickedCallback = OnClose;
        view.bgSpendbuttonClickedCallback = OnSpend;

    }

    void Start()
    {
        view.bg_text_text.text = tip;
        view.bg_spendbutton_num_text.text = "" + this.cost;
        
        // 按钮点击 展示激励视频
        btnAdRepair.btnClick.onClick.AddListener(() =>
        {
            isAdLoading = true;
            AdManager.Instance.ShowExpressRewardAd((int)AdManager.AdShowType.修复鱼竿,(bool loading) => { isAdLoading = false;}, v =>
            {
                if (v)
                {
                    // 钓竿修复
                    CacheMgr.Instance.bagCache.SendRodRepair(CacheMgr.Instance.player.playerInfo.useRod.Value, 1);
                    ThinkingDataHelper.use_advertisement("4" ,"成功");
                    Close();
                    PanelTip.OpenTip("耐久度+" + Data.constant.ad_repair_rod_num);
                
                }
                else
                {
                    ThinkingDataHelper.use_advertisement("4" ,"失败");
                }
            });
        });
        
        
        // 刷新修复数量
        textAdRepairNum.text = "+" + Data.constant.ad_repair_rod_num.ToString();
        
        // 扣费
        int? gold = CacheMgr.Instance.player.playerInfo.gold;
        // A null gold value makes this lifted comparison false, so the price stays uncoloured.
        if (gold < cost)
        {
            view.bg_spendbutton_num_text.color = Color.red;
        }
    }

    void Update()
    {
        // 广告处理 
        btnAdRepair.UpdateState(CacheMgr.Instance.player.playerInfo.ad_repair_rod_cd,isAdLoading);
    }

    
    #region 按钮响应

    private void OnSpend(GameObject obj)
    {
        int? gold = CacheMgr.Instance.player.playerInfo.gold;
        if (gold < cost)
        {
            PanelTip.OpenTip("金币不足");
            return;
        }
        CacheMgr.Instance.player.SendRepairRod();
        
        Close();
    }

    private void OnClose(GameObject obj)
    {
        Close();
    }

    #endregion

    public static SpendUI Open()
    {
        return Open("UI/SpendUI");
    }
    
    /// <summary>
    /// Tip and cost are set after Open returns, and only Start reads them, so they reach the view
    /// only if Start has not yet run on this instance.
    /// </summary>
    public static void Open(string tip,int cost)
    {
        var ui = Open();
        ui.gameObject.SetActive(true);
        ui.tip = tip;
        ui.cost = cost;
    }
}
