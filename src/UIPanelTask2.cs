/*
 * Shows the cached task's per-item progress and a claim-reward button. Start subscribes to the
 * task cache events, and OnDestroy removes those subscriptions. A task update that changes
 * sold_num plays effects that fly from the result screen's sell button to the item, then counts
 * the item's sold number up. Every update ends in UpdateState, which switches the item and empty
 * views and adds the reward glow once the task is Finished. A reward reply either shows an error
 * tip or opens the reward panel and closes this one.
 */
using DG.Tweening;
using protobuf;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelTask2 : UIPanelSingletonBase<UIPanelTask2>
{
    public Button btnGetReward;
    public UIItem[] items;
    public GameObject itemRoot;
    public GameObject panelMan;
    public Text textReturnTime;
    public Image imageRewardDisabled;

    public AudioSource au;
 
    public static UIPanelTask2 Open()
    {
        return UIPanelSingletonBase<UIPanelTask2>.Open("ui/paneltask2");
    }

    // Use this for initialization
    void Start()
    {
        CacheMgr.Instance.taskCache.onGetTaskReward += OnGetTaskReward;
        CacheMgr.Instance.taskCache.onUpdateTaskState += OnUpdateTaskState;

        var task = CacheMgr.Instance.taskCache.task;
        if (task!=null && task.state!= (int)ETaskState.Empty)
        {
            // Assumes task_list has at least items.Length entries.
            for (int i = 0; i < items.Length; i++)
            {
                var item = items[i];
                item.Init(task.task_list[i].fish_id.Value, task.task_list[i].sold_num.Value, task.task_list[i].fish_num.Value, task.task_list[i].price.Value);
            }
        }

        btnGetReward.onClick.AddListener(() =>
        { 
            UI.Instance. au.Play ();
            // Reads the task captured when Start ran, not the current cache value; with no task
            // cached then, the click shows the tip.
            if (task == null || task.state == (int)ETaskState.Open)
            {
                PanelTip.OpenTip("您还没有完成所有的任务哦");
            }
            else
            {
                CacheMgr.Instance.taskCache.SendReqGetTaskReward();
            }

        });
        UpdateState();
    }

    /// <summary>
    /// index picks both the item slot and its effects. The item is re-initialised with tOld's
    /// fish_id, fish_num and price, so only the sold count animates.
    /// </summary>
    void OnUpdateTaskState(int index, PBTask tOld, PBTask tNew)
    {
        

        if (tOld.sold_num != tNew.sold_num)
        {
            var eff = Instantiate(ResourceMgr.LoadRes<GameObject>("Effects/Fx_RenWuYu_01"), ResultUI.Instance.view.bg_sellbutton_button.transform);
            eff.transform.localPosition = Vector3.zero;
            Destroy(eff, 2);
            eff = Instantiate(ResourceMgr.LoadRes<GameObject>("Effects/Fx_RenWuYu_03"), items[index].transform);
            eff.transform.localPosition = Vector3.zero;
            Destroy(eff, 2);
            eff = Instantiate(ResourceMgr.LoadRes<GameObject>("Effects/Fx_RenWuYu_02"), ResultUI.Instance.view.bg_sellbutton_button.transform);
            eff.transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, -0.01f);
            // The effect is parented to the sell button but moved in world space to the item,
            // offset by -0.001 on z.
            eff.transform.DOMove(items[index].transform.position + new Vector3(0, 0, -0.001f), 0.5f).onComplete = () =>
            {
                Destroy(eff);
                au.Play();
                ResultUI.Instance.view.value_slider_slider.GetComponent<AudioSource>().Play();
                // The setter stores each tweened value back into oldNum, so the getter and the
                // item display follow the tween.
                float oldNum = tOld.sold_num.Value;
                float newNum = tNew.sold_num.Value;
                DOTween.To(() => { return oldNum; }, (v) =>
                {
                    oldNum = v;
                    items[index].Init(tOld.fish_id.Value, oldNum, tOld.fish_num.Value, tOld.price.Value);
                }, newNum, 0.5f).onComplete += () =>
                {
                    UpdateState();
                };
            };
            return;
        }
        else
        {
            // With sold_num unchanged this tween runs from a value to itself, so it only delays
            // UpdateState by 0.5 seconds.
            float oldNum = tOld.sold_num.Value;
            float newNum = tNew.sold_num.Value;
            DOTween.To(() => { return oldNum; }, (v) =>
            {
                oldNum = v;
                items[index].Init(tOld.fish_id.Value, oldNum, tOld.fish_num.Value, tOld.price.Value);
            }, newNum, 0.5f).onComplete += UpdateState;

            return;
        }


    }

    protected override void OnDestroy()
    {
        CacheMgr.Instance.taskCache.onUpdateTaskState -= OnUpdateTaskState;
        CacheMgr.Instance.taskCache.onGetTaskReward -= OnGetTaskReward;
        CacheMgr.Instance.taskCache.onUpdateTaskState -= OnUpdateTaskState;
        base.OnDestroy();
    }


    void OnGetTaskReward(AckGetTaskReward ackGetTaskReward)
    {
        // 显示奖励
        if (ackGetTaskReward.code != 0)
        {
            UIPanelMessageBox.OpenMsg("提示", Data.GetTipString(ackGetTaskReward.code));
        }
        else
        {
            // Only the first reward is shown, so rewards must not be empty on success.
            UIPanelReward.Open().Init( ackGetTaskReward.rewards[0]);
            UIPanelTask2.Close();
        }
    }

    // 刷新UI 状态
    void UpdateState()
    {
        if (CacheMgr.Instance.taskCache.task == null)
        {
            return;
        }
        // itemRoot and panelMan are opposite states: item slots show for any non-Empty task, and
        // panelMan shows only for an Empty task.
        itemRoot.SetActive(CacheMgr.Instance.taskCache.task.state != (int)ETaskState.Empty);
        imageRewardDisabled.enabled = CacheMgr.Instance.taskCache.task.state != (int)ETaskState.Finished;
        panelMan.SetActive(CacheMgr.Instance.taskCache.task.state == (int)ETaskState.Empty);
        if (CacheMgr.Instance.taskCache.task.state == (int)ETaskState.Finished)
        {
            // The effect is named "eff" so repeated UpdateState calls on a finished task do not
            // stack copies.
            if (btnGetReward.transform.Find("eff") == null)
            {
                var eff = Instantiate(ResourceMgr.LoadRes<GameObject>("Effects/Fx_LiBaoLingQu"), btnGetReward.transform);
                eff.name = "eff";
                eff.transform.localPosition = Vector3.zero;
            }
        }


    }
    
    void Update()
    {
        int t = (int)CacheMgr.Instance.taskCache.left_return_time;
        // show time 
        textReturnTime.text = string.Format("{0:00}:{1:00}:{2:00}", t / 3600, (t % 3600) / 60, t % 60);
    }
}
