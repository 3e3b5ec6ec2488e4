using System;
using BT2;
using DG;
using UnityEngine;

/// <summary>
/// Action that waits a random number of 2.5-second periods and then succeeds. With minTimes 1 and
/// maxTimes 4, int Random.Range gives 1 to 3 periods, so 2.5 to 7.5 seconds.
/// </summary>
public class Node_Try : FindAiNode
{
    private const string editor_name = "AI/鱼/尝试咬饵";

    public int minTimes = 1;
    public int maxTimes = 4;

    int curTimes = 0;
    int randomTimes = 0;

    float time = 0;

    public override void ResetState()
    {
        base.ResetState();
        curTimes = 0;
        time = 0;

        // The period count is drawn on each reset, so every run gets a new wait.
        randomTimes = UnityEngine.Random.Range(minTimes, maxTimes);
    }

    protected override EResult OnExec(float deltaTime)
    {
        time += deltaTime;
        if (time >= 2.5)
        {
            curTimes++;
            // The timer restarts at zero rather than carrying over the overshoot, so each period
            // lasts at least 2.5 seconds.
            time = 0;
        }
        
        if (curTimes >= randomTimes)
        {
            //只有1种成功状态
            return EResult.Success;
        }

        return EResult.Running;
    }

}
