/*
 * Runs the fishing scene: it registers actors, keeps a clock seeded from the system time, and
 * spawns fish when the cache raises enter, refresh and add events. Awake subscribes the handlers,
 * and Start waits for login before it requests entry. A successful entry spawns fish and starts a
 * behavior tree, which Update executes and rebuilds each time it stops running. Scene refreshes go
 * through a blurred fade coroutine that hides the UI, resets the rod, requests new fish and waits
 * for the reply stored in _ackRefreshScene. Ads gate these refreshes, and an empty scene can start
 * one automatically.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BT2;
using protobuf;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class GameMap : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it points to the last GameMap that awoke.
    /// </summary>
    public static GameMap Instance;

    /// <summary>
    /// Holds actors registered through AddActor; each actor leaves the list through
    /// GameActor.OnDestroy.
    /// </summary>
    public List<GameActor> actors = new List<GameActor>();

    /// <summary>
    /// Start seeds these clock fields from the system time, and UpdateTime advances them with
    /// unscaled time.
    /// </summary>
    public int now_hour;
    public int now_minute;
    public float now_second;

    public float water_height;

    /// <summary>
    /// Distance below water_height at which CreateFish places new fish.
    /// </summary>
    public float fish_start_depth = 1f;
    
    [EditorName("环境变化的动画")]
    public Animation daytime_anim;

    public Fish fishPrefab;
    
    [EditorName("刷新鱼的分数")]
    public int[] fish_size_score;
    
    [EditorName("刷新总分数")]
    public int spwan_weights;

    /// <summary>
    /// Spawn points are picked at random with replacement, so one point can receive several fish.
    /// </summary>
    public Transform[] fishSpwanPos;
    
    /// <summary>
    /// Indexed by the fish size sent by the server, giving the id passed to Fish.Init.
    /// </summary>
    [EditorName("鱼阴影模板")]
    public int[] fish_shadow_template;
    
    Node_Root stateMgr;
    /// <summary>
    /// SpwanFish clears this field and then waits until OnRefreshScene sets it again.
    /// </summary>
    private AckRefreshScene _ackRefreshScene;
    /// <summary>
    /// Guards FadeScene so that only one fade runs at a time.
    /// </summary>
    private bool isFadingScene = false;
    
    /// <summary>
    /// Does nothing while a tree exists, so repeated entry replies do not restart it. Otherwise it
    /// clones map node 1, binds this map as the tree's user object and resets it.
    /// </summary>
    void RunState()
    {
        if (this.stateMgr != null)
        {
            return;
        }

        this.stateMgr = Data.GetMapNodeAndClone(1) as Node_Root;
        this.stateMgr.userObject = this;
        this.stateMgr.ResetState();
    }


    void OnDrawGizmos()
    {
        if (fishSpwanPos != null)
        {
            foreach (var s in fishSpwanPos)
            {
                if (s != null)
                {
                    Gizmos.color = Color.red;
                    Gizmos.DrawSphere(s.position, 0.1f);
                }
            }
        }
    }

    public float timeRate
    {
        // Gives the fraction of the day that has passed: 18:00:00 gives 64800 / 86400 = 0.75.
        get { return (now_hour * 3600 + now_minute * 60 + now_second) / (24 * 3600); }
    }

    public void AddActor(GameActor actor)
    {
        // An actor already attached to a map, including this one, is skipped, so this path never
        // adds it twice.
        if (actor.map == null)
        {
            actors.Add(actor);
            actor.map = this;
        }
    }

    public void RemoveActor(GameActor actor)
    {
        // Clearing map lets the actor be added again later through AddActor.
        actors.Remove(actor);
        actor.map = null;
    }

    private void Awake()
    {
        Instance = this;
        // These subscriptions are removed in OnDestroy, and CacheMgr.Instance must exist before
        // this Awake runs.
        CacheMgr.Instance.mapCache.onEnterDungeon += OnEnterScene;
        CacheMgr.Instance.mapCache.onRefreshScene += OnRefreshScene;
        CacheMgr.Instance.mapCache.onFightResult += OnFightResult;
        CacheMgr.Instance.mapCache.onAddFish += OnAddFish;
    }

    private void OnAddFish(AckAddFish ackAddFish)
    {
        var fishList = new List<Transform>();
        fishList.AddRange(fishSpwanPos);
        // Unlike SpwanFishList, this keeps the existing fish and only adds new ones.
        for (int i = 0; i < ackAddFish.fish_size.Count; i++)
        {
            Transform fishTrans = fishList[UnityEngine.Random.Range(0, fishList.Count)];
            // Integer Random.Range excludes its maximum, so the yaw runs from -180 to 179 degrees.
            Vector3 rotation = new Vector3(0,UnityEngine.Random.Range(-180, 180),0);
            CreateFish(fish_shadow_template[ackAddFish.fish_size[i]], fishTrans.position, Quaternion.Euler(rotation));
        }
    }

    private void OnFightResult(AckFightResult ackFightResult)
    {
        // Only failures are handled; an OK result leaves the map unchanged.
        if (ackFightResult.code != ErrorCode.OK)
        {
            // FACKLIFE failures return without showing a message box.
            if (ackFightResult.code != ErrorCode.FACKLIFE)
            {
                UIPanelMessageBox.OpenMsg("提示", Data.GetTipString(ackFightResult.code),
                    UIPanelMessageBox.Mode.Ok, null, null, null);
            }
            return;
        }
    }

    /// <summary>
    /// Polls every 0.5 seconds until player info exists, so the enter request is sent only after
    /// login.
    /// </summary>
    IEnumerator Start()
    {
        now_hour = DateTime.Now.Hour;
        now_minute = DateTime.Now.Minute;
        now_second = DateTime.Now.Second;
            
        while (CacheMgr.Instance.player.playerInfo == null)
        {
            yield return new WaitForSeconds(0.5f);
        }
        Debug.Log("已经登录，开始刷新鱼");
        CacheMgr.Instance.mapCache.SendReqEnterDungeon();
    }

    private void OnEnterScene(AckEnterDungeon ackEnterDungeon)
    {
        if (ackEnterDungeon.code != ErrorCode.OK)
        {
            UIPanelMessageBox.OpenMsg("提示", Data.GetTipString(ackEnterDungeon.code),
                UIPanelMessageBox.Mode.Ok, null, null, null);
            return;
        }

        Debug.Log("初始场景鱼 " + ackEnterDungeon.fish_size_list.Count);
        SpwanFishList(ackEnterDungeon.fish_size_list.ToArray());
        // The behavior tree starts only after a successful entry has spawned its fish.
        RunState();
    }

    private void OnRefreshScene(AckRefreshScene ackRefreshScene)
    {
        // Stored before the code check, so a waiting SpwanFish coroutine resumes even when the
        // refresh fails.
        _ackRefreshScene = ackRefreshScene;
        if (ackRefreshScene.code != ErrorCode.OK)
        {
            UIPanelMessageBox.OpenMsg("提示", Data.GetTipString(ackRefreshScene.code),
                UIPanelMessageBox.Mode.Ok, null, null, null);
            return;
        }

        SpwanFishList(ackRefreshScene.fish_size_list.ToArray());
    }

    void SpwanFishList(int[] fish_size_list)
    {
        // Destroy is deferred to the end of the frame, so actors leave the list through OnDestroy
        // after this loop, not during it.
        foreach (var f in actors)
        {
            Destroy(f.gameObject);
        }

        var fishList = new List<Transform>();
        fishList.AddRange(fishSpwanPos);
        for (int i = 0; i < fish_size_list.Length; i++)
        {
            Transform fishTrans = fishList[UnityEngine.Random.Range(0, fishList.Count)];
            Vector3 rotation = new Vector3(0,UnityEngine.Random.Range(-180, 180),0);
            CreateFish(fish_shadow_template[fish_size_list[i]], fishTrans.position, Quaternion.Euler(rotation));
        }        
    }
    
    public Vector3 GetWaterPos(Vector3 worldPos)
    {
        // Keeps x and z and replaces only the height.
        worldPos.y = water_height;
        return worldPos;
    }

    void CreateFish(int id,Vector3 pos,Quaternion rotation)
    {
        // With water_height 2 and fish_start_depth 1, the fish starts at y = 1.
        pos.y = GetWaterPos(pos).y - fish_start_depth;
        var f = Instantiate(fishPrefab.gameObject,pos,rotation).GetComponent<Fish>();
        // Registered before Init, so f.map is already set when Init runs.
        AddActor(f);
        f.Init(id);
        Debug.Log("刷新了 " + f.item_data.name);

    }

    void Update()
    {
        //行为树节点执行结束需要重新执行
        if (this.stateMgr != null)
        {
            // Any result other than Running, success or failure alike, discards the tree and
            // builds a fresh one at once. The tree therefore loops for the map's lifetime.
            if (this.stateMgr.Exec(Time.deltaTime) != EResult.Running)
            {
                this.stateMgr.Clear();
                this.stateMgr = null;
                RunState();
            }
        }

        UpdateTime();
    }

    void OnDestroy()
    {
        CacheMgr.Instance.mapCache.onAddFish -= OnAddFish;
        CacheMgr.Instance.mapCache.onFightResult -= OnFightResult;
        CacheMgr.Instance.mapCache.onEnterDungeon -= OnEnterScene;
        CacheMgr.Instance.mapCache.onRefreshScene -= OnRefreshScene;
        // Iterates a copy because destroyed actors remove themselves from actors through
        // GameActor.OnDestroy.
        var list = new List<GameActor>();
        list.AddRange(actors);
        foreach (var actor in list)
        {
            if (actor != null)
            {
                Destroy(actor.gameObject);
            }
        }
    }

    private IEnumerator SpwanFish(int type)
    {
        // Cleared first so the wait ends only on a reply that arrives after this request.
        // StartFadeScene passes type 0, and the ad paths pass type 1.
        _ackRefreshScene = null;
        CacheMgr.Instance.mapCache.SendReqRefreshScene(type);
        yield return new WaitUntil(() => _ackRefreshScene != null);
    }

    public void StartFadeScene()
    {
        StartCoroutine(FadeScene(0));
    }

    public void StartAdFadeScene(Action<bool> onCompleteLoading)
    {
        StartCoroutine(AdFadeScene(onCompleteLoading));
    }
    
    /// <summary>
    /// Shows rewarded ad 5 and logs success or failure. The fade and refresh run only when the ad
    /// reports success.
    /// </summary>
    IEnumerator AdFadeScene(Action<bool> onCompleteLoading)
    {
        var adResult = false;
        var adFinished = false;
        AdManager.Instance.ShowExpressRewardAd(5, onCompleteLoading,(v) =>
        {
            adFinished = true;
            adResult = v;

            if (v)
            {
                ThinkingDataHelper.use_advertisement("5","成功");
            }
            else
            {
                ThinkingDataHelper.use_advertisement("5","失败");
            }
        });
        yield return new WaitUntil(() => adFinished);
        if (!adResult)
        {
            yield break;
        }
        yield return StartCoroutine(FadeScene(1));
    }
    
    IEnumerator FadeSceneProgress(int type)
    {
        // Without a SimpleBlurEffect on the main camera, the whole refresh is skipped, including
        // the fish request.
        var camera = UnityEngine.Camera.main;
        var blur = camera.GetComponent<SimpleBlurEffect>();
        if (blur == null)
        {
            yield break;
        }
        var finish = false;
        UIPanelSingletonBase<UI>.Instance.SetActive(false);
        var material = blur._Material;
        blur.enabled = true;
        material.SetFloat("_BlurRadius", 0);
        // The blur rises to 5 over 0.2 seconds and falls back after a 1.8 second delay, while
        // alpha fades from 1 to 0 over 1 second.
        material.DOFloat(5, "_BlurRadius", 0.2f);
        material.DOFloat(0, "_BlurRadius", 0.2f).SetDelay(1.8f);
        material.SetFloat("_Alpha", 1);
        // Auto-kill is off so the same tween can be played backwards after the refresh; it is
        // killed by hand at the end.
        var tr = material.DOFloat(0, "_Alpha", 1).SetLoops(1).SetEase(Ease.Linear).SetAutoKill(false);
        tr.onComplete += () => finish = true;
        yield return new WaitUntil(() => finish);
        // Reset so that the rewind wait below needs a new signal from onRewind.
        finish = false;
        Player.Instance.rod.ResetState();
        // Fish are requested while the screen is covered, and the fade reverses only after the
        // server reply arrives.
        yield return StartCoroutine(SpwanFish(type));
        tr.onRewind += () => finish = true;
        tr.PlayBackwards();
        yield return new WaitUntil(() => finish);
        tr.Kill();
        blur.enabled = false;
        UIPanelSingletonBase<UI>.Instance.SetActive(true);
    }
    
    IEnumerator FadeScene(int type)
    {
        // A call made during a running fade returns at once; the flag clears when
        // FadeSceneProgress ends.
        if (isFadingScene)
        {
            yield break;
        }
        isFadingScene = true;
        yield return StartCoroutine(FadeSceneProgress(type));
        isFadingScene = false;
    }

    /// <summary>
    /// When ad_auto_refresh_scene is 0, this completes at once. Otherwise UI raycasts are blocked
    /// during the check and restored before onComplete runs.
    /// </summary>
    public IEnumerator CheckFishCoroutine(Action onComplete)
    {
        if (Data.constant.ad_auto_refresh_scene == 0)
        {
            onComplete?.Invoke();
            yield break;
        }
        UIPanelSingletonBase<UI>.Instance.GetComponentInParent<GraphicRaycaster>().enabled = false;
        yield return StartCoroutine(CheckFishCoroutine());
        UIPanelSingletonBase<UI>.Instance.GetComponentInParent<GraphicRaycaster>().enabled = true;
        onComplete?.Invoke();
    }
    
    IEnumerator CheckFishCoroutine()
    {
        // Only an empty scene goes on. It shows ShowNone for one second, then plays a full-screen
        // video ad, and a successful ad starts a type 1 fade refresh.
        yield return new WaitForSeconds(0.1f);
        if (Instance.actors.Count != 0)
        {
            yield break;
        }
        UIPanelSingletonBase<UI>.Instance.ShowNone(true);
        yield return new WaitForSeconds(1f);
        
        var adResult = false;
        var adFinished = false;
        AdManager.Instance.ShowExpressFullScreenVideoAd(null,(v) =>
        {
            UIPanelSingletonBase<UI>.Instance.GetComponent<CanvasGroup>().enabled = true;
            adFinished = true;
            adResult = v;

            if (v)
            {
                ThinkingDataHelper.full_screen_ads("成功","1");
            }
            else
            {
                ThinkingDataHelper.full_screen_ads("失败","1");
            }
        });
        yield return new WaitUntil(() => adFinished);
        UIPanelSingletonBase<UI>.Instance.ShowNone(false);
        if (!adResult)
        {
            yield break;
        }
        yield return StartCoroutine(FadeScene(1));
    }


    void UpdateTime()
    {
        // Seconds carry into minutes and minutes into hours, and the hour wraps from 23 to 0.
        // Unscaled time keeps the clock independent of Time.timeScale.
        now_second += Time.unscaledDeltaTime;
        if (now_second >= 60)
        {
            now_second -= 60;
            now_minute++;
            if (now_minute >= 60)
            {
                now_minute -= 60;
                now_hour++;
                if (now_hour >= 24)
                {
                    now_hour = 0;
                }
            }
        }

        if (daytime_anim != null)
        {
            // Samples the clip at timeRate, a day fraction from 0 to 1, so the environment follows
            // the clock.
            daytime_anim.clip.SampleAnimation(gameObject, timeRate);
        }
    }
}
