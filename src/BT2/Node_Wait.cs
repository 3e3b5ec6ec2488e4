/*
 * Waits time seconds of the tree's deltaTime, then succeeds. The Tip shows the configured wait.
 */
using UnityEngine;

namespace BT2
{
    public class Node_Wait : Node
    {
        [MenuOrder(3.2f)]
        public const string editor_name = "通用/等待";

        public override string Tip
        {
            get { return string.Format("等待：{0}", this.time); }
        }

        [EditorName("等待时间")] public float time = 0;

        private float _timer = 0;

        public override void ResetState()
        {
            base.ResetState();
            this._timer = 0;
        }

        protected override EResult OnExec(float deltaTime)
        {
            this._timer += deltaTime;
            // With time 1 and 0.4 s ticks, the timer reads 0.4 and 0.8 (Running), then 1.2
            // (Success). Time 0 succeeds on the first tick.
            if (this._timer >= this.time)
            {
                return EResult.Success;
            }

            return EResult.Running;
        }
    }
}
