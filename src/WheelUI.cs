/*
 * Drives a prize-wheel panel: it shows the reward slots and progress from the wheel cache, spins
 * the wheel frame by frame, and shows the reward the server returns. A spin starts from OnBegin,
 * or from OnWheelItems while the result panel is open. Update then runs three phases: accelerate,
 * hold at full speed, and decelerate to a computed stop angle. At the stop it calls
 * SendWheelResult, and the reply lands in OnWheelResult. Rewarded ads either redraw the items or
 * grant one more spin, and both paths come back through OnWheelItems.
 */
using UnityEngine;
using UnityEngine.UI;

public class WheelUI : UIPanelSingletonBase<WheelUI>
{
    /// <summary>
    /// Generated view found on the same GameObject in Awake; every other method reads it, so Awake
    /// must run first.
    /// </summary>
    private Eel.UGUI.UIWheelUIView view;

    /// <summary>
    /// Seconds elapsed in the current phase: the hold time during ING and the slowdown time during
    /// END. It is reset to 0 at each phase change.
    /// </summary>
    float time;
    /// <summary>
    /// Current rotation speed in degrees per second. It is clamped to 0 when a spin ends, so the
    /// next spin accelerates from rest.
    /// </summary>
    float curSpeed;
    /// <summary>
    /// True while the wheel is spinning; Update skips all rotation when false.
    /// </summary>
    private bool isStart;
    enum Flag { START, ING, END }
    public float maxSpeed = 10;
    public float accSpeed = 2;
    /// <summary>
    /// Negative deceleration computed when the hold ends, chosen so the speed reaches 0 exactly
    /// after slowDownTime.
    /// </summary>
    private float _accSpeed =2;
    /// <summary>
    /// Seconds the wheel holds at maxSpeed before the stop angle is computed.
    /// </summary>
    public float maxSpendTime = 1;
    float slowDownTime = 2;

    /// <summary>
    /// Extra full turns added to the slowdown distance.
    /// </summary>
    public int slowDonwRound = 1;
    /// <summary>
    /// 1-based slot to stop on, refreshed from GetResultIndex. Slots are spaced 60 degrees apart.
    /// </summary>
    public int target = 1;

    Flag flag;

    public UIButtonAd buttonAd;
    public UIButtonAd buttonOneMore;

    /// <summary>
    /// Passed to the one-more button in Update as its loading state; the ad's loading callback
    /// clears it.
    /// </summary>
    bool isAdOneMoreLoading;
    protected override void Awake()
    {
        base.Awake();
        view = this.gameObject.GetComponent<Eel.UGUI.UIWheelUIView>();

        view.bgStartbuttonClickedCallback = this.OnBegin;
        view.closebuttonClickedCallback = this.OnClose;
        buttonAd.btnClick.onClick.AddListener(OnReset);
        buttonOneMore.btnClick.onClick.AddListener(OnOneMoreClick);

        view.resultHidebuttonClickedCallback = OnHideClick;
        // These handlers are removed in OnDestroy; without that, the cache would keep calling a
        // destroyed panel.
        CacheMgr.Instance.wheelCache.onWheelInfo += OnWheelInfo;
        CacheMgr.Instance.wheelCache.onWheelItems += OnWheelItems;
        CacheMgr.Instance.wheelCache.onWheelResult += OnWheelResult;

        RefleshStartBtn();

        // The blurred render texture becomes the panel background; OnDestroy turns rendering back
        // off.
        SimpleBlurEffect.Instance.SetRenderToTexture(true);
        view.back_rawimage.texture = SimpleBlurEffect.Instance.renderToTex;

    }

    /// <summary>
    /// Resets the idle look. The start button is enabled only when op_state is 1, and the lights
    /// show their off state. The start-button effect exists only while progress is at or above
    /// wheel_uplimit.
    /// </summary>
    void RefleshStartBtn()
	{
        view.bg_startbutton_button.interactable = CacheMgr.Instance.wheelCache.ackWheelInfo.op_state == 1;
        view.bg_startbutton_mask_image.gameObject.SetActive(CacheMgr.Instance.wheelCache.ackWheelInfo.op_state!=1);

        view.bg_image.transform.Find("eff_on").gameObject.SetActive(false);
        view.bg_image.transform.Find("eff_off").gameObject.SetActive(true);

        if (CacheMgr.Instance.wheelCache.ackWheelInfo.progress >= Data.constant.wheel_uplimit)
		{
            // The effect is created once and found again by its child name "eff", so repeat calls
            // do not stack copies.
            Transform _eff = view.bg_startbutton_button.transform.Find("eff");
            if (_eff == null)
			{
                _eff = GameObject.Instantiate(ResourceMgr.LoadRes<GameObject>("Effects/FX_KaiShiAnNiu"), view.bg_startbutton_button.transform).transform;
                _eff.name = "eff";
                _eff.localPosition = Vector3.zero;
            }
            _eff.gameObject.SetActive(true);
        }
		else
        {
            var _eff = view.bg_startbutton_button.transform.Find("eff");
            if (_eff != null)
            {
                // Below the limit the effect is destroyed, not hidden, so it is rebuilt the next
                // time the limit is reached.
                GameObject.Destroy(_eff.gameObject);
            }
        }
    }
	private void OnHideClick(GameObject obj)
	{
        // Closing the result panel returns the start button to its idle state.
        UIPanelSingletonBase<UI>.Instance.au.Play();
        view.result_image.gameObject.SetActive(false);
        RefleshStartBtn();
    }

    /// <summary>
    /// Shows a rewarded ad. On success, SendWheelItems(1) is sent; its reply reaches OnWheelItems
    /// while the result panel is still open, which starts the next spin.
    /// </summary>
    private void OnOneMoreClick()
	{
        UIPanelSingletonBase<UI>.Instance.au.Play();
        isAdOneMoreLoading = true;
        AdManager.Instance.ShowExpressRewardAd((int)AdManager.AdShowType.再抽一次, (loading) =>
        {
            isAdOneMoreLoading = false;

        }, (ok) =>
        {
            Debug.Log("ShowExpressRewardAd result " + ok);
            if (ok)
            {
                CacheMgr.Instance.wheelCache.SendWheelItems(1);
                ThinkingDataHelper.use_advertisement("2", "成功");
            }
            else
            {
                ThinkingDataHelper.use_advertisement("2", "失败");
            }

        });

    }

    /// <summary>
    /// Shows the reward after the wheel stops. The reward comes from the cached
    /// ackWheelItems.result, and the parameters come from obj.
    /// </summary>
    private void OnWheelResult(protobuf.AckWheelResult obj)
	{
        view.result_image.gameObject.SetActive(true);

        view.bg_image.transform.Find("eff_on").gameObject.SetActive(false);
        view.bg_image.transform.Find("eff_off").gameObject.SetActive(false);

        // The one-more button appears only when op_state is 2. The hide button then shifts to x =
        // 154 to sit beside it, otherwise it is centred at x = 0.
        view.result_onemorebutton_button.gameObject.SetActive(CacheMgr.Instance.wheelCache.ackWheelInfo.op_state == 2);
        view.result_hidebutton_button.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(CacheMgr.Instance.wheelCache.ackWheelInfo.op_state == 2 ? 154 : 0, -293);

        table_wheel result = Data.GetWheel(CacheMgr.Instance.wheelCache.ackWheelItems.result.Value);

        view.result_icon_image.sprite = ResourceMgr.LoadUI<Sprite>(result.image);

        // desc is filled with 1 to 3 parameters. With any other count it is shown unformatted.
        if (obj.@params.Count == 1)
		{
            view.result_text_text.text = string.Format(result.desc, obj.@params[0]);
        }else if (obj.@params.Count == 2)
		{
            view.result_text_text.text = string.Format(result.desc, obj.@params[0], obj.@params[1]);
        }else if (obj.@params.Count == 3)
		{
            view.result_text_text.text = string.Format(result.desc, obj.@params[0], obj.@params[1], obj.@params[2]);
        }
		else
		{
            view.result_text_text.text = result.desc;
        }

        view.result_bg_text_text.text = result.name_result;

        Transform _eff = view.result_icon_image.transform.Find("eff");
        if (_eff == null)
        {
            _eff = GameObject.Instantiate(ResourceMgr.LoadRes<GameObject>("Effects/FX_HuoDeWuPin"), view.result_icon_image.transform).transform;
            _eff.name = "eff";
            _eff.localPosition = Vector3.zero;
        }
        _eff.gameObject.SetActive(true);
    }

	/// <summary>
	/// Handles new wheel items after either ad. It plays the reset effect if one was requested and
	/// redraws the slots after one second.
	/// </summary>
	private void OnWheelItems(protobuf.AckWheelItems obj)
	{
        Debug.Log("================="+obj.code+"___"+obj.result);

        // Set only by a successful reset ad, and consumed here so the effect plays once per reset.
        if (isResetClick)
        {
            isResetClick = false;
            var _eff = GameObject.Instantiate(ResourceMgr.LoadRes<GameObject>("Effects/FX_ZhuanPanChongZhi"), view.bg_image.transform);
            _eff.name = "eff";
            _eff.transform.localPosition = Vector3.zero;
            GameObject.Destroy(_eff, 2f);
        }

        // Invoke finds the method by its string name, so renaming RefleshRewards would silently
        // stop the redraw.
        Invoke("RefleshRewards", 1f);


        // A visible result panel means this reply follows the one-more ad. The spin starts here
        // without OnBegin's op_state check.
        if (view.result_image.gameObject.activeSelf)
        {
            view.bg_startbutton_button.GetComponent<AudioSource>().Play();
            isStart = true;

            view.bg_image.transform.Find("eff_on").gameObject.SetActive(true);
            view.bg_image.transform.Find("eff_off").gameObject.SetActive(false);


            flag = Flag.START;
            time = 0;

            view.bg_startbutton_button.interactable = false;
            view.bg_startbutton_mask_image.gameObject.SetActive(true);
            view.result_image.gameObject.SetActive(false);
            // Closing is blocked during the spin; Update restores OnClose when the wheel stops.
            view.closebuttonClickedCallback = null;
        }
    }

	/// <summary>
	/// A new wheel info reply redraws the progress bar and the start button.
	/// </summary>
	private void OnWheelInfo(protobuf.AckWheelInfo obj)
	{
        Debug.Log("-----------------------OnWheelInfo" + obj.op_state);

        RefleshWheelProgress();
        RefleshStartBtn();
    }

    /// <summary>
    /// Example: progress 3 with wheel_uplimit 10 gives "3/10" and slider 0.3. The *1f avoids
    /// integer division, which would give 0.
    /// </summary>
    void RefleshWheelProgress()
    {
        view.value_value_text.text = CacheMgr.Instance.wheelCache.ackWheelInfo.progress + "/" + Data.constant.wheel_uplimit;
        view.value_slider_slider.value = CacheMgr.Instance.wheelCache.ackWheelInfo.progress * 1f / Data.constant.wheel_uplimit;
        Transform _eff = view.value_slider_slider.transform.Find("eff");
        if (_eff == null)
        {
            _eff = GameObject.Instantiate(ResourceMgr.LoadRes<GameObject>("Effects/FX_JinDuTiao_ZhuanPan_02"), view.value_slider_slider.transform).transform;
            _eff.name = "eff";
            _eff.transform.localPosition = Vector3.zero;
        }
        // Both progress effects are shown only when progress has reached the limit.
        _eff.gameObject.SetActive(CacheMgr.Instance.wheelCache.ackWheelInfo.progress >= Data.constant.wheel_uplimit);
        _eff = view.value_icon_image.transform.Find("eff");
        if (_eff == null)
        {
            _eff = GameObject.Instantiate(ResourceMgr.LoadRes<GameObject>("Effects/FX_ZhuanPan_Xiao"), view.value_icon_image.transform).transform;
            _eff.name = "eff";
            _eff.transform.localPosition = Vector3.zero;
        }
        _eff.gameObject.SetActive(CacheMgr.Instance.wheelCache.ackWheelInfo.progress >= Data.constant.wheel_uplimit);
    }

	/// <summary>
	/// Unsubscribes from the cache events. The blur singleton is checked because it may already be
	/// gone at teardown.
	/// </summary>
	protected override void OnDestroy()
	{
        base.OnDestroy();
        CacheMgr.Instance.wheelCache.onWheelInfo -= OnWheelInfo;
        CacheMgr.Instance.wheelCache.onWheelItems -= OnWheelItems;
        CacheMgr.Instance.wheelCache.onWheelResult -= OnWheelResult;
        if (SimpleBlurEffect.Instance != null)
            SimpleBlurEffect.Instance.SetRenderToTexture(false);
    }

    bool isAdLoading;
    bool isResetClick;
    /// <summary>
    /// Shows a rewarded ad to redraw the wheel items. Its button in Update is interactive only
    /// while the wheel is idle.
    /// </summary>
    void OnReset()
    {
        UIPanelSingletonBase<UI>.Instance.au.Play();
        isAdLoading = true;
        AdManager.Instance.ShowExpressRewardAd((int)AdManager.AdShowType.刷新转盘,(loading)=> {
            isAdLoading = false;

        },(ok=> {
            if (ok)
            {
                CacheMgr.Instance.wheelCache.SendWheelItems(2);
                // Read by OnWheelItems to play the reset effect.
                isResetClick = true;
                ThinkingDataHelper.use_advertisement("1", "成功");

            }
            else
            {
                ThinkingDataHelper.use_advertisement("1", "失败");
            }
        }));
    }

    /// <summary>
    /// Hooked only while idle, because spins set closebuttonClickedCallback to null.
    /// </summary>
    void OnClose(GameObject obj)
    {
        UIPanelSingletonBase<UI>.Instance.au.Play();
        UIPanelSingletonBase<WheelUI>.Close();
    }

    /// <summary>
    /// Starts a spin when op_state is 1; otherwise it shows a tip and returns.
    /// </summary>
    void OnBegin(GameObject obj)
    {
        UIPanelSingletonBase<UI>.Instance.au.Play();
        if (CacheMgr.Instance.wheelCache.ackWheelInfo.op_state != 1)
        {
            PanelTip.OpenTip("条件不足");
            return;
        }

        view.bg_startbutton_button.GetComponent<AudioSource>().Play();
        // The bar is shown at 0 at once, since the spin uses up the collected progress.
        view.value_slider_slider.value = 0;
        view.value_value_text.text = "0/" + Data.constant.wheel_uplimit;
        isStart = true;

        view.bg_image.transform.Find("eff_on").gameObject.SetActive(true);
        view.bg_image.transform.Find("eff_off").gameObject.SetActive(false);

        flag = Flag.START;
        time = 0;

        view.bg_startbutton_button.interactable = false;
        view.bg_startbutton_mask_image.gameObject.SetActive(true);
        Transform _eff = view.bg_startbutton_button.transform.Find("eff");
        if (_eff != null)
        {
            GameObject.Destroy(_eff.gameObject);
        }
        _eff = view.value_slider_slider.transform.Find("eff");
        if (_eff != null)
        {
            _eff.gameObject.SetActive(false);
        }
        _eff = view.value_icon_image.transform.Find("eff");
        if (_eff != null)
        {
            _eff.gameObject.SetActive(false);
        }
        // Closing stays blocked until Update ends the spin.
        view.closebuttonClickedCallback = null;
    }

    /// <summary>
    /// First fill of the slots and progress, with the result panel hidden.
    /// </summary>
    private void Start()
    {


        RefleshRewards();

        RefleshWheelProgress();

        view.result_image.gameObject.SetActive(false);
        RefleshStartBtn();
    }

    /// <summary>
    /// Reads the stop slot and fills each slot view from the cached items. Item i goes to child i
    /// of bg_content_image, so that object needs at least as many children as there are items.
    /// </summary>
    void RefleshRewards()
    {
        target = CacheMgr.Instance.wheelCache.GetResultIndex();

        for (int i=0;i< CacheMgr.Instance.wheelCache.ackWheelItems.items.Count;i++) {
            var reward = CacheMgr.Instance.wheelCache.ackWheelItems.items[i];


            int id = reward.id;

            var item = view.bg_content_image.transform.GetChild(i).gameObject.GetComponent<Eel.UGUI.UIWheelItemView>();

            table_wheel wheel =Data.GetWheel(id);


            item.icon_image.sprite = ResourceMgr.LoadUI<Sprite>(wheel.image);
            item.icon_image.SetNativeSize();
            // In the name, "^" becomes a line break. It is formatted only for 1 or 2 parameters;
            // with other counts the previous text stays.
            if (reward.@params.Count == 1)
			{
                item.desc_text.text = string.Format(wheel.name.Replace("^","\n"), reward.@params[0]);
            }else if (reward.@params.Count == 2)
			{
                item.desc_text.text = string.Format(wheel.name.Replace("^", "\n"), reward.@params[0], reward.@params[1]);
            }
        }
    }

    /// <summary>
    /// Logs the panel opening to analytics, then loads the panel prefab.
    /// </summary>
    public static WheelUI Open()
    {
        ThinkingDataHelper.open_interface("2");
        return Open("UI/WheelUI");
    }

    /// <summary>
    /// Refreshes both ad buttons every frame, then advances the spin phase when a spin is running.
    /// </summary>
    void Update()
    {
        buttonOneMore.UpdateState(true, 0, isAdOneMoreLoading);
        buttonAd.UpdateState(!isStart, CacheMgr.Instance.player.playerInfo.ad_refresh_wheel_cd, isAdLoading);
        if (!isStart)
            return;
        // START phase: speed grows by accSpeed per second until it reaches maxSpeed.
        if(flag == Flag.START)
		{
            curSpeed += Time.deltaTime * accSpeed;
            if(curSpeed >= maxSpeed)
			{
                flag = Flag.ING;
            }
            curSpeed = Mathf.Min(maxSpeed, curSpeed);
            view.bg_content_image.transform.Rotate(new Vector3(0, 0, -1) * Time.deltaTime * curSpeed);
        }else if(flag == Flag.ING)
		{
            curSpeed = maxSpeed;
            time += Time.deltaTime;
            if(time >= maxSpendTime)
			{
                // Example: target 3 gives targetZ -120. With curZ 100, S = 220, plus 1*360 - 25 =
                // 555 degrees. At speed 10, slowDownTime = 111 s and _accSpeed is about -0.09.
                float curZ = view.bg_content_image.transform.eulerAngles.z;
                curZ %= 360;
                // The C# % keeps the sign, so targetZ stays between -300 and 0 for targets 1 to 6,
                // and S is never negative before the extra turns are added.
                int targetZ = (target - 1) * -60;
                targetZ %= 360;
                float S = curZ - targetZ;

                // The wheel turns clockwise, so it ends at targetZ + 25 degrees, after
                // slowDonwRound extra full turns.
                S += slowDonwRound * 360 - 25;

                // Under uniform deceleration from v to 0, the distance is v*t/2, so t = 2S/v.
                slowDownTime = 2 * S / curSpeed;
                _accSpeed = -curSpeed / slowDownTime;
                //curSpeed + _accSpeed * slowDownTime = 0
                flag = Flag.END;
                
                Debug.Log("targetZ" + targetZ +" _accSpeed"+ _accSpeed+ " slowDownTime"+ slowDownTime + " curZ" + curZ +" S"+S);
                time = 0;
                travelled = 0;

            }
            view.bg_content_image.transform.Rotate(new Vector3(0, 0, -1) * Time.deltaTime * curSpeed);
        }
		else		
		{
            time += Time.deltaTime;
            float prevSpeed = curSpeed;
            curSpeed += Time.deltaTime * _accSpeed;
            // A speed below zero marks the stop. The final frame still rotates, using the speed
            // clamped to 0.
            if(curSpeed < 0)
			{
                isStart = false;
                Debug.Log(time);
                Debug.Log("-----------" + travelled);

                // Asks the server for the result, which arrives in OnWheelResult; closing and the
                // start button are restored at once.
                CacheMgr.Instance.wheelCache.SendWheelResult();

                view.bg_startbutton_button.interactable = true;
                view.bg_startbutton_mask_image.gameObject.SetActive(false);
                view.closebuttonClickedCallback = this.OnClose;
            }
            curSpeed = Mathf.Max(0, curSpeed);
            // Each frame advances by the average of the old and new speed (trapezoid rule), so the
            // total travel matches S instead of drifting with frame time. travelled sums that travel so
            // it can be checked against S when the wheel stops.
            travelled += Time.deltaTime * 0.5f*(curSpeed + prevSpeed);
            // The same amount added to travelled, so the wheel angle and the tracked distance stay
            // equal.
            view.bg_content_image.transform.Rotate(new Vector3(0, 0, -Time.deltaTime * 0.5f * (curSpeed + prevSpeed)));
        }
    }
    /// <summary>
    /// Degrees turned during the slowdown, logged at the stop for comparison with S.
    /// </summary>
    float travelled;
}
