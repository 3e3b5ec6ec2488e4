/*
 * Real bite state. On entry it plays action_id, sets anim_action to 1 and tweens the fish's local
 * height. Each tick while the player is not pressing, an escape timer grows. After show_tip_time a
 * tip is shown once on the UI's btnGo, and past fish.escape_time the rod and float go idle and the
 * fish escapes. Leaving stops the action and hides the button.
 */
using BT2;
using DG;
using DG.Tweening;
using UnityEngine;

public class Node_StateFishRealEat : Node_StateFishBase
{
    private const string editor_name = "AI/鱼/真咬饵状态";
    /// <summary>
    /// Action id run on entry and stopped on leave.
    /// </summary>
    public int action_id;

    public override string Description
    {
        get
        {
            return "";
        }
    }

    FishMoveController fishController;
    Fish fish;

    /// <summary>
    /// Seconds of not pressing before the tip is shown.
    /// </summary>
    public float show_tip_time=0.5f;

    public override void ResetState()
    {
        base.ResetState();
        fish = rootNode.userObject as Fish;
        fishController = fish.GetComponent<FishMoveController>();
    }

    /// <summary>
    /// Seconds counted only on ticks where Player.Instance.isPressed is false; it is zeroed on
    /// entry.
    /// </summary>
    float _escape_timer;
    /// <summary>
    /// Keeps ShowTip from being called more than once per entry.
    /// </summary>
    bool _showTip;

    public float offset_y;
    public float duration;

    public override void on_enter()
    {
        base.on_enter();
        fish.RunAction(action_id);
        _escape_timer = 0;
        _showTip = false;
        fish.anim_action = 1;

        // The target is the fish's world y plus offset_y, applied as a local Y over duration
        // seconds.
        fish.transform.DOLocalMoveY(fish.transform.position.y + offset_y, duration);
    }

    public override void on_leave()
    {
        base.on_leave();
        fish.StopAction();
        fish.anim_action = 0;

        UIPanelSingletonBase<UI>.Instance.btnGo.Hide();
    }
    protected override EResult OnExec(float deltaTime)
    {
        if (!Player.Instance.isPressed)
        {
            // This uses Time.deltaTime, not the deltaTime argument.
            _escape_timer += Time.deltaTime;
            if (_escape_timer > fish.escape_time)
            {
                // The rod and float are set back to Idle before leaving for Escape, so the tackle
                // does not stay in its bite animation.
                Player.Instance.rod.state = FishingRod.EAnimState.Idle;
                Player.Instance.rod.fishingFloat.state = FishingFloat.EAnimState.Idle;

                stateMgr.ChangeState(Node_StateMachineFish.EState.Escape);
                return EResult.Running;
            }

            // Example: with show_tip_time 0.5 and escape_time 3, the tip appears after 0.5 s
            // without pressing, and the fish escapes after 3 s.
            if (_escape_timer > show_tip_time && !_showTip)
            {
                _showTip = true;
                UIPanelSingletonBase<UI>.Instance.btnGo.ShowTip(1);
            }
        }
        if (fish.isDoing)
        {
            return EResult.Running;
        }
        return EResult.Running;
    }
}
