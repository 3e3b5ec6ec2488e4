/*
 * Scared state. On entry it releases the rod if this fish held it and sends the fish to a random
 * point around its start position at scare speed. After arriving, it waits a random idle time and
 * then switches back to Look. The state machine keeps the fish here, since OnExec always returns
 * Running.
 */
using System;
using BT2;
using DG;
using UnityEngine;

public class Node_StateFishScare : Node_StateFishBase
{    
    private const string editor_name = "AI/鱼/惊吓状态";

    FishMoveController fishController;
    Fish fish;

    [EditorName("移动范围")]
    public float move_range;


    public float min_idle_time;
    public float max_idle_time;

    public override string Description
    {
        get
        {
            return "被惊吓的鱼会随机移动到某个位置";
        }
    }

    public override void ResetState()
    {
        base.ResetState();
        fish = rootNode.userObject as Fish;
        fishController = fish.GetComponent<FishMoveController>();
        // The scare speed is set on reset, not on entry.
        fishController.moveSpeed = fish.data.max_scare_speed;
    }
    /// <summary>
    /// Seconds left to wait after the move ends; MoveNext sets it, and it counts down only while
    /// the fish is not moving.
    /// </summary>
    float _idleTimer;

    public override void on_enter()
    {
        base.on_enter();

        if (Player.Instance.rod.owner == fish)
        {
            Player.Instance.rod.owner = null;
        }
        _idleTimer = 0;
        MoveNext();
    }

    void MoveNext()
    {
        // The target is centred on startPos, not on the current position: with move_range 4, x and
        // z each fall in -4..4 from startPos, and the height is startPos's.
        Vector3 targetPos = fish.startPos + new Vector3(UnityEngine.Random.Range(-move_range, move_range),0, UnityEngine.Random.Range(-move_range, move_range));
        fishController.MoveTo(targetPos);
        _idleTimer = UnityEngine.Random.Range(min_idle_time, max_idle_time);
    }
    protected override EResult OnExec(float deltaTime)
    {
        if (!fishController.isMoving)
        {
            _idleTimer -= deltaTime;
            if (_idleTimer < 0)
            {
                // ChangeState is called again each tick until the switch takes effect, since the
                // timer stays below zero.
                stateMgr.ChangeState(Node_StateMachineFish.EState.Look);
            }
        }

        return EResult.Running;
    }
}
