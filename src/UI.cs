using System.Collections;
using protobuf;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main screen over the pond: the gold, the press area that casts and pulls (btnGo), the
/// "pond is empty" notice, the click sound other panels play, and the buttons that open the
/// collection, the boosts, the fisherman's task and the settings or refresh the pond. Open after
/// entering the game.
/// </summary>
public class UI : UIPanelSingletonBase<UI>
{
    public AudioSource au;
    public ButtonScreen btnGo;
    /// <summary>
    /// The gold amount; its parent also holds the coin "Icon" the sale's coins fly to.
    /// </summary>
    public Text money;
    /// <summary>
    /// Notice shown while the pond has no fish.
    /// </summary>
    public GameObject none;

    public Button btnCollect;
    public Button btnBuff;
    public Button btnTask;
    public Button btnSetting;
    /// <summary>
    /// Refreshes the pond's fish: free while refreshes are left, or after an ad.
    /// </summary>
    public Button btnRefresh;
    public Button btnAdRefresh;

    /// <summary>
    /// While true every profile update shows the gold at once. A sale turns it off so the new
    /// gold shows only when its coins have landed (GoldAni).
    /// </summary>
    public bool autoUpdateGold = true;

    /// <summary>
    /// Seconds from GoldAni to the gold shown: the coins' flight to the icon.
    /// </summary>
    const float goldFlyTime = 1f;

    private PlayerCache playerCache;
    private WheelCache wheelCache;
    private BagCache bagCache;
    private BufferCache bufferCache;
    private Player player;

    public static UI Open()
    {
        return Open("UI/UI");
    }

    protected override void Awake()
    {
        base.Awake();
        playerCache = CacheMgr.Instance.player;
        playerCache.onAfterUpdatePlayerInfo += OnUpdatePlayerInfo;
        bagCache = CacheMgr.Instance.bagCache;
        bufferCache = CacheMgr.Instance.bufferCache;
        btnCollect.onClick.AddListener(OnCollectClick);
        btnBuff.onClick.AddListener(OnBuffClick);
        btnTask.onClick.AddListener(() => { au.Play(); UIPanelTask.Open(); });
        btnSetting.onClick.AddListener(() => { au.Play(); UIPanelSetting.Open(); });
        btnRefresh.onClick.AddListener(() => { au.Play(); GameMap.Instance.StartFadeScene(); });
        btnAdRefresh.onClick.AddListener(() => { au.Play(); GameMap.Instance.StartAdFadeScene(null); });
    }

    IEnumerator Start()
    {
        RefleshGold();
        // The pond's player: after each reel-in the pond is checked for fish.
        yield return new WaitUntil(() => Player.Instance != null);
        player = Player.Instance;
        player.onPullUpRod += OnPullUpRod;
    }

    protected override void OnDestroy()
    {
        if (playerCache != null)
        {
            playerCache.onAfterUpdatePlayerInfo -= OnUpdatePlayerInfo;
        }
        if (wheelCache != null)
        {
            wheelCache.onWheelItems -= OnWheelItems;
        }
        if (bagCache != null)
        {
            bagCache.OnFishTagList -= OnFishTagList;
            bufferCache.onBuffers -= OnBuffers;
        }
        if (player != null)
        {
            player.onPullUpRod -= OnPullUpRod;
        }
        base.OnDestroy();
    }

    void OnPullUpRod()
    {
        GameMap.Instance.StartCoroutine(CheckFishWhenEscapesAreGone());
    }

    /// <summary>
    /// A fish that got away stays in the pond's actors until its escape state's wait is over: the
    /// pond is checked once no fish is escaping.
    /// </summary>
    IEnumerator CheckFishWhenEscapesAreGone()
    {
        yield return new WaitUntil(() => !GameMap.Instance.actors.Exists(a => a is Fish fish && (fish.ai as BT2.Node_StateMachine)?.current_state is Node_StateFishEscape));
        yield return GameMap.Instance.CheckFishCoroutine(null);
    }

    /// <summary>
    /// Asks for the fish tags and opens the collection, which shows them, when they arrive.
    /// </summary>
    void OnCollectClick()
    {
        au.Play();
        bagCache.OnFishTagList -= OnFishTagList;
        bagCache.OnFishTagList += OnFishTagList;
        bagCache.SendFishTagList();
    }

    void OnFishTagList(AckFishTagList ack)
    {
        bagCache.OnFishTagList -= OnFishTagList;
        CollectUI.Open();
    }

    /// <summary>
    /// Asks for the boosts and opens their list, which counts down from their arrival.
    /// </summary>
    void OnBuffClick()
    {
        au.Play();
        bufferCache.onBuffers -= OnBuffers;
        bufferCache.onBuffers += OnBuffers;
        bufferCache.SendReqBuffers();
    }

    void OnBuffers(AckBuffers ack)
    {
        bufferCache.onBuffers -= OnBuffers;
        BuffUI.Open();
    }

    void OnUpdatePlayerInfo(PBPlayerInfo info, PBPlayerInfo delta)
    {
        if (autoUpdateGold)
        {
            RefleshGold();
        }
    }

    public void RefleshGold()
    {
        PBPlayerInfo info = CacheMgr.Instance.player.playerInfo;
        if (info != null && info.gold != null)
        {
            money.text = info.gold.Value.ToString();
        }
    }

    /// <summary>
    /// Hides or shows the whole screen; hidden, it takes no input but keeps running.
    /// </summary>
    public void SetActive(bool isShow)
    {
        CanvasGroup group = GetComponent<CanvasGroup>();
        group.alpha = isShow ? 1 : 0;
        group.blocksRaycasts = isShow;
    }

    public bool IsNoneShow()
    {
        return none.activeSelf;
    }

    public void ShowNone(bool isShow)
    {
        none.SetActive(isShow);
    }

    /// <summary>
    /// Called when the sale's coins start flying: shows the new gold once they land and gives
    /// the gold back to the profile updates.
    /// </summary>
    public void GoldAni()
    {
        StartCoroutine(GoldAniCoroutine());
    }

    IEnumerator GoldAniCoroutine()
    {
        yield return new WaitForSeconds(goldFlyTime);
        autoUpdateGold = true;
        RefleshGold();
    }

    /// <summary>
    /// Asks the server for the wheel's items and opens the wheel when they arrive, unless it is
    /// open already or a request is still pending.
    /// </summary>
    public void OnWheelClick()
    {
        if (WheelUI.Instance != null)
        {
            return;
        }
        WheelCache cache = CacheMgr.Instance.wheelCache;
        if (cache.isWheelUIOpening)
        {
            return;
        }
        if (wheelCache != null)
        {
            wheelCache.onWheelItems -= OnWheelItems;
        }
        wheelCache = cache;
        wheelCache.onWheelItems += OnWheelItems;
        wheelCache.SendWheelItems(0);
    }

    void OnWheelItems(AckWheelItems ack)
    {
        wheelCache.onWheelItems -= OnWheelItems;
        wheelCache = null;
        if (ack.code != 0)
        {
            UIPanelMessageBox.OpenTips(ack.code);
            return;
        }
        WheelUI.Open();
    }
}
