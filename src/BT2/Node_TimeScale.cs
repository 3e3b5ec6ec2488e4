/*
 * Sets game time to scale for duration real seconds, then restores a scale of 1 and succeeds.
 */
using UnityEngine;

namespace BT2
{
    public class Node_TimeScale : Node
    {
        [MenuOrder(5.1f)]
        private const string editor_name = "技能/缩放时间";
        [EditorName("持续时间")]
        public float duration;
        [EditorName("缩放倍率")]
        public float scale;
        
        private float _timer;

        public override void ResetState()
        {
            base.ResetState();
            _timer = 0;
            Time.timeScale = 1;
        }

        public override void Clear()
        {
            Time.timeScale = 1;
            base.Clear();
        }

        protected override EResult OnExec(float deltaTime)
        {
            // Set again on every tick, so any other change to the scale during the run is
            // overwritten.
            Time.timeScale = this.scale;
            // Counted in unscaled time so the length doesn't depend on the scale. Scale 0.2 with
            // duration 1 lasts one real second, not five.
            this._timer += Time.unscaledDeltaTime;
            if (this._timer >= this.duration)
            {
                // ResetState and Clear also restore it, for a run cut short.
                Time.timeScale = 1;
                return EResult.Success;
            }

            return EResult.Running;
        }
    }
}
