/*
 * Behaviour-tree action that swims the fish a fixed distance straight toward the rod's hook on its
 * own horizontal plane, then reports Success once the move controller stops. OnExec fails on any
 * tick when no free food is present, sets up the move once through OnStart, and polls OnUpdate;
 * the started flag keeps the setup from repeating until ResetState clears it.
 */
using BT2;
using DG;
using UnityEngine;

public class Node_RotateToTarget2 : FindAiNode
{
    private const string editor_name = "AI/移动转向目标";
    private bool started;
    [EditorName("位移距离")]
    public float dist;
    protected override EResult OnExec(float deltaTime)
    {
        //如果没有其他actionid的鱼饵鱼，则执行失败
        if (!userData.hasFreeFood())
        {
            return EResult.Fail;
        }

        if (OnStart() == EResult.Fail)
        {
            return EResult.Fail;
        }

        //运动中
        EResult result = OnUpdate(deltaTime);

        if (result != EResult.Running)
        {//运动完成后的逻辑
            OnEnd();
        }

        return result;
    }

    public override void ResetState()
    {
        base.ResetState();
        started = false;
    }

    FishMoveController moveController;

    EResult OnStart()
    {
        if (!started)
        {
            started = true;
            moveController = userData.GetComponent<FishMoveController>();
            moveController.Stop();

            Vector3 dst = Player.Instance.rod.FishHookPosition;
            Vector3 src = userData.transform.position;
            dst.y = src.y;
            // Example: fish at (0,0,0), hook at (0,2,10), dist 3: the hook's y is flattened to 0,
            // so target is (0,0,3).
            Vector3 target = src + (dst - src).normalized * dist;

            if (moveController.MoveTo(target))
            {
                // The two extra bezier points lie 0.1 and 0.2 units past the target, still heading
                // toward the hook, so the path ends facing the hook; in the example they are
                // (0,0,3.1) and (0,0,3.2).
                Vector3 v1 = target + (dst - target).normalized * 0.1f;
                moveController.AddBezierPoint(v1);
                Vector3 v2 = target + (dst - target).normalized * 0.2f;
                moveController.AddBezierPoint(v2);
            }
        }
        // Always Success, so the Fail check in OnExec never trips from here.
        return EResult.Success;
    }

    /// <summary>
    /// 运动逻辑
    /// </summary>
    /// <param name="deltaTime"></param>
    EResult OnUpdate(float deltaTime)
    {
        // Re-fetches the controller instead of using the cached field, so it also works if
        // OnUpdate runs before OnStart has set it.
        FishMoveController moveController = userData.GetComponent<FishMoveController>();
        if (moveController.isMoving)
        {
            return EResult.Running;
        }
        else
        {
            return EResult.Success;
        }
    }

    void OnEnd()
    {
    }

}
