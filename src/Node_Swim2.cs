/*
 * Wander action that moves the fish along a quadratic bezier curve through random navmesh points.
 * On the first tick it builds three control points: the current position, then two points each
 * chosen by Node_Swim.SelectPoint from the one before. Each tick it advances a 0..1 parameter at
 * timeSpeed per second and places and turns the fish directly.
 */
using System;
using System.Collections.Generic;
using BT2;
using DG;
using UnityEngine;
using UnityEngine.AI;

public class Node_Swim2 : FindAiNode
{
    public float[] swim_range;

    private const string editor_name = "AI/鱼/随机曲线移动";

    bool startMove;

    /// <summary>
    /// Fraction of the curve covered per second; 0.5 takes 2 seconds end to end.
    /// </summary>
    public float timeSpeed;

    public override void ResetState()
    {
        base.ResetState();
        startMove = false;
        _timer = 0;
    }

    /// <summary>
    /// Control points p0..p2, rebuilt on the first tick after each ResetState.
    /// </summary>
    List<Vector3> points = new List<Vector3>();

    /// <summary>
    /// 计算贝塞尔曲线的坐标
    /// </summary>
    /// <param name="t">想要计算的坐标索引</param>
    /// <param name="p0">贝塞尔控制点1</param>
    /// <param name="p1">贝塞尔控制点2</param>
    /// <param name="p2">贝塞尔控制点3</param>
    /// <returns>返回 t 位置的位置</returns>
    private Vector3 CalculateQuadraticBezierPoint
        (float t, Vector3 p0, Vector3 p1, Vector3 p2)
    {
        //线性插值公式
        Vector3 q0 = (1 - t) * p0 + t * p1;
        // Two linear blends and a blend of those give the quadratic curve. At t=0.5 the result is
        // 0.25*p0 + 0.5*p1 + 0.25*p2.
        Vector3 q1 = (1 - t) * p1 + t * p2;
        Vector3 result = (1 - t) * q0 + t * q1;
        return result;
    }

    float _timer;

    protected override EResult OnExec(float deltaTime)
    {
        if (!startMove)
        {
            startMove = true;

            points.Clear();
            points.Add(userData.transform.position);

            // Candidates are snapped to the navmesh within 20 units; a miss just draws another
            // candidate from the same last point.
            while (points.Count < 3)
            {
                NavMeshHit hit;
                if (NavMesh.SamplePosition(Node_Swim.SelectPoint(points[points.Count-1], swim_range), out hit, 20, NavMesh.AllAreas))
                {//z轴对其
                    Vector3 pos = hit.position;
                    // Every point takes the start height, so the curve stays level.
                    pos.y = points[0].y;
                    points.Add(pos);
                }
            }
        }

        //计算鱼的距离
        _timer = Mathf.MoveTowards(_timer, 1, timeSpeed * deltaTime);
        userData.transform.position = CalculateQuadraticBezierPoint(_timer, points[0], points[1], points[2]);
        // The heading comes from a point 0.01 further along the curve, which approximates the
        // tangent.
        var forward = (CalculateQuadraticBezierPoint(_timer + 0.01f, points[0], points[1], points[2]) - userData.transform.position).normalized;
        // A normalized zero vector has length 0, so this skips turning when the two points
        // coincide.
        if (forward.magnitude > 0.1f)
        {
            userData.transform.forward = forward;
        }

        if (_timer < 1)
        {
            return EResult.Running;
        }

        return EResult.Success;
    }
}
