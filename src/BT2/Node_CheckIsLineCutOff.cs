/*
 * Condition node in the skill menu whose OnExec returns Fail on every tick, so in a selector it
 * always hands control to the next branch.
 */
using UnityEngine;

namespace BT2
{
    public class Node_CheckIsLineCutOff : Node
    {
        [MenuOrder(5.81f)]
        private const string editor_name = "技能/断线判定";

        public float check_last_time;
        
        private float _timer;
        
        public override string Description
        {
            get
            {
                return "在鱼的持续时常内，拉线成功前的指定时间内，判定是否断线。断线则返回Success";
            }
        }
        
        /// <summary>
        /// Zeroes _timer along with the base state.
        /// </summary>
        public override void ResetState()
        {
            base.ResetState();
            _timer = 0;
        }
        
        
        protected override EResult OnExec (float deltaTime)
        {
            var player = Player.Instance;
            return EResult.Fail;
        }
    }
}
