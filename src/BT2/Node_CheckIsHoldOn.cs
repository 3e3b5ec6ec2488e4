/*
 * Condition node that succeeds once the button has been held longer than the hooked fish's
 * hold_press_time. It stays Running while the button is held and fails as soon as it is released.
 */
using UnityEngine;

namespace BT2
{
    public class Node_CheckIsHoldOn : Node
    {
        [MenuOrder(5.6f)]
        private const string editor_name = "技能/检测按键是否按下";
        
        public override string Description
        {
            get
            {
                return "在鱼的持续时常内，只要没按住按键，则返回失败，否则返回成功。";
            }
        }

        /// <summary>
        /// Accumulated hold time; only ResetState sets it back to 0.
        /// </summary>
        private float _timer;
        
        public override void ResetState()
        {
            base.ResetState();
            _timer = 0;
        }

        protected override EResult OnExec(float deltaTime)
        {
            var player = Player.Instance;
            if (player.isPressed)
            {
                var holdTime = player.rod.fish.hold_press_time;
                this._timer += deltaTime;
                // The comparison is strict. With hold_press_time 1.5 and 0.5 s ticks, the timer
                // reads 0.5, 1.0 and 1.5 (Running), and 2.0 gives Success on the fourth tick.
                if (this._timer > holdTime)
                {
                    return EResult.Success;
                }

                return EResult.Running;
            }

            return EResult.Fail;
        }
    }
}
