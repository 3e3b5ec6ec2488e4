/*
 * Holds a rod's equipped rod, line and float info and builds its visuals. Init stores the three
 * infos, spawns the skin or level model under RodModelRoot, then initialises the float and rope,
 * which read back from this rod. A skin-change event from the bag cache reruns Init when the
 * changed item is one of the three. The rod also tracks the hooked fish, pushes its animation
 * state each frame and places a float effect on the water; ResetState returns all of it to idle.
 */
using UnityEngine;

public class FishingRod : MonoBehaviour {
    public Transform RodModelRoot;
    public string FishFloatName;
    public string FishHookName;
    public string FishFloatModelName;
    public string LineRodHeadName;
    [SerializeField]
    Vector3 LineFloatOffset;

    [HideInInspector]
    public Transform FishFloat { get { return fishingFloat.transform; } }
    [HideInInspector]
    public Vector3 FishHookPosition { get { return fishingFloat.hookPosition; } }
    [HideInInspector]
    public Transform LineRodHead;

    public FishingFloat fishingFloat;
    private Transform FloatModel { get { return fishingFloat.model != null ? fishingFloat.model.transform : null; } }

    /// <summary>
    /// Does nothing while the float has no model: before FishingFloat.Init, or after a skin it
    /// could not load.
    /// </summary>
    public void ShowFloatModel(bool show) {
        if (FloatModel != null) {
            FloatModel.gameObject.SetActive(show);
        }
    }

    public Rope rope;

    public Vector3 LineFloatPosition { get { return FishFloat.TransformPoint(LineFloatOffset); } }

    Fish _fish;
    public bool hooked { get { return _fish != null; } }
    public Fish fish { get { return _fish; } }
    public void SetHookFish(Fish fish) {
        _fish = fish;
    }

    public void ClearFish() {
        if (_fish != null) {
            // The fish is unparented before the reference is dropped, so it stays in the scene on
            // its own instead of following whatever held it.
            _fish.transform.parent = null;
        }
        _fish = null;
    }

    public bool isLineBreak { get { return rope.breakLine; } }

    public GameObject floatFxPrefab;
    GameObject floatFx;
    public bool isPushed;

    public enum EAnimState {
        IdleStart = 0,
        Idle = 1,
        Eat = 2,
        Struggle = 3,
    }

    public enum ETriggerAnim {
        Escape,
        Bite,
        biting,
    }

    public EAnimState state;
    public void TriggerAnim(ETriggerAnim anim) {
        switch (anim) {
            case ETriggerAnim.Bite:
                animator.SetTrigger("bite");
                break;
            case ETriggerAnim.Escape:
                animator.SetTrigger("escape");
                break;
            case ETriggerAnim.biting:
                animator.SetTrigger("biting");
                break;
            default:
                break;
        }
    }

    Animator animator;
    public Fish owner;


    private protobuf.RodItemInfo _rodItemInfo;
    private protobuf.LineItemInfo _lineItemInfo;
    private protobuf.FloatItemInfo _floatItemInfo;
    public protobuf.RodItemInfo rodItemInfo { get { return _rodItemInfo; } }
    public protobuf.LineItemInfo lineItemInfo { get { return _lineItemInfo; } }
    public protobuf.FloatItemInfo floatItemInfo { get { return _floatItemInfo; } }
    /// <summary>
    /// Maps fish_size 0, 1 and 2 to the small, mid and big break values of the line level's config,
    /// read as percentages: a value of 35 gives 0.35. Any other size returns 0.
    /// </summary>
    public float GetLineSuccessRate(int fish_size) {
        var model = Data.GetLine(lineItemInfo.level);
        if (fish_size == 0) {
            return model.small_linebreak / 100f;
        }else if (fish_size == 1) {
            return model.mid_linebreak / 100f;
        }else if (fish_size == 2) {
            return model.big_linebreak / 100f;
        } else {
            return 0;
        }
    }

    string GetRodModel() {
        var prop = CacheMgr.Instance.bagCache.GetProp(_rodItemInfo.skin_index);
        if (prop != null) {
            return Data.GetItem(prop.config_id).arg4[0];
        }
        // Level is clamped to at least 1, so a level-0 rod uses the level-1 model.
        return Data.GetRod(Mathf.Max(_rodItemInfo.level, 1)).model;
    }
    GameObject rod_model;

    bool _isInited;
    public bool isInited { get { return _isInited; } }
    public void Init(protobuf.RodItemInfo rodItemInfo, protobuf.LineItemInfo line, protobuf.FloatItemInfo floatItemInfo) {
        // The info fields must be set before GetRodModel and fishingFloat.Init run, since both
        // read them. The old model is destroyed first so that a re-init after a skin change does
        // not stack models.
        rope.line.transform.parent.gameObject.SetActive(true);

        if (rod_model != null) {
            Destroy(rod_model);
        }
        _rodItemInfo = rodItemInfo;
        _lineItemInfo = line;
        _floatItemInfo = floatItemInfo;
        rod_model = Instantiate(ResourceMgr.LoadRes<GameObject>(GetRodModel()), RodModelRoot);
        LineRodHead = GameActor.FindMountPoint(rod_model.transform, LineRodHeadName);
        fishingFloat.Init(this);
        rope.Init(this);
        animator = rod_model.GetComponentInChildren<Animator>();
        // The effect is created once and reused across re-inits.
        if (floatFx == null) {
            floatFx = Instantiate(floatFxPrefab, FishFloat.position, Quaternion.identity);
        }
        ShowFloatFX(false);
        _isInited = true;
    }

    private void Start() {
        // Subscribed here and removed in OnDestroy, so the handler lives exactly as long as the
        // rod.
        CacheMgr.Instance.bagCache.OnItemChangeSkin += OnChangeSkinAck;
    }

    private void OnDestroy() {
        CacheMgr.Instance.bagCache.OnItemChangeSkin -= OnChangeSkinAck;
    }

    void OnChangeSkinAck(protobuf.AckItemChangeSkin ack) {
        // Only a successful acknowledgement that touches this rod's items rebuilds it. Passing the
        // same infos back makes the skin lookups pick up the new skin.
        if (ack.code == 0) {
            if (CacheMgr.Instance.bagCache.last_change_skin_item_id == rodItemInfo.id 
                || CacheMgr.Instance.bagCache.last_change_skin_item_id == lineItemInfo.id 
                || CacheMgr.Instance.bagCache.last_change_skin_item_id == floatItemInfo.id) {
                Init(_rodItemInfo, lineItemInfo, floatItemInfo);
            }
        }
    }

    private void Update() {
        // The Application.isPlaying check keeps the animator from being driven outside play mode.
        if (Application.isPlaying && animator != null) {
            animator.SetInteger("state", (int)state);
        }
    }

    public void ShowFloatFX(bool bShow) {
        // Needs Init to have run first, because floatFx is created there. Every call also moves
        // the effect to the water point under the float.
        var effects = floatFx.GetComponentsInChildren<ParticleSystem>();
        if (!bShow) {
            foreach (var item in effects) {
                item.Stop(true, ParticleSystemStopBehavior.StopEmitting);
            }
        } else {
            foreach (var item in effects) {
                item.Play(true);
            }
        }
        floatFx.transform.position = GameMap.Instance.GetWaterPos(FishFloat.position);
    }

    public void ResetState() {
        ClearFish();
        owner = null;
        state = EAnimState.IdleStart;
        isPushed = false;
        ShowFloatModel(true);
        ShowFloatFX(false);

        rope.ResetState();
        UIPanelSingletonBase<UI>.Instance.btnGo.ShowTip(0);
        // Restores the pose that FishingFloat recorded in its Start.
        fishingFloat.transform.position = fishingFloat.startPos;
        fishingFloat.transform.localEulerAngles = fishingFloat.startRotation;
    }
}
