/*
 * Starting idle state. Its single child node is run over and over as the wander behaviour, and it
 * is reset whenever it finishes. After a random delay, and only while free food exists, the
 * detection radius stored on the fish grows toward search_radius. Once the hook is inside that
 * radius, the state machine switches to Look.
 */
using System;
using BT2;
using DG;
using UnityEngine;

public class Node_StateFishIdle : Node_StateFishBase
{
    private const string editor_name = "AI/鱼/待机状态";

    [EditorName("寻饵随机等待时间")]
    public float[] checkTargetTime;

    [EditorName("最小移动范围")]
    public float min_move_range;

    [EditorName("最大移动范围")]
    public float max_move_range;

    public float min_idle_time;
    public float max_idle_time;

    public override string Description
    {
        get
        {
            return "鱼初始为待机状态，此状态下鱼会进行不规则的运动，侦测圈尚未生成";
        }
    }

    FishMoveController fishController;
    Fish fish;

    /// <summary>
    /// Backed by fish.check_radius, so the radius is kept on the fish, where other code can read
    /// it.
    /// </summary>
    float _radius
    {
        get
        {
            return fish.check_radius;
        }
        set
        {
            fish.check_radius = value;
        }
    }


    float _timer;
    /// <summary>
    /// Random delay chosen on entry; _timer must pass it before the radius grows.
    /// </summary>
    float _checkTime;

    public override void ResetState()
    {
        base.ResetState();
        fish = rootNode.userObject as Fish;
        fishController = fish.GetComponent<FishMoveController>();
        fishController.moveSpeed = fish.data.max_idle_speed;
        _timer = 0;
    }
    public override string Validate()
    {
        // Exactly one child is allowed, because OnExec and on_enter use only children[0].
        if (children.Count == 1)
        {
            return "";
        }
        else
        {
            return "必须有一个子节点";
        }
    }

    public override void on_enter()
    {
        base.on_enter();
        // Clearing rod ownership on entry frees the hook from a fish that lost it in an earlier
        // state.
        if (Player.Instance.rod.owner == fish)
        {
            Player.Instance.rod.owner = null;
        }
        _timer = 0;
        // The radius restarts from zero on every entry, so detection always begins small.
        _radius = 0;
        // Float Random.Range includes both ends; with {1,3} the delay is anywhere from 1 to 3
        // seconds.
        _checkTime = UnityEngine.Random.Range(checkTargetTime[0], checkTargetTime[1]);

        if (children.Count >= 0)
        {
            children[0].ResetState();
        }
    }

    bool searchTarget()
    {
        //如果鱼饵里面能找到匹配能找到的饵
        if (fish.hasFreeFood() && Vector3.Distance(Player.Instance.rod.FishHookPosition, fish.transform.position) < _radius)
        {
            return true;
        }
        return false;
    }

    protected override EResult OnExec(float deltaTime)
    {
        _timer += deltaTime;
        if (_timer > _checkTime && fish.hasFreeFood())
        {//检测圈大于0件检测食物
            // The radius grows by search_radius_inc_speed per second and stops at search_radius;
            // for example, with 5 and 2 it is full after 2.5 seconds.
            _radius = Mathf.MoveTowards(_radius, fish.data.search_radius, fish.data.search_radius_inc_speed * deltaTime);

            if (searchTarget())
            {
                stateMgr.ChangeState(Node_StateMachineFish.EState.Look);
                // Returning Success after ChangeState skips the child for this tick.
                return EResult.Success;
            }
        }
        // Any result other than Running, success or failure, restarts the wander child, so the
        // idle motion never ends on its own.
        if (children[0].Exec(deltaTime) != EResult.Running)
        {
            children[0].ResetState();
        }
        return EResult.Running;
    }
}
