/*
 * Shows the result panel for a caught fish, sells the fish and then animates the wheel progress.
 * The static Open(fish_id, new_fish) gets the panel and calls Show, which picks the price (a task
 * multiplier, an optional rewarded-ad doubling, or the plain sell price) and builds the name,
 * model and quality effects. The sell button sends the fight result request. The answer arrives
 * through the map cache's onFightDoResult event in OnDoResult, which tweens the bar from
 * preWheelProgress to the current progress and then hands over to CheckCloseUI. Awake subscribes
 * to the cache events and turns on the blurred background, and OnDestroy undoes both.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using protobuf;
using Eel.UGUI;

public class ResultUI : UIPanelSingletonBase<ResultUI>
{
    public Eel.UGUI.UIResultUIView view;
    /// <summary>
    /// Table item id of the caught fish. fish_item and fish_data look it up on every access, so
    /// Show must set it before either is read.
    /// </summary>
    private int fish_id;            // 玩家当前钓的鱼
    /// <summary>
    /// Only the value 1 shows the new badge and sends the collection event; any other value hides
    /// the badge.
    /// </summary>
    private int new_fish;           // 是否新鱼
    public Image imageIcon;         // 出售图标
    public Image imageVideo;        // 出售视频
    public RawImage imageBG;          // 界面背景

    public UIButtonAd btnAd;

	public Text textRewardRate;	    // 倍率
	public Text textPrice;          // 奖励价格
    /// <summary>
    /// Set once the rewarded ad succeeds. After that the ad button click is ignored and OnSellBtn
    /// sends 2 instead of 0.
    /// </summary>
    bool videoDoubleSold = false;   // 视频按钮是否可用
    /// <summary>
    /// Displayed sell price. Show rebuilds it from the item's sell_price, and a successful ad
    /// multiplies it again.
    /// </summary>
    private int price;
    bool isAdLoading = false;       // 是个广告正在加载

    bool isQuitting = false;         // 是否正在退出游戏.
    /// <summary>
    /// True when Show offered the ad doubling for this fish. Update refreshes the ad button only
    /// while it is set.
    /// </summary>
    bool doubleSold = false;

    public static ResultUI Open()
    {
        return Open("ui/ResultUI");
    }

    /// <summary>
    /// Both properties query the tables again on each read and depend on fish_id; fish_data chains
    /// through fish_item.sub_id.
    /// </summary>
    private table_item fish_item { get { return Data.GetItem(fish_id); } }
    private table_fish fish_data { get { return Data.GetFish(fish_item.sub_id); } }

    protected override void Awake()
    {
        base.Awake();
        // The panel is hidden right after loading, and Show turns it on once the fish data is set.
        gameObject.SetActive(false);
        view = gameObject.GetComponent<UIResultUIView>();

        view.bgBgClosebuttonClickedCallback = OnCloseBtn;
        view.bgSellbuttonClickedCallback = OnSellBtn;

        var wheelAnimator = view.value_icon_button.GetComponent<Animator>();
        wheelAnimator.enabled = false;
        // The blurred scene is rendered into a texture that serves as the panel background;
        // OnDestroy switches this off again.
        SimpleBlurEffect.Instance.SetRenderToTexture(true);
        imageBG.texture = SimpleBlurEffect.Instance.renderToTex;
        // Subscriptions to cache events. OnDestroy removes both, even when the application is
        // quitting.
        CacheMgr.Instance.mapCache.onFightDoResult += OnDoResult;
        CacheMgr.Instance.wheelCache.onWheelInfo += OnWheelInfo;

         view.bg_sellbutton_mask_image.gameObject.SetActive(false);

        // Rewarded-ad button. isAdLoading is raised before the ad request and cleared by the
        // loading callback, and Update passes it to btnAd while the offer is active.
        btnAd.btnClick.onClick.AddListener(() =>
        {
            if (videoDoubleSold)
            {
                return;
            }
            
            isAdLoading = true;
            AdManager.Instance.ShowExpressRewardAd((int)AdManager.AdShowType.双倍奖励, (loading) =>
			{
				isAdLoading = false;
			}, (ok) =>			
			{
                if (ok)
                {

					videoDoubleSold = true;
					// Only the shown price changes here: a sell_price of 50 with
					// ad_sell_reward_rate 2 becomes 100. The sell request carries the choice as
					// mode 2.
					price *= Data.constant.ad_sell_reward_rate;
					textPrice.text = price.ToString();
					textPrice.color = Color.green;

                    ThinkingDataHelper.use_advertisement("0", "成功");
                }
                else
                {
                    ThinkingDataHelper.use_advertisement("0", "失败");
                }
			});
		});


        // Starts the bar at the progress recorded before this catch, so OnDoResult can animate
        // from there to the new value.
        RefleshWheelPreProgress();

        UIPanelTask2.Open();
    }
    void OnWheelBtn(GameObject obj)
    {
        // Ignores clicks until progress reaches wheel_uplimit. It then plays the first
        // DOTweenAnimation under this panel and opens WheelUI one second later.
        if(CacheMgr.Instance.wheelCache.ackWheelInfo.progress < Data.constant.wheel_uplimit)        
            return;
        var aniBtn = transform.GetComponentInChildren<DOTweenAnimation>();
        aniBtn.DOPlay();
        // Invoke finds the method by its name, so renaming WheelOpen would break this call without
        // a compile error.
        Invoke("WheelOpen",1);
    }
    void OnClickGetTaskReward()
    {
        if(CacheMgr.Instance.taskCache.task.state == (int)ETaskState.Finished)
        {
            var aniBtn = transform.GetComponentInChildren<DOTweenAnimation>();
            aniBtn.DOPlay();
        }
    }
    void WheelOpen()
    {
        WheelUI.Open();
    }
    void Update()
    {
        // Polled every frame, but only while the ad-double offer is active, passing the current
        // loading flag.
        if (doubleSold)
        {
			btnAd.UpdateState(0,isAdLoading);
		}
    }
    public void CloseUI()
    {
        UIPanelTask2.Close();
        UIPanelSingletonBase<ResultUI>.Close();
    }
    /// <summary>
    /// Handles the server's answer to the sell request.
    /// </summary>
    void OnDoResult(AckFightDoResult result)
    {
        // A non-zero code shows the tip text for that code, plays the panel animation and stops,
        // leaving the progress bar unchanged.
        if(result.code != 0)
        {
            UIPanelMessageBox.OpenMsg("提示", Data.GetTipString(result.code));
            var anibtn1 = transform.GetComponentInChildren<DOTweenAnimation>();
            anibtn1.DOPlay();
            return; 
        }
        // If the sale changed the wheel progress, the bar tweens over one second from its current
        // value, e.g. from 3/10 to 4/10 it moves 0.3 to 0.4. A sound plays, an effect appears for
        // two seconds, and CheckCloseUI runs after 0.7 seconds. Otherwise CheckCloseUI runs at
        // once.
        if (CacheMgr.Instance.wheelCache.ackWheelInfo.progress != CacheMgr.Instance.wheelCache.preWheelProgress)
        {
            view.value_value_text.text = CacheMgr.Instance.wheelCache.ackWheelInfo.progress + "/" + Data.constant.wheel_uplimit;
            // Multiplying by 1f forces float division; with integers 4/10 would give 0.
            var v = view.value_slider_slider.DOValue((CacheMgr.Instance.wheelCache.ackWheelInfo.progress * 1f) / Data.constant.wheel_uplimit, 1f);
            view.value_slider_slider.GetComponent<AudioSource>().Play();
            Transform effT = GameObject.Instantiate<GameObject>(ResourceMgr.LoadRes<GameObject>("Effects/Fx_JinDuTiao_ChongNeng"), this.view.back_rawimage.transform.parent).transform;
            effT.name = "temp";
            effT.transform.localPosition = Vector3.zero;
            GameObject.Destroy(effT.gameObject, 2);
            v.onComplete = () =>
            {
            };

            Invoke("CheckCloseUI",0.7f);
        }
        else
        {
            CheckCloseUI();
        }
    }

    void CheckCloseUI()
    {
        // Reuses the effect named eff under the slider if it already exists, so repeated calls
        // keep a single instance.
        Transform effT = view.value_slider_slider.transform.Find("eff");
        if(effT == null)
        {
            effT = GameObject.Instantiate<GameObject>(ResourceMgr.LoadRes<GameObject>("Effects/FX_JinDuTiao_ZhuanPan_02"), view.value_slider_slider.transform).transform;
            effT.name = "eff";
            effT.transform.localPosition = Vector3.zero;
        }
        // The effect is visible only when progress has reached wheel_uplimit.
        effT.gameObject.SetActive(CacheMgr.Instance.wheelCache.ackWheelInfo.progress >= Data.constant.wheel_uplimit);
        table_item fish_item = Data.GetItem(fish_id);
        table_fish fish_data = Data.GetFish(fish_item.sub_id);
        // Gold effect on the Canvas at (0, 47), removed after two seconds.
        GameObject effGo = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("UI/gold"), GameObject.Find("Canvas").transform);
        effGo.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 47);
        effGo.transform.localScale = Vector3.one;
        GameObject.Destroy(effGo, 2);
        // If the task is unfinished and the wheel is not full, only the panel animation plays.
        // Otherwise the wheel icon becomes clickable and gets its own eff effect, and the task
        // reward button is hooked to OnClickGetTaskReward.
        if (CacheMgr.Instance.taskCache.task.state != (int)ETaskState.Finished && CacheMgr.Instance.wheelCache.ackWheelInfo.progress < Data.constant.wheel_uplimit)
        {
            var anibtn = transform.GetComponentInChildren<DOTweenAnimation>();
            anibtn.DOPlay();
        }
        else
        {
            view.valueIconClickedCallback = OnWheelBtn;
            effT = GameObject.Instantiate<GameObject>(ResourceMgr.LoadRes<GameObject>("Effects/FX_ZhuanPan_Xiao"), view.value_icon_button.transform).transform;
            effT.name = "eff";
            effT.transform.localPosition = Vector3.zero;
            UIPanelTask2.Instance.btnGetReward.onClick.AddListener(OnClickGetTaskReward);
        }
        UI.Instance.GoldAni();
    }

    void OnApplicationQuit()
    {
        // OnDestroy reads this to skip the UI work during application shutdown.
        isQuitting = true;
    }
    protected override void OnDestroy()
    {
        CacheMgr.Instance.mapCache.onFightDoResult -= OnDoResult;
        CacheMgr.Instance.wheelCache.onWheelInfo -= OnWheelInfo;

        // When quitting, only the unsubscribes run; the blur reset, the wheel call and
        // base.OnDestroy are all skipped.
        if (isQuitting) {
            return;
        }

        if (SimpleBlurEffect.Instance != null)
        {
            SimpleBlurEffect.Instance.SetRenderToTexture(false);
        }
       
        // Closing the panel with a full wheel calls UI.Instance.OnWheelClick.
        if (CacheMgr.Instance.wheelCache.ackWheelInfo.progress >= Data.constant.wheel_uplimit)
        {
            UI.Instance.OnWheelClick();
        }
        base.OnDestroy();
    }
    void OnWheelInfo(AckWheelInfo obj)
    {
        RefleshWheelProgress();
    }
    void OnSellBtn(GameObject obj)
    {
        // autoUpdateGold is cleared before the request is sent.
        UI.Instance.autoUpdateGold = false;
        // 请求出售此鱼
        if (videoDoubleSold)
            CacheMgr.Instance.mapCache.SendReqFightDoResult(2);
        else
            CacheMgr.Instance.mapCache.SendReqFightDoResult(0);

        // Clearing the callback makes later clicks on the sell button do nothing for this panel.
        view.bgSellbuttonClickedCallback = null;
        view.bg_sellbutton_text_text.text = "已出售";
        view.bg_sellbutton_mask_image.gameObject.SetActive(true);
        view.bg_sellbutton_button.interactable = false;
        // The ad button is disabled as well.
        btnAd.SetEnable(false);
    }

    void OnCloseBtn(GameObject obj)
    {
        CloseUI();
    }
    /// <summary>
    /// Any value other than 0, 1 or 2, including 3, gets the default color.
    /// </summary>
    public static Color QualityColor(int quality) //鱼的品质 0白 1绿 2蓝 3紫
    {
        switch (quality)
        {
            case 2: return new Color(0.482f, 0.988f, 1);
            case 1: return new Color(0.435f, 1f, 0.725f);
            case 0: return new Color(0.87f, 0.933f, 1);
            default: return new Color(1, 0.372f, 0.992f);
        }
    }
    private void Show(int fish_id, int new_fish)
    {
        // The fields are set first because fish_item and fish_data read fish_id.
        this.fish_id = fish_id;
        this.new_fish = new_fish;
        gameObject.SetActive(true);
        ThinkingDataHelper.fight_result("否", fish_id + "", fish_data.mass + "", fish_data.size + "", "后", "是", "否", "否", fish_data.twinkle != 0 ? "是" : "否" );

        table_item fish_item = this.fish_item;
        var player = CacheMgr.Instance.player.playerInfo;
       
        // Price selection order: a task-fish bonus comes first, otherwise an ad doubling may be
        // offered, otherwise the plain sell_price applies.
        price = 0;

        if (CacheMgr.Instance.taskCache.GetTaskFishPrice(fish_id))
        {
            Debug.Log("fish_man_sell_reward_rate");
            // Task-fish branch uses a fixed multiplier, e.g. sell_price 30 with
            // fish_man_sell_reward_rate 3 shows 90. The ad button is shown with the icon but
            // cannot be clicked.
            btnAd.UpdateState(0);
            btnAd.btnClick.interactable = false;	// 按钮是否可用
            textRewardRate.text = string.Format("x{0}", Data.constant.fish_man_sell_reward_rate);
            btnAd.gameObject.SetActive(true);
            imageIcon.gameObject.SetActive(true);
            imageVideo.gameObject.SetActive(false);

            textPrice.color = Color.green;
            price = fish_item.sell_price * Data.constant.fish_man_sell_reward_rate;
            
        }
        else
        {
            // The ad offer needs an open task with return_time above zero, a remaining
            // ad_sell_count, and a quality listed in ad_sell_fish_quality. The first match sets
            // doubleSold and stops the search.
            if (CacheMgr.Instance.taskCache.task.state == (int)ETaskState.Open && CacheMgr.Instance.taskCache.task.return_time > 0 && CacheMgr.Instance.player.playerInfo.ad_sell_count > 0)
            {
                var qlt = fish_item.quality;

                foreach (var q in Data.constant.ad_sell_fish_quality)
                {
                    if (qlt == q)
                    {
                        doubleSold = true;
                        price = fish_item.sell_price;

                        Debug.Log("ad_sell_reward_rate");
                        btnAd.btnClick.interactable = true;	// 按钮是否可用

                        textRewardRate.text = string.Format("x{0}", Data.constant.ad_sell_reward_rate);
                        btnAd.gameObject.SetActive(true);
                        imageIcon.gameObject.SetActive(false);
                        imageVideo.gameObject.SetActive(true);

                        // The video image scales to 1.2 and back, looping forever.
                        imageVideo.transform.DOScale(1.2f, 0.3f).SetLoops(-1, LoopType.Yoyo);

                        break;
                    }
                }
            }
       
            // No offer matched, so the ad button is hidden and the base price stays.
            if(!doubleSold)
            {
                btnAd.gameObject.SetActive(false);
                price = fish_item.sell_price;
            }
        }

		textPrice.text = price + "";

        view.bg_desc_text.text = (fish_item.desc == null) ? "" : fish_item.desc;
        view.bg_bg_text_text.text = fish_item.name;
        view.bg_bg_text_text.color = QualityColor(fish_item.quality);
        // The fish model goes under Camera/Pos. Its position, scale and rotation come from
        // three-element table arrays, and then it and all its children are moved to the UI layer.
        GameObject obj= GameObject.Instantiate<GameObject>(ResourceMgr.LoadRes<GameObject>(fish_data.model), this.view.transform.Find("Camera/Pos"));
        obj.transform.localPosition = new Vector3(fish_data.resultui_pos[0], fish_data.resultui_pos[1], fish_data.resultui_pos[2]);
        obj.transform.localScale = new Vector3(fish_data.resultui_scale[0], fish_data.resultui_scale[1], fish_data.resultui_scale[2]);
        obj.transform.localEulerAngles = new Vector3(fish_data.resultui_rot[0], fish_data.resultui_rot[1], fish_data.resultui_rot[2]);
        int layer = LayerMask.NameToLayer("UI");
        SetGameObjectLayer(obj, layer);
        // The raw image that shows the model stays hidden until ShowFish is called.
        this.view.bg_rawimage_rawimage.gameObject.SetActive(false);
        Fish fishCom = obj.GetComponent<Fish>();
        if (fishCom != null)
        {
            // The Fish component is disabled so its own behaviour does not run on the displayed
            // model.
            fishCom.enabled = false;
        }

        // Twinkling fish get their own effect pair and a vibration whatever their quality.
        // Otherwise the pair is chosen by quality 0, 1, 2, or anything else.
        if (fish_data.twinkle != 0)
        {
            GameObject goEff = GameObject.Instantiate<GameObject>(ResourceMgr.LoadRes<GameObject>("Effects/Fx_ShanGuangYu"), this.view.transform.Find("Bg/Eff"));
            goEff.transform.localPosition = Vector3.zero;

            GameObject goEff2 = GameObject.Instantiate<GameObject>(ResourceMgr.LoadRes<GameObject>("Effects/Fx_ShanGuangYu_ChuXian"), this.view.transform.Find("Bg/Eff"));
            goEff2.transform.localPosition = Vector3.zero;
            
            API.setVibrator(API.EVibratorStyle.medium, "", 0.15f, 1f);
        }
        else if (fish_item.quality == 0)
        {
            GameObject goEff = GameObject.Instantiate<GameObject>(ResourceMgr.LoadRes<GameObject>("Effects/FX_UI_ChangZhu_white"), this.view.transform.Find("Bg/Eff"));
            goEff.transform.localPosition = Vector3.zero;

            GameObject goEff2 = GameObject.Instantiate<GameObject>(ResourceMgr.LoadRes<GameObject>("Effects/FX_UI_DiaoYu_white"), this.view.transform.Find("Bg/Eff"));
            goEff2.transform.localPosition = Vector3.zero;
        }
        else if (fish_item.quality == 1)
        {
            GameObject goEff = GameObject.Instantiate<GameObject>(ResourceMgr.LoadRes<GameObject>("Effects/FX_UI_ChangZhu_Green"), this.view.transform.Find("Bg/Eff"));
            goEff.transform.localPosition = Vector3.zero;

            GameObject goEff2 = GameObject.Instantiate<GameObject>(ResourceMgr.LoadRes<GameObject>("Effects/FX_UI_DiaoYu_Green"), this.view.transform.Find("Bg/Eff"));
            goEff2.transform.localPosition = Vector3.zero;
        }
        else if (fish_item.quality == 2)
        {
            GameObject goEff = GameObject.Instantiate<GameObject>(ResourceMgr.LoadRes<GameObject>("Effects/FX_UI_ChangZhu_blue"), this.view.transform.Find("Bg/Eff"));
            goEff.transform.localPosition = Vector3.zero;

            GameObject goEff2 = GameObject.Instantiate<GameObject>(ResourceMgr.LoadRes<GameObject>("Effects/FX_UI_DiaoYu_blue"), this.view.transform.Find("Bg/Eff"));
            goEff2.transform.localPosition = Vector3.zero;
        }
        else
        {
            GameObject goEff = GameObject.Instantiate<GameObject>(ResourceMgr.LoadRes<GameObject>("Effects/FX_UI_ChangZhu_Violet"), this.view.transform.Find("Bg/Eff"));
            goEff.transform.localPosition = Vector3.zero;

            GameObject goEff2 = GameObject.Instantiate<GameObject>(ResourceMgr.LoadRes<GameObject>("Effects/FX_UI_DiaoYu_Violet"), this.view.transform.Find("Bg/Eff"));
            goEff2.transform.localPosition = Vector3.zero;
        }
        this.view.bg_new_image.gameObject.SetActive(new_fish == 1);

		// 图鉴收集结算事件
		if (new_fish == 1)
		{
			ThinkingDataHelper.illustrations_collect(fish_item.quality + "", fish_data.twinkle + "");
		}
    }
    /// <summary>
    /// Sets the layer depth-first on the object and every descendant; a null object does nothing.
    /// </summary>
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
    public static void Open(int fish_id, int new_fish)
    {
        // Gets the panel from the base class Open, then Show fills it.
        Open().Show(fish_id, new_fish);
    }

    internal void ShowFish()
    {
        view.bg_rawimage_rawimage.gameObject.SetActive(true);
    }

    void RefleshWheelProgress()
    {
        // Jumps straight to the current progress without a tween; runs whenever wheel info
        // arrives.
        view.value_value_text.text = CacheMgr.Instance.wheelCache.ackWheelInfo.progress + "/" + Data.constant.wheel_uplimit;
        view.value_slider_slider.value = (CacheMgr.Instance.wheelCache.ackWheelInfo.progress * 1f) / Data.constant.wheel_uplimit;
    }

    void RefleshWheelPreProgress()
    {
        view.value_value_text.text = CacheMgr.Instance.wheelCache.preWheelProgress + "/" + Data.constant.wheel_uplimit;
        view.value_slider_slider.value = (CacheMgr.Instance.wheelCache.preWheelProgress * 1f) / Data.constant.wheel_uplimit;
    }
}
