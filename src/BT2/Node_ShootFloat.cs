/*
 * Launches the float along a path on its first tick. If wait_for_end is set, it stays Running
 * until the float's Shoot callback reports arrival. The waypoints come from path_list in the rod's
 * local space, converted to world space. One end point is added after them: the water below the
 * last waypoint when shoot is set, or the float's start position otherwise.
 */
using UnityEngine;

namespace BT2
{
    public class Node_ShootFloat: Node
    {
        [MenuOrder(5.91f)]
        private const string editor_name = "技能/发射浮漂";

        /// <summary>
        /// Local to the rod. Must hold at least one point when shoot is set, since the water point
        /// is taken below the last one.
        /// </summary>
        public Vector3[] path_list;

        public AnimationCurve speedCurve;
        public float speed;

        /// <summary>
        /// Set by the Shoot callback, which also restores the float's start rotation.
        /// </summary>
        private bool _finish;
        private bool _started;

        public override string Description
        {
            get
            {
                return "浮漂沿着轨迹运动，如果完成则返回Success。否则返回Running";
            }
        }

        public override void ResetState()
        {
            base.ResetState();
            _finish = false;
            this._started = false;
        }
        [EditorName("发射")]
        public bool shoot = false;
        [EditorName("等待结束")]
        public bool wait_for_end = true;
        protected override EResult OnExec(float deltaTime)
        {
            if (!this._started)
            {
                this._started = true;
                var player = Player.Instance;
                var waypoints = new System.Collections.Generic.List<Vector3>();
                
                foreach (var path in path_list)
                {
                    waypoints.Add(player.rod.transform.TransformPoint(path));
                }

                if (this.shoot)
                {
                    waypoints.Add(GameMap.Instance.GetWaterPos(waypoints[waypoints.Count-1]));
                }
                else
                {
                    waypoints.Add(player.rod.fishingFloat.startPos);
                }
                
                player.rod.fishingFloat.Shoot(waypoints.ToArray(), speedCurve, speed, () =>
                    {
                        this._finish = true;
                        player.rod.fishingFloat.transform.localEulerAngles = player.rod.fishingFloat.startRotation;
                    }
                );
                // With wait_for_end off, the node succeeds on the launch tick. Later ticks without
                // ResetState report Running until the callback fires.
                if (!wait_for_end)
                {
                    return EResult.Success;
                }
            }

            // Ticks after the first only check _finish; the path is built once per run.
            if (!this._finish)
            {
                return EResult.Running;
            }

            return EResult.Success;
        }
    }
}
