/*
 * Behaviour-tree action that turns the fish in place about the vertical axis until it faces the
 * rod's hook, then reports Success. The target yaw is worked out once in OnStart, guarded by
 * started until ResetState. OnUpdate then steps the yaw toward it each tick at rotateSpeed degrees
 * per second. With failIfNoFood set, the node fails on any tick when no free food is present.
 */
using System;
using BT2;
using DG;
using UnityEngine;

public class Node_RotateToTarget3 : FindAiNode
{
    private const string editor_name = "AI/原地转向目标";
    private bool started;
    /// <summary>
    /// Clearing this lets the turn run even when hasFreeFood() is false.
    /// </summary>
    public bool failIfNoFood = true;
    [EditorName("转向速度")]
    public float rotateSpeed;
    protected override EResult OnExec(float deltaTime)
    {
        //如果没有空闲的其他actionid的鱼饵鱼，则执行失败
        if (failIfNoFood && !userData.hasFreeFood())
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
            var dir = dst-src;
            // Dropping y keeps the heading horizontal, so height differences between the fish and
            // the hook do not tilt the angle.
            dir.y = 0;
            dir.Normalize();
            // SignedAngle gives a yaw in -180..180 measured from world forward; for example, a
            // hook straight to the fish's right gives 90.
            targetAngle = Vector3.SignedAngle(Vector3.forward, dir, Vector3.up);
        }
        return EResult.Success;
    }

    /// <summary>
    /// Yaw in degrees set by OnStart and read by OnUpdate.
    /// </summary>
    float targetAngle = 0;
    /// <summary>
    /// 运动逻辑
    /// </summary>
    /// <param name="deltaTime"></param>
    EResult OnUpdate(float deltaTime)
    {
        float angle = userData.transform.eulerAngles.y;
        // MoveTowardsAngle takes the short way round and returns targetAngle exactly once within
        // one step. With rotateSpeed 180 and a 0.02 s tick, it turns at most 3.6 degrees per tick.
        angle = Mathf.MoveTowardsAngle(angle, targetAngle, rotateSpeed * deltaTime);
        // Pitch and roll are forced to zero while turning.
        userData.transform.eulerAngles = new Vector3(0,angle,0);
        if (angle == targetAngle)
        {
            return EResult.Success;
        }
        
        return EResult.Running;
    }

    void OnEnd()
    {
    }

}
