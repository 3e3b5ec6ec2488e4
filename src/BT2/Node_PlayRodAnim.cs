/*
 * Sets the rod's animation state and, when trigger is set, fires triggerAnim on the rod. Returns
 * Success on the same tick.
 */
using UnityEngine;

namespace BT2
{
    public class Node_PlayRodAnim : Node
    {
        [MenuOrder(5.2f)]
        private const string editor_name = "技能/播放鱼竿动画";
        
        
        public FishingRod.EAnimState state;
        public bool trigger;
        public FishingRod.ETriggerAnim triggerAnim;

        protected override EResult OnExec (float deltaTime)
        {
            Player player = Player.Instance;
            
            // Written on every run, before the optional trigger.
            player.rod.state = state;
            if (trigger)
            {
                player.rod.TriggerAnim (triggerAnim);
            }
            return EResult.Success;
        }
    }
}
