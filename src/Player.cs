/*
 * Runs the player's fishing actions as behavior-tree skills. RunNode clones a skill root by id,
 * and Update ticks it every frame until it stops running, then reports success to the stored
 * callback. Start waits for player data and the UI, sets up the rod from the cached items, and
 * wires the Go button. Pressing it pulls up while fishing, and otherwise casts if the rod still
 * has durability. Only one skill runs at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BT2;
using protobuf;

public class Player : MonoBehaviour
{
    public AudioSource audioSource;
    public int throw_skill;
    public int pull_skill;
    public FishingRod rod;
    /// <summary>
    /// While this is non-null, RunNode refuses new skills.
    /// </summary>
    private Node_SkillRoot skill;
    public int[] shake_skills;

    public bool isFishing
    {
        get { return rod.isPushed; }
        set { rod.isPushed = value; }
    }
    public bool isPressed;



    public static Player Instance;
    public Action onStartPushRod;
    public Action onPullUpRod;
    public Action<bool> onActionEnd;

    /// <summary>
    /// Returns false when a skill is already running or the id gives no Node_SkillRoot, since the
    /// cast then yields null. On success the callback replaces onActionEnd.
    /// </summary>
    public bool RunNode(int node_id, Action<bool> action = null)
    {
        if (skill != null)
        {
            return false;
        }
        skill = Data.GetSkillNodeAndClone(node_id) as Node_SkillRoot;
        if (skill != null)
        {
            onActionEnd = action;
            // Gives the skill's nodes access to this player.
            skill.userObject = this;
            skill.ResetState();
            return true;
        }

        return false;
    }

    void Awake()
    {
        Instance = this;
    }

    public void Init()
    {
        var cache = CacheMgr.Instance.player;

        Debug.Log(ColorStr.Blue("player id " + cache.playerInfo.id));

        rod.Init(cache.rodItem,cache.lineItem,cache.floatItem);
    }


	IEnumerator Start()
    {
        // Rod setup needs both the player info and the UI to exist first.
        yield return new WaitUntil(() => CacheMgr.Instance.player.playerInfo != null);
        yield return new WaitUntil(() => UI.Instance != null);
        Init();

        CacheMgr.Instance.player.onRodRepairAck += (AckRodRepair v) => 
        {
            if (v.code != 0)
            {
                UIPanelMessageBox.OpenMsg("提示", Data.GetTipString(v.code));
                return;
            }
            UI.Instance.RefleshGold();
            UIPanelMessageBox.OpenMsg("提示", Data.GetTipString(table_tips.FIX_SUCCESS));
        };



        UI.Instance.btnGo.onDown += () =>
        {
            if (UI.Instance.IsNoneShow()){
                return;
            }
            isPressed = true;
            if (isFishing)
            {
                if (RunNode(pull_skill, (bool v) => {UI.Instance.btnGo.ShowTip(0); rod.ClearFish(); rod.ShowFloatModel(true); onPullUpRod?.Invoke();if (!rod.rope.breakLine) { rod.rope.length_factor = 1; }; }))
                {
                    // A pull flips the fishing flag as soon as its skill starts, while a throw
                    // flips it only when its skill succeeds.
                    isFishing = !isFishing;
                }
            }
            else
            {
                if (rod.rodItemInfo.durability <= 0)
                {
                    // The cost is the repair price times the endurance of the rod's level; for
                    // example, 5 × 100 gives 500.
                    int total_cost = Data.GetRod(rod.rodItemInfo.level).repair_price * Data.GetRod(rod.rodItemInfo.level).endurance;

                    SpendUI.Open("当前耐久不足，请先修理鱼竿", total_cost);

                    return;
                }
                // A throw starts only when no skill is running; the pull branch relies on
                // RunNode's own check instead.
                if (skill == null)
                {
                    rod.ResetState();
                    if (RunNode(throw_skill, (bool v) =>
                    {
                        if (v)
                        {
                            isFishing = !isFishing;
                        }
                    }))
                    {
                        if (onStartPushRod != null){
                            onStartPushRod();
                        }
                    }
                }
            }
        };

        UI.Instance.btnGo.onUp += () =>
        {
            isPressed = false;
        };
    }

    
	void Update()
    {
        if (skill != null)
        {
            EResult result = skill.Exec(Time.deltaTime);
            switch (result)
            {
                case EResult.Running:
                    break;
                case EResult.Success:
                    break;
                default:
                    Debug.LogError("skill failed " + skill.Name);
                    break;
            }
            // Any result other than Running ends the skill, and only Success passes true to the
            // callback.
            if (result != BT2.EResult.Running)
            {
                // The skill is cleared before the callback, so the callback can start a new skill
                // through RunNode.
                skill.Clear();
                skill = null;
                if(onActionEnd != null){
                    onActionEnd(result == BT2.EResult.Success);
                }
            }

        }
    }
}
