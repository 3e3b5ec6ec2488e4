using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class FishMoveController : MonoBehaviour {
    Fish fish;
    public float moveSpeed;
    Vector3 movementAmount;
    Vector3 _velocity;
    public float rotationSpeed;
    public bool isMoving;
    public float min_forward_length;
    public float moveSpeedAcc { get { return fish.data.acc_speed; } }
    public float moveSpeedDec { get { return fish.data.dec_speed; } }

    public enum EAnim {
        idle,
        biting,
    }

    private void Awake() {
        fish = GetComponent<Fish>();
    }

    public bool can_move { get { return true; } }

    protected List<Vector3> _movePath = new List<Vector3>();
    public float decimation = 0.05f;
    private List<Vector3> bezierList = new List<Vector3>();
    public int sampleCount = 10;
    public float sample_length_rate = 0.1f;
    public float forward_min_length = 0.5f;
    public List<Vector3> path = new List<Vector3>();
    public bool MoveTo(Vector3 targetPos) {
        if (!can_move) {
            return false;
        }
        NavMeshHit navMeshHit;
        if (NavMesh.SamplePosition(targetPos, out navMeshHit, 10, NavMesh.AllAreas)) {
            var p = navMeshHit.position;
            targetPos = new Vector3(p.x, targetPos.y, p.z);
        } else {
            return false;
        }
        _movePath.Clear();

        NavMeshPath navMeshPath = new NavMeshPath();
        var calculatePath = NavMesh.CalculatePath(transform.position, targetPos, NavMesh.AllAreas, navMeshPath);
        if (calculatePath) {
            _movePath.AddRange(navMeshPath.corners);
            for (int i = 0; i < _movePath.Count; i++) {
                var p = _movePath[i];
                p.y = transform.position.y;
                _movePath[i] = p;
            }
            if (_movePath.Count > 1 && Vector3.Distance(_movePath[0], transform.position) < 0.01f) {
                _movePath.RemoveAt(0);
            }
        } else {
            Debug.LogWarning("无法寻路");
            _movePath.Add(targetPos);
        }
#if UNITY_EDITOR
        path.Clear();
        path.AddRange(_movePath);
#endif
        isMoving = true;
        bezierList.Clear();
        bezierList.Add(transform.position);
        bezierList.Add(transform.position + transform.forward * Mathf.Max(forward_min_length, (_movePath[0] - transform.position).magnitude * min_forward_length));
        if (Vector3.Angle(transform.forward, -(_movePath[0] - transform.position)) < 5) {
            bezierList.Add(bezierList[bezierList.Count - 1] + transform.right * min_forward_length);
        }
        bezierList.AddRange(_movePath);
        if (bezierList.Count < 2) {
            Debug.LogWarning("无效的曲线");
        }else if(bezierList.Count == 2) {
            bezierList.Insert(1, bezierList[0] + (bezierList[1] - bezierList[0]) / 2);
        }
        float d = 0, _d = 0;
        for (int i = 1; i < bezierList.Count; i++) {
            d += Vector3.Distance(bezierList[i], bezierList[i - 1]);
        }
        for (int i = 1; i < bezierList.Count; i++) {
            var p = bezierList[i];
            _d += Vector3.Distance(p, bezierList[i - 1]);
            p.y = Mathf.Lerp(transform.position.y, targetPos.y, _d / d);
            bezierList[i] = p;
        }
        bezierList = Ramer_Douglas_Peucker(SampleBezier(bezierList, sample_length_rate, sampleCount), decimation);
        return true;
    }

    void MoveWithPoints(List<Vector3> points) {
        _movePath.Clear();

        bezierList.Clear();
        bezierList.Add(transform.position);
        bezierList.Add(transform.position + transform.forward * Mathf.Max(forward_min_length, (points[0] - transform.position).magnitude * sample_length_rate));
        bezierList.AddRange(points);
        if (bezierList.Count < 2) {
            Debug.LogWarning("无效的曲线");
        } else if (bezierList.Count == 2) {
            bezierList.Insert(1, bezierList[0] + (bezierList[1] - bezierList[0]) / 2);
        }
        bezierList = SampleBezier(bezierList, sample_length_rate, sampleCount);
        isMoving = true;
    }


    public void AddBezierPoint(Vector3 targetPos) {
        _movePath.Clear();
        bezierList.Add(targetPos);
        isMoving = true;
    }

    public static List<Vector3> SampleBezier(List<Vector3> path, float sampleLengthRate, int sampleCount, bool draw = false, float draw_duration = 0) {
        List<Vector3> p = new List<Vector3>();
        if (path.Count < 3) {
            p.AddRange(path);
            return p;
        }
        Vector3 calc_mid_point = Vector3.zero;
        for (int i = 0; i < path.Count; i++) {
            if (draw) {
                Debug.DrawLine(path[i], path[i] + Vector3.up, Color.red, draw_duration);
            }
            if (i == 0) {
                p.Add(path[i]);
            } else if (i == path.Count - 1) {
                var start_p = path[i - 1];
                var mid_p = calc_mid_point;
                var end_p = path[i];
                for (int j = 1; j <= sampleCount; j++) {
                    var t = j * 1f / sampleCount;
                    p.Add(Bezier(t, start_p, mid_p, end_p));
                }
                if (draw) {
                    Debug.DrawLine(start_p, mid_p, Color.blue, draw_duration);
                    Debug.DrawLine(mid_p, end_p, Color.blue, draw_duration);
                }
            } else {
                var v1 = path[i - 1] - path[i];
                var v2 = path[i + 1] - path[i];
                var mid = ((v1.normalized + v2.normalized).normalized);
                var _v1 = v1.normalized;
                if (mid.sqrMagnitude > 0.0001f) {
                    var plane = new Plane(mid, path[i]);
                    _v1 = Vector3.ProjectOnPlane(v1, plane.normal).normalized;
                }

                if (i == 1) {
                    var start_p = path[i - 1];
                    var mid_p = path[i] + _v1 * sampleLengthRate * v1.magnitude;
                    var end_p = path[i];
                    for (int j = 1; j <= sampleCount; j++) {
                        var t = j * 1f / sampleCount;
                        p.Add(Bezier(t, start_p, mid_p, end_p));
                    }
                    // 计算第二段mid
                    calc_mid_point = path[i] - _v1 * sampleLengthRate * v2.magnitude;
                    if (draw) {
                        Debug.DrawLine(start_p, mid_p, Color.blue, draw_duration);
                        Debug.DrawLine(mid_p, end_p, Color.blue, draw_duration);
                    }
                } else {
                    var start_p = path[i - 1];
                    var mid_p = calc_mid_point;
                    var mid2_p = path[i] + _v1 * sampleLengthRate * v1.magnitude;
                    var end_p = path[i];
                    for (int j = 1; j <= sampleCount; j++) {
                        var t = j * 1f / sampleCount;
                        p.Add(Bezier(t, start_p, mid_p, mid2_p, end_p));
                    }
                    // 计算第二段mid
                    calc_mid_point = path[i] - _v1 * sampleLengthRate * v2.magnitude;
                    if (draw) {
                        Debug.DrawLine(start_p, mid_p, Color.blue, draw_duration);
                        Debug.DrawLine(mid_p, mid2_p, Color.blue, draw_duration);
                        Debug.DrawLine(mid2_p, end_p, Color.blue, draw_duration);
                    }
                }
            }
        }
        return p;
    }
    public static List<Vector3> Ramer_Douglas_Peucker(List<Vector3> points, float decimation) {
        if (points.Count <= 2) {
            return points;
        }
        List<int> indexs = new List<int>();
        RDP(points, 0, points.Count - 1, decimation, indexs);
        indexs.Sort();
        List<Vector3> result = new List<Vector3>();
        foreach (var i in indexs) {
            result.Add(points[i]);
        }
        return result;
    }
    static void RDP(List<Vector3> points, int firstPoint, int lastPoint, float decimation, List<int> result) {
        //当点的个数小于3时则推出这个方法
        if (points.Count < 3) {
            return;
        }
        //存储最后距离
        float dmax = 0f;
        int index = 0;
        Vector3 vStart = points[firstPoint];
        Vector3 vEnd = points[lastPoint];
        for (int i = firstPoint + 1; i < lastPoint; i++) {
            //获取当前点到直线的距离
            float distance = PointDistanceWithLine(points[i], vStart, vEnd);
            //获取距离最长的点
            if (dmax < distance) {
                dmax = distance;
                index = i;
            }
        }
        //线段长度大于decimation，就对其首尾点进行判断切割
        if (dmax > decimation) {
            result.Add(index);
            RDP(points, firstPoint, index, decimation, result);
            RDP(points, index, lastPoint, decimation, result);
        }
        //否则就保存首尾点
        else {
            if (!result.Contains(firstPoint)) result.Add(firstPoint);
            if (!result.Contains(lastPoint)) result.Add(lastPoint);
        }
    }
    static float PointDistanceWithLine(Vector3 point, Vector3 lineStart, Vector3 lineEnd) {
        var v0 = Vector3.Project(point - lineStart, (lineEnd - lineStart).normalized);
        return Vector3.Distance(v0 + lineStart, point);
    }

    static float PointAngleWithLine(Vector3 point, Vector3 lineStart, Vector3 lineEnd) {
        return Vector3.Angle(point - lineStart, lineEnd - lineStart);
    }

    private void OnDrawGizmos() {
        Gizmos.color = Color.yellow;
        for (int i = 1; i < bezierList.Count; i++) {
            Gizmos.DrawLine(bezierList[i], bezierList[i - 1]);
        }
    }

    public void Stop() {
        _movePath.Clear();
        bezierList.Clear();
    }

    /// <summary>
    ///  Get the point of Quadratic Bézier curves in t (0-1).
    /// </summary>
    static Vector3 Bezier(float t, Vector3 p0, Vector3 p1, Vector3 p2) {
        t = Mathf.Clamp(t, 0, 1);
        float a = (1 - t) * (1 - t);
        float b = 2 * t * (1 - t);
        float c = t * t;
        return p0 * a + p1 * b + p2 * c;
    }
    /// <summary>
    /// Get the point of Cubic Bézier curves in t (0-1).
    /// </summary>
    static Vector3 Bezier(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3) {
        t = Mathf.Clamp(t, 0, 1);
        float a = (1 - t) * (1 - t) * (1 - t);
        float b = 3 * t * (1 - t) * (1 - t);
        float c = 3 * t * t * (1 - t);
        float d = t * t * t;
        return p0 * a + p1 * b + p2 * c + p3 * d;
    }



    private void UpdateMove() {
        var dt = Time.deltaTime;
        var path = _movePath;
        if (path.Count > 0) {
            Vector3 toPoint = path[0];
            var toPos = toPoint - transform.position;
            float toDist = toPos.magnitude;
            {
                Debug.DrawLine(transform.position, toPoint);
                for (int i = 1; i < path.Count; i++) {
                    Debug.DrawLine(path[i - 1], path[i], Color.green);
                    Debug.DrawRay(path[i - 1], Vector3.up, Color.red);
                }
            }
            movementAmount = toPos.normalized;

            if (_movePath.Count == 1) {
                // 最终点
                if (toDist < 3) {
                    _velocity = movementAmount * _velocity.magnitude;
                }
                //自动减速刹车
                var vel_curr = Vector3.Project(_velocity, movementAmount);
                var time_curr = vel_curr.magnitude / moveSpeedDec;
                // s=vt-0.5at*2
                if ((vel_curr.magnitude * time_curr - 0.5f * moveSpeedDec * time_curr * time_curr) > toDist) {
                    _velocity -= vel_curr;
                    vel_curr = Vector3.MoveTowards(vel_curr, Vector3.zero, moveSpeedDec * Time.deltaTime);
                    _velocity += vel_curr;
                } else {
                    _velocity -= vel_curr;
                    vel_curr = Vector3.MoveTowards(vel_curr, movementAmount * moveSpeed, moveSpeedAcc * Time.deltaTime);
                    _velocity += vel_curr;
                }
                //分离法线速度
                var normal = Vector3.Cross(Vector3.up, movementAmount);
                if (Vector3.Angle(_velocity, normal) > 90) {
                    normal = -normal;
                }
                var vel_lateral = Vector3.Project(_velocity, normal);
                _velocity -= vel_lateral;
                vel_lateral = Vector3.MoveTowards(vel_lateral, Vector3.zero, moveSpeedDec * Time.deltaTime);
                _velocity += vel_lateral;

                if (toDist <= 0.1f) {
                    _movePath.RemoveAt(0);
                    movementAmount = Vector3.zero;
                }
            } else {
                // 非最终点
                if (toDist > 2) {
                    _velocity = Vector3.MoveTowards(_velocity, movementAmount * moveSpeed, moveSpeedAcc * Time.deltaTime);
                } else {
                    _movePath.RemoveAt(0);
                    _velocity = Vector3.MoveTowards(_velocity, Vector3.zero, moveSpeedDec * Time.deltaTime);
                }
            }
        } else {
            movementAmount = Vector3.zero;
            _velocity = Vector3.MoveTowards(_velocity, movementAmount, moveSpeedDec * Time.deltaTime);
        }

        transform.position += _velocity * Time.deltaTime;
        if (_velocity != Vector3.zero) {
            transform.forward = Vector3.RotateTowards(transform.forward, _velocity.normalized, rotationSpeed * Mathf.Deg2Rad * dt, 0);
        }
    }
    void UpdateMoveWithLine() {
        if (bezierList.Count > 0) {
            // 当前位置到目标距离
            float dist = (bezierList[0] - transform.position).magnitude;
            for (int i = 1; i < bezierList.Count; i++) {
                dist += (bezierList[i] - bezierList[i - 1]).magnitude;
            }
            if (Vector3.Distance(bezierList[0], transform.position) < 0.001f) {
                bezierList.RemoveAt(0);
                UpdateMoveWithLine();
                return;
            }
            // 移动方向
            var to_forward = (bezierList[0] - transform.position).normalized;
            // 减速刹车时间
            var t = _velocity.magnitude / moveSpeedDec;
            // 减速刹车时移动距离
            var d_brake = _velocity.magnitude * t - 0.5f * moveSpeedDec * t * t;
            if (dist <= d_brake && _velocity.magnitude > 0.1f) {
                _velocity = Vector3.MoveTowards(_velocity, Vector3.zero, moveSpeedDec * Time.deltaTime);
            } else {
                _velocity = to_forward * _velocity.magnitude;
                _velocity = Vector3.MoveTowards(_velocity, to_forward * moveSpeed, moveSpeedAcc * Time.deltaTime);
            }
            MoveDist(_velocity.magnitude * Time.deltaTime);
            if (bezierList.Count == 0) {
                _velocity = Vector3.zero;
            }
        } else {
            _velocity = Vector3.zero;
        }
    }
    // calc move to next position with deltaPos
    void MoveDist(float dist) {
        Vector3 currentPos = transform.position;
        Vector3 forward = transform.forward;
        FishingFloat.MoveWithPath(ref currentPos, ref forward, bezierList, dist);
        transform.position = currentPos;
        transform.forward = forward;
    }
    private void Update() {
        if (can_move) {
            UpdateMoveWithLine();
        }
        isMoving = can_move && _velocity != Vector3.zero;
        if (isMoving) {
            fish.forward = _velocity.magnitude / fish.data.max_anim_speed;
        } else {
            fish.forward = 0;
        }
    }
}
