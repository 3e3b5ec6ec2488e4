using System.Collections;
using protobuf;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main screen over the pond: the gold, the press area that casts and pulls (btnGo), the
/// "pond is empty" notice and the click sound other panels play. Open after entering the game.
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

    public static UI Open()
    {
        return Open("UI/UI");
    }

    protected override void Awake()
    {
        base.Awake();
        playerCache = CacheMgr.Instance.player;
        playerCache.onAfterUpdatePlayerInfo += OnUpdatePlayerInfo;
    }

    void Start()
    {
        RefleshGold();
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
        base.OnDestroy();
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
