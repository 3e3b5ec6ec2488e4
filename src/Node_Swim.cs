/*
 * Wander action that picks one random point around the fish and hands it to the move controller.
 * It reports Success once the controller stops moving. SelectPoint is static and is also used by
 * Node_Swim2 to pick its curve points.
 */
using System;
using BT2;
using DG;
using UnityEngine;
using UnityEngine.AI;

public class Node_Swim : FindAiNode
{
    /// <summary>
    /// Two-element array holding the min and max distance on each axis for SelectPoint.
    /// </summary>
    public float[] swim_range;

    private const string editor_name = "AI/鱼/随机直线移动";

    /// <summary>
    /// Ensures MoveTo is issued only once until ResetState.
    /// </summary>
    bool startMove;

    public override void ResetState()
    {
        base.ResetState();
        startMove = false;
    }

    public static Vector3 SelectPoint(Vector3 sourcePt, float[] swim_range)
    {
        // x and z are each drawn in -spread..spread and then pushed away from zero by the min.
        // Each axis offset therefore has magnitude between min and max. Example {2,5}: spread 3; a
        // draw of -1 becomes -3, and 2 becomes 4. A draw of exactly 0 goes positive.
        float spread = swim_range[1] - swim_range[0];
        float x = (UnityEngine.Random.Range(-spread, spread));
        if (x < 0)
        {
            x -= swim_range[0];
        }
        else
        {
            x += swim_range[0];
        }

        float z = (UnityEngine.Random.Range(-spread, spread));
        if (z < 0)
        {
            z -= swim_range[0];
        }
        else
        {
            z += swim_range[0];
        }

        // Only x and z are offset, so the point stays at the source height.
        return new Vector3(x, 0, z) + sourcePt;
    }


    protected override EResult OnExec(float deltaTime)
    {


        if (!startMove)
        {
            startMove = true;

            userData.GetComponent<FishMoveController>().MoveTo(SelectPoint(userData.transform.position, swim_range));
        }

        // If MoveTo was refused and the controller is idle, this reports Success on the first
        // tick.
        if (!userData.GetComponent<FishMoveController>().isMoving)
        {
            return EResult.Success;
        }
        return EResult.Running;
    }
}
