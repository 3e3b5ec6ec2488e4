/*
 * Look state, entered when the fish notices the bait. It first stops and plays found_action. Once
 * that action ends, it sends the fish to the position near the food at target speed. While
 * swimming it watches for the rod being pulled back, which leads to Scare, or the food being
 * taken, which leads to Idle. On arrival it claims the rod and moves to TryEat.
 */
using BT2;
using DG;
using UnityEngine;

public class Node_StateFishLook : Node_StateFishBase
{
    private const string editor_name = "AI/鱼/寻饵状态";

    /// <summary>
    /// Action id played once when the fish first notices the bait.
    /// </summary>
    public int found_action;//发现饵的动画

    public override string Description
    {
        get
        {
            return "当鱼找到饵时，开始朝鱼饵处游动，等距离满足时，进入试探咬饵状态，玩家收杆，进入惊吓状态";
        }
    }

    FishMoveController fishController;
    Fish fish;
    public override void ResetState()
    {
        base.ResetState();
        fish = rootNode.userObject as Fish;
        fishController = fish.GetComponent<FishMoveController>();
    }

    /// <summary>
    /// Set only after a MoveTo toward the food was accepted; it decides which branch OnExec takes.
    /// </summary>
    bool isMoveToFood;
    /// <summary>
    /// Makes MoveNext play the found action on its first call and issue the move on the next.
    /// </summary>
    bool isFoundTarget;

    public override void on_enter()
    {
        base.on_enter();
        isMoveToFood = false;
        isFoundTarget = false;
        // With free food, this call only stops the fish and starts found_action; the actual move
        // is issued later from OnExec.
        MoveNext();
    }

    void MoveNext()
    {
        if (fish.hasFreeFood())
        {
            if (!isFoundTarget)
            {
                fishController.Stop();

                isFoundTarget = true;
                fish.RunAction(found_action);
                return;
            }

            // If MoveTo is refused, isMoveToFood stays false and OnExec calls MoveNext again next
            // tick, retrying.
            if (fishController.MoveTo(fish.GetTargetFoodClosePosition()))
            {
                // The speed is set after MoveTo succeeds, so a refused move leaves the previous
                // speed untouched.
                fishController.moveSpeed = fish.data.max_move_target_speed;
                isMoveToFood = true;
            }
        }
    }

    protected override EResult OnExec(float deltaTime)
    {
        // Waits for any running action, such as found_action, to finish before deciding anything.
        if (fish.isDoing)
        {
            return EResult.Running;
        }

        if (isMoveToFood)
        {
            if (!fish.isRodPushed())
            {//手机推杆
                // The rod check comes before the food check, so pulling the rod scares the fish
                // even if the food is also gone.
                stateMgr.ChangeState(Node_StateMachineFish.EState.Scare);
                return EResult.Running;
            }
            else if (!fish.hasFreeFood())
            {
                stateMgr.ChangeState(Node_StateMachineFish.EState.Idle);
                return EResult.Running;
            }

            if (fishController.isMoving)
            {
                return EResult.Running;
            }
            else
            {//判断能否赶上饵
                // Food is checked again at arrival because another fish may have taken it during
                // the swim.
                if (fish.hasFreeFood())
                {
                    //添加进鱼钩管理列表
                    Player.Instance.rod.owner = fish;
                    stateMgr.ChangeState(Node_StateMachineFish.EState.TryEat);//添加状态
                    return EResult.Running;
                }
                else
                {
                    stateMgr.ChangeState(Node_StateMachineFish.EState.Idle);
                    return EResult.Running;
                }
            }
        }
        else
        {
            if (fish.hasFreeFood())
            {
                MoveNext();
            }
            else
            {
                // Losing the food before the move starts also returns the fish to Idle.
                stateMgr.ChangeState(Node_StateMachineFish.EState.Idle);
            }
        }

        return EResult.Running;
    }
}
