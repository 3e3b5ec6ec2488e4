/*
 * Behaviour-tree leaf nodes that steer a fish toward the fishing hook, check its angle and
 * distance to the hook, play actions, idle, and hook it. Each node subclasses FindAiNode, which
 * reads the Fish from rootNode.userObject, and answers each OnExec tick with Success, Fail or
 * Running. Nodes that span several ticks keep per-run flags and clear them in ResetState, so the
 * next run starts over. Hook position, push state and hooking go through Player.Instance.rod, and
 * movement goes through the fish's FishMoveController.
 */
using System;
using BT2;
using UnityEngine;
/// <summary>
/// Base for the fish nodes. Each accessor casts the root's userObject to Fish, so userData is null
/// when the root holds something else, and the other three accessors then throw.
/// </summary>
public abstract class FindAiNode : Node
{
    public Fish userData
    {
        get
        {
            return rootNode.userObject as Fish;
        }
    }
    public Transform transform
    {
        get
        {
            return (rootNode.userObject as Fish).transform;
        }
    }
    public Vector3 position
    {
        get
        {
            return (rootNode.userObject as Fish).transform.position;
        }
    }
    public Quaternion rotation
    {
        get
        {
            return (rootNode.userObject as Fish).transform.rotation;
        }
    }
}
///////////////////////////////////////////////////////////////////////////////////////
public class Node_MoveTo : FindAiNode
{
    private const string editor_name = "AI/鱼/游到食物位置";
    private bool startMove;
    /// <summary>
    /// Distance to the target below which the node succeeds at once without moving.
    /// </summary>
    public float min_move_dist;
    public override void ResetState()
    {
        base.ResetState();
        startMove = false;
    }
    /// <summary>
    /// When set, the node fails on any tick where isMyFood is false, even partway through a move.
    /// </summary>
    public bool checkMyFood;
    protected override EResult OnExec(float deltaTime)
    {
        if (checkMyFood && !userData.isMyFood()) { return EResult.Fail; }

        // The move is issued only on the first tick of a run; later ticks just poll isMoving until
        // the controller stops.
        if (!startMove)
        {
            startMove = true;
            userData.GetComponent<FishMoveController>().Stop();
            Vector3 position = userData.GetTargetFoodClosePosition();
            var dist = Vector3.Distance(position, userData.transform.position);
            // With min_move_dist 0.3, a target 0.2 away succeeds at once, one 0.7 away is reached
            // through a Bezier point, and one 2.5 away through MoveTo.
            if (dist < min_move_dist) { return EResult.Success; }
            if (dist < 1f)
            {
                userData.GetComponent<FishMoveController>().AddBezierPoint(position);
            }
            else
            {
                userData.GetComponent<FishMoveController>().MoveTo(position);
            }
        }
        if (userData.GetComponent<FishMoveController>().isMoving)
        {
            return EResult.Running;
        }
        return EResult.Success;
    }
}
public class Node_CheckHasFindFood : FindAiNode
{
    private const string editor_name = "AI/鱼/寻找食物";
    protected override EResult OnExec(float deltaTime)
    {
        return EResult.Success;
    }
}
public class Node_CheckTargetFoodAngle : FindAiNode
{
    private const string editor_name = "AI/鱼/检测与鱼饵的夹角";
    public float angle;
    public override string Description
    {
        get
        {
            return "<= angle 则返回Success";
        }
    }
    public override string Tip
    {
        get
        {
            return string.Format("夹角<={0}", angle);
        }
    }
    protected override EResult OnExec(float deltaTime)
    {
        // Only the direction to the hook is flattened, and the fish's forward keeps its tilt, so
        // pitch adds to the measured angle. With angle 30, a level fish whose hook lies 20 degrees
        // to one side succeeds.
        Vector3 forward = Player.Instance.rod.FishHookPosition - userData.transform.position;
        forward.y = 0;
        if (Vector3.Angle(userData.transform.forward, forward) <= angle)
        {
            return EResult.Success;
        }
        return EResult.Fail;
    }
}
public class Node_CheckTargetFoodDist : FindAiNode
{
    private const string editor_name = "AI/鱼/检测与鱼饵的距离";
    [EditorName("距离")]
    public float dist;
    public override string Description
    {
        get
        {
            return "<= dist 则返回Success";
        }
    }
    public override string Tip
    {
        get
        {
            return string.Format("距离<={0}", dist);
        }
    }
    protected override EResult OnExec(float deltaTime)
    {
        if (Vector3.Distance(userData.transform.position, Player.Instance.rod.FishHookPosition) <= dist)
        {
            return EResult.Success;
        }
        return EResult.Fail;
    }
}
public class Node_CheckHasTargetFood : FindAiNode
{
    private const string editor_name = "AI/鱼/检测是否找到食物";
    private bool isTargetValid()
    {
        // Succeeds exactly while the rod reports isPushed; nothing here looks at the fish itself.
        if (Player.Instance.rod.isPushed)
        {
            return true;
        }
        return false;
    }
    protected override EResult OnExec(float deltaTime)
    {
        if (isTargetValid())
        {
            return EResult.Success;
        }
        return EResult.Fail; 
    }
}
public class Node_Hook : FindAiNode
{
    private const string editor_name = "AI/鱼/钩住";
    protected override EResult OnExec(float deltaTime)
    {
        // Hands this fish to the rod and succeeds on the same tick.
        Player.Instance.rod.SetHookFish(userData);
        return EResult.Success;
    }
}
public class Node_Reset : FindAiNode
{
    private const string editor_name = "AI/鱼/重置AI";
    protected override EResult OnExec(float deltaTime)
    {
        return EResult.Success;
    }
}
public class Node_Idle : FindAiNode
{
    private const string editor_name = "AI/鱼/停止";
    public float minTime = 2f;
    public float maxTime = 4f;
    private float idleTime;
    private float curTime;
    public override void ResetState()
    {
        base.ResetState();
        // A new wait is drawn on each reset. With 2 and 4 it might be 3.1, and the node then stays
        // Running until the summed deltaTime reaches 3.1.
        idleTime = UnityEngine.Random.Range(minTime, maxTime);
        curTime = 0;
    }
    protected override EResult OnExec(float deltaTime)
    {
        curTime += deltaTime;
        if (curTime >= idleTime)
        {
            return EResult.Success;
        }
        return EResult.Running;
    }
}
public class Node_Action : FindAiNode
{
    private const string editor_name = "AI/鱼/动作";
    public int id;
    public bool waitForEnd;
    private bool isRunning;
    public override void ResetState()
    {
        base.ResetState();
        isRunning = false;
    }
    protected override EResult OnExec(float deltaTime)
    {
        if (!isRunning)
        {
            // The action starts only once per run, and a refused action fails the node at once.
            bool ok =(rootNode.userObject as Fish).RunAction(id);
            if (ok)
            {
                // Set even when not waiting, so a later tick in the same run reports Running while
                // userData.isDoing is still true.
                isRunning = true;
                if (waitForEnd)
                {
                    return EResult.Running;
                }
                return EResult.Success;
            }
            else
            {
                return EResult.Fail;
            }
        }
        else
        {
            if (userData.isDoing)
            {
                return EResult.Running;
            }
            return EResult.Success;
        }
    }
}
///////////////////////////////////////////////////////////////////////////////////////
public class Node_RotateToTarget : FindAiNode
{
    private const string editor_name = "AI/转向目标";
    [EditorName("转向的最小角度")]
    public float minAngle = 30;
    private bool started;
    public float angleSpeed;
    public Vector3 centerOffset;
    public float radius;
    /// <summary>
    /// World-space pivot chosen when the turn starts and kept fixed for the rest of it.
    /// </summary>
    private Vector3 center;
    private float turnSign;
    public string[] boneNames;
    public float boneAngle;
    public override void ResetState()
    {
        base.ResetState();
        started = false;
    }
    /// <summary>
    /// On the first tick of a run, fails when the flattened angle to the hook is under minAngle.
    /// Otherwise picks a pivot beside the fish and enables the bone animator.
    /// </summary>
    private EResult OnStart()
    {
        if (!started)
        {
            started = true;
            Vector3 hookPos = Player.Instance.rod.FishHookPosition;
            Vector3 userPos = userData.transform.position;
            hookPos.y = 0;
            userPos.y = 0;
            Vector3 forward = userData.transform.forward;
            forward.y = 0;
            if (Vector3.Angle(forward, hookPos - userPos) < minAngle)
            {
                return EResult.Fail;
            }
            //左右判断
            Vector3 cross = Vector3.Cross(forward, (hookPos-userPos).normalized);
            // With Y up, cross.y is positive when the hook lies to the fish's right, so the pivot
            // goes right. Values within 0.1 of zero mean the hook is nearly straight ahead or
            // behind, and the node fails.
            if (cross.y > 0.1f)
            {
                UnityEngine.Debug.Log(">");
                center = userData.transform.TransformPoint(new Vector3(Mathf.Abs(centerOffset.x), centerOffset.y, centerOffset.z));
                turnSign = 1;
            }
            else if (cross.y < -0.1f)
                {
                    UnityEngine.Debug.Log("<");
                center = userData.transform.TransformPoint(new Vector3(-Mathf.Abs(centerOffset.x), centerOffset.y, centerOffset.z));
                turnSign = -1;
                }
                else//如果已经很平行啦
                {
                return EResult.Fail;
            }
            // The animator bends the listed bones by boneAngle while the turn runs, and OnEnd
            // disables it.
            userData.GetComponent<FishPhysicAnimator>().SetUpdateArgs(boneNames, boneAngle);
            userData.GetComponent<FishPhysicAnimator>().enabled = true;
        }
        return EResult.Success;
    }
    /// <summary>
    /// Each tick either snaps to face the hook, when the rest of the turn fits in this frame's
    /// step, or moves one orbit step around the pivot.
    /// </summary>
    private EResult OnUpdate(float deltaTime)
    {
        Fish user = userData;
        FishMoveController moveCmp = user.GetComponent<FishMoveController>();
        Vector3 dir = Player.Instance.rod.FishHookPosition - user.transform.position;
        dir.y = 0;
        // The step comes from Time.deltaTime, not the deltaTime argument. With angleSpeed 90 at 50
        // frames per second each step is 1.8 degrees, so the fish snaps once it is within 1.8
        // degrees of the hook.
        if (Vector3.Angle(user.transform.forward, dir) <= angleSpeed * Time.deltaTime)
        {
            user.transform.forward = dir;
            return EResult.Success;
        }
        // Orbits the fish around the fixed pivot by angleSpeed degrees per second about world Y,
        // clockwise seen from above round a right pivot and anticlockwise round a left one, so the
        // fish swims forward either way.
        Vector3 offset = user.transform.position - center;
        offset = Quaternion.Euler(0, turnSign * angleSpeed * Time.deltaTime, 0) * offset;
        Vector3 curPos = center + offset;
        Vector3 targetRotateDir = curPos - user.transform.position;
        // The facing follows the chord of this orbit step. RotateTowards caps the turn at
        // rotationSpeed radians per second, so the facing can trail the path it moves along.
        user.transform.forward = Vector3.RotateTowards(user.transform.forward, targetRotateDir, moveCmp.rotationSpeed * Time.deltaTime, 0);
        user.transform.position = curPos;
        return EResult.Running;
    }
    private void OnEnd()
    {
        userData.GetComponent<FishPhysicAnimator>().enabled = false;
    }
    /// <summary>
    /// Order matters: the food check comes first, OnStart acts only on the first tick, and OnEnd
    /// runs on the tick the turn succeeds.
    /// </summary>
    protected override EResult OnExec(float deltaTime)
    {
        // Checked on every tick, not only at the start; a turn already under way ends with OnEnd.
        if (!userData.hasFreeFood()) { if (started) { OnEnd(); } return EResult.Fail; }
        if (OnStart() == EResult.Fail)
        {
            return EResult.Fail;
        }
        EResult ret = OnUpdate(deltaTime);
        if (ret != EResult.Running)
        {
            OnEnd();
        }
        return ret;
    }
}
