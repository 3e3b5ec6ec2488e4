/*
 * Task panel for a set of item targets. Start calls SendOpenUI on the task cache, subscribes to
 * the task-update and reward events, wires the buttons, draws the cached task and uses a blurred
 * render texture as the background. OnUpdateTask switches between the item list and a countdown,
 * and Update refreshes the ad button and countdown text each frame. A reward acknowledgement
 * either shows an error or opens the reward panel and closes this one.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using protobuf;

public class UIPanelTask : UIPanelSingletonBase<UIPanelTask>
{
    public RawImage imageBG;
    public Button btnClose;
    public Text textTitle;//任务10鱼
    public UIButtonAd btnRefresh;//刷新一次任务
    public Button btnGetReward;//任务领取按钮
    public Image imageGetRewardDisable;//不能领取
    public Text textRate;//暗室时按此比例返还
    public UIItem[] items;
    public GameObject panel0;
    public GameObject panel1;//倒计时
    public Text textReturnTime;
    /// <summary>
    /// True from the ad request until the ad's loading callback fires, and passed to the refresh
    /// button's state every frame.
    /// </summary>
    bool isAdLoading;
    /// <summary>
    /// Cleared after the first OnUpdateTask, so the refresh effect plays only on later updates, not
    /// on the initial draw from Start.
    /// </summary>
    private bool firstStart = true;
    public static UIPanelTask Open()
    {
        ThinkingDataHelper.open_interface("1");
        return Open("ui/paneltask");
    }
    void Start()
    {
        CacheMgr.Instance.taskCache.SendOpenUI();
        CacheMgr.Instance.taskCache.onGetTaskReward += new Action<AckGetTaskReward>(OnGetTaskReward);
        CacheMgr.Instance.taskCache.onUpdateTask += new Action<AckUpdateTask>(OnUpdateTask);
        btnClose.onClick.AddListener(Close);
        btnRefresh.btnClick.onClick.AddListener(()=> {
            UIPanelSingletonBase<UI>.Instance.au.Play();
            isAdLoading = true;
            // After a successful ad the cache requests a task update with argument 1; a helper
            // call records the outcome either way.
            AdManager.Instance.ShowExpressRewardAd((int)AdManager.AdShowType.刷新任务, (loading)=> {
                isAdLoading = false;
            }, (v)=> {
                Debug.Log("ad play result " + v);
                if(v)
                {
                    CacheMgr.Instance.taskCache.SendReqUpdateTask(1);
                    ThinkingDataHelper.use_advertisement("3", "成功");
                }
                else
                {
                    ThinkingDataHelper.use_advertisement("3", "失败");
                }
            });
        });
        btnGetReward.onClick.AddListener(() => {
            UIPanelSingletonBase<UI>.Instance.au.Play();
            CacheMgr.Instance.taskCache.SendReqGetTaskReward();
        });
        var task = CacheMgr.Instance.taskCache.task;
        OnUpdateTask(task);
        SimpleBlurEffect.Instance.SetRenderToTexture(true);
        imageBG.texture = SimpleBlurEffect.Instance.renderToTex;
    }
    void OnUpdateTask(AckUpdateTask ackUpdateTask)
    {
        // The event argument is ignored and the cached task is read instead, which lets Start call
        // this method with the cached value.
        var ack = CacheMgr.Instance.taskCache.task;
        textRate.text = Data.constant.fish_man_sell_reward_rate + "倍回收哦！";
        // The disabled overlay covers the reward button unless the task state is Finished.
        imageGetRewardDisable.gameObject.SetActive(ack == null || ack.state != (int)ETaskState.Finished);
        if(ack == null || ack.state == (int)ETaskState.Empty)
        {
            //倒计时
            btnRefresh.btnClick.interactable = false;
            panel1.SetActive(true);
            panel0.SetActive(false);
        }
        else
        {
            btnRefresh.btnClick.interactable = true;
            panel1.SetActive(false);
            panel0.SetActive(true);

            // Each UIItem takes the entry at its own index, so task_list needs at least
            // items.Length entries.
            for(int i = 0; i < items.Length; ++i)
            {
                UIItem item = items[i];
                item.Init(ack.task_list[i].fish_id.Value, ack.task_list[i].sold_num.Value, ack.task_list[i].fish_num.Value,
                    ack.task_list[i].price.Value);
            }
            if (!firstStart) {
                GameObject ef = GameObject.Instantiate(ResourceMgr.LoadRes<GameObject>("Effects/FX_ChongZhiRenWu"),
                    items[0].transform.parent);
                ef.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(-2, -15);
                // The spawned effect removes itself after 2 seconds.
                Destroy(ef, 2.0f);
            }
            
        }
        firstStart = false;

    }

    protected override void OnDestroy()
    {
        CacheMgr.Instance.taskCache.onUpdateTask -= new Action<AckUpdateTask>(OnUpdateTask);
        // The null check lets teardown continue when the blur singleton is already gone.
        if (SimpleBlurEffect.Instance != null)
        {
            SimpleBlurEffect.Instance.SetRenderToTexture(false);
        }
        CacheMgr.Instance.taskCache.onGetTaskReward -= new Action<AckGetTaskReward>(OnGetTaskReward);
        base.OnDestroy();
    }

    void Update()
    {
        var playerInfo = CacheMgr.Instance.player.playerInfo;
        btnRefresh.UpdateState(playerInfo.ad_refresh_task_cd, playerInfo.ad_refresh_task_count, Data.constant.ad_fish_man_count, isAdLoading);
        // The ad refresh is enabled only while the task is Open, the cooldown has reached zero and
        // refreshes remain.
        btnRefresh.SetEnable(CacheMgr.Instance.taskCache.task != null && CacheMgr.Instance.taskCache.task.state == (int)ETaskState.Open && playerInfo.ad_refresh_task_cd <= 0 && playerInfo.ad_refresh_task_count > 0);
        int sec = (int)CacheMgr.Instance.taskCache.left_return_time;
        // Seconds are split into hours, minutes and seconds; 3725 shows as 01:02:05.
        textReturnTime.text = string.Format("{0:00}:{1:00}:{2:00}", sec / 3600, sec % 3600 / 60, sec % 60);
    }
    void OnGetTaskReward(AckGetTaskReward ackGetTaskReward)
    {
        // A nonzero code shows its tip text in a confirm-only message box and leaves the task
        // panel open.
        if (ackGetTaskReward.code != 0)
        {
            UIPanelMessageBox.OpenMsg("提示",Data.GetTipString(ackGetTaskReward.code),UIPanelMessageBox.Mode.Ok,null,null,null);
            return;
        }
        // On success only the first reward is shown, and then the task panel closes.
        UIPanelReward.Open().Init(ackGetTaskReward.rewards[0]);
        UIPanelTask.Close();
    }
}
