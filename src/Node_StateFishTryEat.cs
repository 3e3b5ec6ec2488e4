/*
 * Tentative nibble state. On entry it picks a random number of nibbles and resets its single
 * child, which plays one nibble per run. Each completed child run uses up one nibble. When none
 * are left, the state switches to RealEat. If the fish no longer holds the food, it switches to
 * Escape instead.
 */
using System;
using BT2;
using DG;
using UnityEngine;

public class Node_StateFishTryEat : Node_StateFishBase
{    
    private const string editor_name = "AI/鱼/尝试咬饵状态";

    /// <summary>
    /// Two-element range for the nibble count, inclusive at both ends.
    /// </summary>
    public int[] tryCountRange;

    FishMoveController fishController;
    Fish fish;

    int count;

    public override string Description
    {
        get
        {
            return "随机咬饵，如果试探阶段收杆，则进入逃跑状态";
        }
    }

    public override void ResetState()
    {
        base.ResetState();
        fish = rootNode.userObject as Fish;
        fishController = fish.GetComponent<FishMoveController>();
    }
    public override void on_enter()
    {
        base.on_enter();
        // The child is reset so the first nibble starts fresh.
        children[0].ResetState();
        // The upper bound is raised by one because int Random.Range excludes its max; {2,3} gives
        // 2 or 3 nibbles.
        count = UnityEngine.Random.Range(tryCountRange[0],tryCountRange[1]+1);
    }

    public override void on_leave()
    {
        fish.StopAction();
        base.on_leave();
    }

    protected override EResult OnExec(float deltaTime)
    {

        // Waits for any running action to finish before checking food or counting.
        if (fish.isDoing)
        {
            return EResult.Running;
        }

        // This runs before counting, so losing the food switches to Escape even mid-nibble.
        if (!fish.isMyFood())
        {
            stateMgr.ChangeState(Node_StateMachineFish.EState.Escape);
            return EResult.Running;
        }

        if (count > 0)
        {
            // Any non-Running result from the child counts as one finished nibble.
            if (children[0].Exec(deltaTime) != EResult.Running)
            {
                children[0].ResetState();
                count--;
            }

            if (count == 0)
            {//进入试探范围
                stateMgr.ChangeState(Node_StateMachineFish.EState.RealEat);
            }

        }
        else
        {
            // A count of zero or less from the range moves straight to RealEat.
            stateMgr.ChangeState(Node_StateMachineFish.EState.RealEat);
        }
        return EResult.Running;
    }
}
