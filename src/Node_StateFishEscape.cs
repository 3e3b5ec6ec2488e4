/*
 * Escape state for a fish. On entry it stops the current action, plays escape_action and applies
 * the escape speed. After wait_time seconds it destroys the fish's GameObject, and on leaving it
 * releases the rod if this fish held it. OnExec always returns Running, so leaving depends on the
 * state machine or on the object being destroyed.
 */
using BT2;
using DG;
using UnityEngine;

/// <summary>
/// 逃跑状态
/// </summary>
public class Node_StateFishEscape : Node_StateFishBase
{
    private const string editor_name = "AI/鱼/逃跑状态";
    /// <summary>
    /// Seconds after entry before the fish object is destroyed.
    /// </summary>
    public float wait_time;

    /// <summary>
    /// Seconds elapsed since on_enter.
    /// </summary>
    private float _timer;

    /// <summary>
    /// Action id passed to fish.RunAction on entry.
    /// </summary>
    public int escape_action;

    public override string Description
    {
        get
        {
            return "若鱼在试探阶段，玩家进行收杆行为，则鱼会触发逃跑行为；逃跑的鱼会在移动一段距离后渐变消失（0.5s内 α值1-0）;鱼影会重新刷新";
        }
    }

    FishMoveController fishController;
    Fish fish;
    public override void ResetState()
    {
        base.ResetState();
        // Fish and controller are cached here, so ResetState must run before on_enter or OnExec.
        fish = rootNode.userObject as Fish;
        fishController = fish.GetComponent<FishMoveController>();
        
        
        // The escape speed is applied on reset, which the state machine runs on every entry.
        fishController.moveSpeed = fish.data.max_escape_speed;
    }

    public override void on_enter()
    {
        base.on_enter();
        _timer = 0;

        fish.StopAction();
        fish.RunAction(escape_action);
    }

    public override void on_leave()
    {
        // The rod is cleared only when this fish owns it, so another fish's hook-up is left alone.
        if (Player.Instance.rod.owner == fish)
        {
            Player.Instance.rod.owner = null;
            Player.Instance.rod.ClearFish();
        }

        fish.anim_action = 0;
        base.on_leave();
    }

    protected override EResult OnExec(float deltaTime)
    {
        _timer += deltaTime;
        if (_timer > wait_time)
        {
            // Destroy is deferred to the end of the frame, so this tick still finishes and returns
            // Running.
            GameObject.Destroy(fish.gameObject);
            return EResult.Running;
        }
        return EResult.Running;
    }
}
